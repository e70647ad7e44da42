/*
 * User images count as expired Constants.UserImageExpires days after FetchedOn, measured against
 * local time.
 */
using System;

namespace CyveTo.Core.BL.Images
{
    public class UserImage : Image
    {
        public override bool IsExpired
        {
            get
            {
                return System.DateTime.Now > FetchedOn.AddDays(Constants.UserImageExpires);
            }
        }
    }
}
