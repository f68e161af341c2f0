/*
 * Exception signalling an invalid ID token; each constructor passes its message and optional inner
 * exception straight to Exception.
 */
using System;

namespace SelveRen.App.Models.Exceptions
{
    public class InvalidIdTokenException : Exception
    {
        /// <summary>
        /// Parameterless use still yields a readable fixed message.
        /// </summary>
        public InvalidIdTokenException()
            : base("Invalid ID Token")
        {
        }

        public InvalidIdTokenException(string message)
            : base(message)
        {
        }

        public InvalidIdTokenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
