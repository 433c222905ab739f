using System;

namespace Lorrerex.Solution.Api.Exceptions
{
    /// <summary>
    /// A check on the user's input failed; the message is meant for the user.
    /// </summary>
    public class ValidateException : Exception
    {
        public ValidateException(string message) : base(message) { }
    }
}
