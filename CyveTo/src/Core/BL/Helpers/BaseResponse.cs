/*
 * Response shapes that carry a success flag and a message; the capture variant also returns the
 * resulting Capture.
 */
namespace CyveTo.Core.BL.Helpers
{
    public abstract class BaseResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

	public class CreateCaptureResponse : BaseResponse
	{
		public Capture Capture { get; set; }
	}
}
