/*
 * Exception that only passes a message and inner exception to its base.
 */
using System;

namespace App
{
    sealed class WrappedException : Exception
    {
        internal WrappedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
