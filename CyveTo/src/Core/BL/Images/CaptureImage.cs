/*
 * Capture images count as expired Constants.CaptureImageExpires days after FetchedOn, measured
 * against local time.
 */
using System;

namespace CyveTo.Core.BL.Images
{
    public class CaptureImage : Image
    {
        public override bool IsExpired
        {
            get
            {
                return System.DateTime.Now > FetchedOn.AddDays(Constants.CaptureImageExpires);
            }
        }
    }
}
