/*
 * Database row holding the client id and public key returned by sign-in.
 */
using System;
using SQLite;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.BL
{
    public class AuthenticateResponse : IAuthenticateResponse
    {
        /// <summary>
        /// SQLite assigns this key when the row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Internalid { get; set; }
        public Guid ClientId { get; set; }
        public string PublicKey { get; set; }
    }
}
