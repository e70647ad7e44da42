/*
 * Species images count as expired Constants.SpecieImageExpires days after FetchedOn, measured
 * against local time.
 */
using System;

namespace CyveTo.Core.BL.Images
{
    public class SpecieImage : Image
    {
        public override bool IsExpired
        {
            get
            {
                return System.DateTime.Now > FetchedOn.AddDays(Constants.SpecieImageExpires);
            }
        }
    }
}
