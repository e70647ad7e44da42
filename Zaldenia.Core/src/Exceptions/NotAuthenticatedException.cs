/*
 * Thrown when a request needs signing but authentication is absent or fails.
 */
using System;

namespace Zaldenia.Core.Exceptions
{
    public class NotAuthenticatedException : Exception
    {
        public NotAuthenticatedException() : base("Not authenticaed....")
        {

        }
    }
}
