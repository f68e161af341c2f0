/*
 * Carries the message and HTTP status code of a failed REST call, optionally wrapping the
 * exception that caused it.
 */
using System;
using System.Net;

namespace SelveRen.App.Models.Exceptions
{
    public class RestClientException : Exception
    {
        public RestClientException(string message, HttpStatusCode statusCode, Exception innerException)
            : base(message, innerException)
        {
            Message = message;
            StatusCode = statusCode;
        }

        public RestClientException(string message, HttpStatusCode statusCode) : base(message)
        {
            Message = message;
            StatusCode = statusCode;
        }

        /// <summary>
        /// Declared next to the inherited Message, and both constructors set it to the same text
        /// they pass to the base.
        /// </summary>
        public string Message { get; set; }
        public HttpStatusCode StatusCode { get; set; }
    }
}
