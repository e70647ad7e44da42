namespace CyveTo.Core.BL
{
    /// <summary>
    /// Credentials sent with a registration.
    /// </summary>
    public class Login
    {
        public string UserName { get; set; }
        public string Secret { get; set; }
    }
}
