/*
 * Base for cached images of an entity, recording when each was fetched and its optional size;
 * IsExpired compares local now with FetchedOn plus a number of days that subclasses can replace.
 */
using CyveTo.Core.BL.Contracts;
using System;

namespace CyveTo.Core.BL.Images
{
    public abstract class Image : Entity
    {
        public string EntityId { get; set; }
        public DateTime FetchedOn { get; set; }
        public int? Size { get; set; }
        public virtual bool IsExpired
        {
            get
            {
                return System.DateTime.Now > FetchedOn.AddDays(Constants.DefaultImageExpires);
            }
        }
    }
}
