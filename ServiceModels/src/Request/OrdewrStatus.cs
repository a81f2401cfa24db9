
/*
 * Four request states numbered 1 to 4, so a default zero matches none.
 */
namespace Service.Models.Request
{
    public enum OrdewrStatus
    {
        New = 1,
        InProcess = 2,
        Completed = 3,
        Expired = 4
    }
}
