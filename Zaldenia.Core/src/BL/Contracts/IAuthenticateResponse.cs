using System;

namespace Zaldenia.Core.BL.Contracts
{
    /// <summary>
    /// The Cms sign-in reply, stored as a single row.
    /// </summary>
    public interface IAuthenticateResponse : IEntity
    {
        Guid ClientId { get; }
        int Internalid { get; set; }

        /// <summary>
        /// Base64 of an X.509 SubjectPublicKeyInfo RSA key.
        /// </summary>
        string PublicKey { get; }
    }
}
