/*
 * Wraps a server's office transfer error response and uses its ErrorMessage as the exception
 * message.
 */
using System;
using SelveRen.App.Models.Service;

namespace SelveRen.App.Models.Exceptions
{
    public class OfficeTransferErrorException : Exception
    {
        /// <summary>
        /// A null response gives a null message and a null ServerError.
        /// </summary>
        public OfficeTransferErrorException(OfficeTransferErrorResponse error) : base(error?.ErrorMessage)
        {
            ServerError = error;
        }

        public OfficeTransferErrorResponse ServerError { get; set; }
    }
}
