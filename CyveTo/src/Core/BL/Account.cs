using CyveTo.Core.BL.Contracts;

namespace CyveTo.Core.BL
{
    /// <summary>
    /// The stored sign-in state: one row, the token itself lives in secure storage.
    /// </summary>
    public class Account : Entity
    {
        public string Email { get; set; }

        [SQLite.Ignore]
        public BaseToken Token { get; set; }

        public User User => Token?.User;

        /// <summary>
        /// True with an unexpired token that carries a user.
        /// </summary>
        public bool IsLoggedIn => Token != null && !Token.IsExpired && Token.User != null;

        public bool Rated { get; set; }

        public bool UpdatedCaptures { get; set; }

        /// <summary>
        /// Writes the single account row; the fixed Id makes it replace the previous one.
        /// </summary>
        public void Save()
        {
            Id = Id ?? nameof(Account);
            Zaldenia.Core.EntityExtensions.Save(this);
        }

        public void Reset()
        {
            Email = null;
            Token = null;
            Rated = false;
            UpdatedCaptures = false;
            Save();
        }
    }
}
