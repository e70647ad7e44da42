/*
 * BaseResponse that also carries a User.
 */
namespace CyveTo.Core.BL.Helpers
{
    public class UserResponse : BaseResponse
    {
        public User User { get; set; }
    }
}
