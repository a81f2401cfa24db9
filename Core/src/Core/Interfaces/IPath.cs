/*
 * Declares one member that turns a database file name into a full path.
 */
namespace Core.Interfaces
{
    public interface IPath
    {
        string GetDatabasePath(string filename);
    }
}
