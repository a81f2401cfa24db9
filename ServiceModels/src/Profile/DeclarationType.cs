/*
 * Four declaration kinds. Yearly is fixed at 0 and the rest follow as 1 to 3.
 */
namespace Service.Models.Profile
{
    public enum DeclarationType
    {
        Yearly = 0,
        BeforeRelease, 
        AfterRelease,
        CandidateForPosition
    }
}
