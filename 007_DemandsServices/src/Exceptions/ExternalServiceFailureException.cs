/*
 * Reports a failure of an external service as a DemandsException. It can keep the underlying
 * exception as InnerException.
 */
using System;

namespace Demands.Services.Exceptions
{
    public class ExternalServiceFailureException : DemandsException
    {
        public ExternalServiceFailureException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        public ExternalServiceFailureException(string message)
            : base(message)
        {
        }
    }
}
