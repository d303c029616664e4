/*
 * DemandsException whose parameterless constructor passes an empty message rather than a default
 * text.
 */
using Demands.Services.Exceptions;

namespace Demands.Services.Public.Exceptions
{
    public class TeapotException : DemandsException
    {
        public TeapotException(string message)
            : base(message)
        {
        }

        public TeapotException()
            : this(string.Empty)
        {
        }
    }
}
