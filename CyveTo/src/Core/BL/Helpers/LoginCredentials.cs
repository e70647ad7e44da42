/*
 * Holder for an email and password pair used to log in.
 */
namespace CyveTo.Core.BL.Helpers
{
    public class LoginCredentials
    {
        public string Email { get; set; }

        public string Password { get; set; }
    }
}
