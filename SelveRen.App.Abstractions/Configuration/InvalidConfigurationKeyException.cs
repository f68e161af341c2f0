/*
 * Exception for a lookup on an absent configuration key; it keeps the failing key in InvalidKey
 * alongside the message.
 */
using System;

namespace SelveRen.App.Abstractions.Configuration
{
    public class InvalidConfigurationKeyException : Exception
    {
        /// <summary>
        /// Builds the default message from the key: for key "Timeout" the message reads There is no
        /// configuration for key: 'Timeout'.
        /// </summary>
        public InvalidConfigurationKeyException(string key) : this(key, $"There is no configuration for key: '{key}'.")
        {
        }

        public InvalidConfigurationKeyException(string key, string message) : base(message)
        {
            InvalidKey = key;
        }

        public InvalidConfigurationKeyException(string key, string message, Exception innerException) : base(message, innerException)
        {
            InvalidKey = key;
        }

        public string InvalidKey { get; set; }
    }
}
