/*
 * Exception type with no data of its own; only its type tells callers what happened.
 */
using System;

namespace SelveRen.App.Models.Exceptions
{
    public class NoMemberException : Exception
    {
        public NoMemberException()
        {
        }
    }
}
