/*
 * Declares Service.Class1, a public class with no members or behavior.
 */
namespace Service
{
    public class Class1
    {
    }
}
