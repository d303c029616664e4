/*
 * Abstract base for the service layer's own exceptions, derived from ApplicationException, so one
 * catch of DemandsException covers every subclass that derives from it.
 */
using System;

namespace Demands.Services.Exceptions
{
    public abstract class DemandsException : ApplicationException
    {
        protected DemandsException()
        {
        }

        protected DemandsException(string message)
            : base(message)
        {
        }

        protected DemandsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
