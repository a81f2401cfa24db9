/*
 * Builds a database file path by joining the given file name onto the app's personal data folder,
 * and is registered for Xamarin.Forms dependency lookup.
 */
using System.IO;
[assembly: Xamarin.Forms.Dependency(typeof(GalleVio.Droid.AndroidDbPath))]

namespace GalleVio.Droid
{
    public class AndroidDbPath : Core.Interfaces.IPath
    {
        public string GetDatabasePath(string filename)
        {
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            return Path.Combine(path, filename);
        }
    }
}
