/*
 * Plain data for a process user: identifier, first and last name, email.
 */
namespace Service.Models.BPM
{
    /// <summary>
    /// A process user.
    /// </summary>
    public class UserBPM
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
