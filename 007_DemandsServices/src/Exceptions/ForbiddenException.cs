/*
 * Access-denied error derived directly from Exception, not DemandsException, so handlers catching
 * DemandsException do not catch it.
 */
using System;

namespace Demands.Services.Exceptions
{
    public class ForbiddenException : Exception
    {
        public ForbiddenException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ForbiddenException(string message)
            : base(message)
        {
        }
    }
}
