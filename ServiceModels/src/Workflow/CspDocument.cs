/*
 * Carries one string, Result, with no other members or behavior.
 */
namespace Service.Models.Workflow
{
    public class CspDocument
    {
        public string Result { get; set; }
    }
}
