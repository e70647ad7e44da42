using Xunit;

namespace Tests.Jobs
{
    [Collection("Android host")]
    public class SignInTests
    {
        [Fact]
        public void SignInShowsTheFeed()
        {
            var device = AppSession.SignIn();
            try
            {
                AppSession.WaitFor(device, "Piet Bos");
            }
            finally
            {
                device.Quit();
            }
        }
    }
}
