/*
 * A comment a user left on a capture, with its author, text and times; the publication time is
 * also offered as relative text for display.
 */
using System;
using Newtonsoft.Json;
using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    public class Reaction : ApiEntity
    {
        public User Commenter { get; set; }
        public string Contents { get; set; }
        public DateTime PublicationDateTime { get; set; }
        public DateTime ModificationDateTime { get; set; }
        public Capture FishCatch { get; set; }

        [JsonIgnore]
        public string DisplayPublicationDateTime => PublicationDateTime.DiffForHumans();
    }
}
