/*
 * Holds the state of one capture while it is created or edited, and is handed between screens
 * during that flow: the image bytes, species, location and the sharing and best-capture flags.
 */
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL.Helpers
{
	[Ignore]
	public class CaptureHelper : CyveTo.Core.BL.Contracts.Entity
	{
		public Capture Capture { get; set; }
		public byte[] Image { get; set; }
		public Specie Specie { get; set; }
		public Zaldenia.Core.BL.Location Location { get; set; }
		public bool ShareLocation { get; set; }
		public bool IsBestCapture { get; set; }
		/// <summary>
		/// Counts as a new capture when Capture is null or its Id is null, empty or whitespace.
		/// </summary>
		public bool IsCreate => string.IsNullOrWhiteSpace(Capture?.Id);
	}
}
