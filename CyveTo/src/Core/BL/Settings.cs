/*
 * User preferences, carried inside the User record from the API.
 */
namespace CyveTo.Core.BL
{
    public class Settings
    {
        public bool ShareLocationAutomatically { get; set; }
    }
}
