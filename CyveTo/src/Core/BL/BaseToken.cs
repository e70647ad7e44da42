using System;
using Newtonsoft.Json;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// The token the app keeps and sends as "token={TokenKey}".
    /// </summary>
    public class BaseToken
    {
        public string TokenKey { get; set; }

        public DateTime ValidUntil { get; set; }

        public User User { get; set; }

        [JsonIgnore]
        public bool IsExpired => DateTime.UtcNow >= ValidUntil.ToUniversalTime();
    }
}
