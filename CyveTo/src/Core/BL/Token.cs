/*
 * Holds the token/basic reply; GetBaseToken turns it into the BaseToken kept with the account.
 */
using System;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// Reply of token/basic.
    /// </summary>
    public class Token
    {
        public string TokenKey { get; set; }
        public DateTime ValidUntil { get; set; }
        public User User { get; set; }

        public BaseToken GetBaseToken()
        {
            // The User object is shared with the new token, not copied.
            return new BaseToken { TokenKey = TokenKey, ValidUntil = ValidUntil, User = User };
        }
    }
}
