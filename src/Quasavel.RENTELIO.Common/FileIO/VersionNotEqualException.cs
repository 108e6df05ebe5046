/*
 * Exception type deriving directly from System.Exception with the usual three constructors: no
 * arguments, a message, or a message with an inner exception.
 */
namespace Quasavel.RENTELIO.Common.FileIO
{
    public class VersionNotEqualException : System.Exception
    {
        /// <summary>
        /// Declaration of custom exception
        /// </summary>
        public VersionNotEqualException()
        {
            //do nothing
        }
        public VersionNotEqualException(string pMessage) : base(pMessage) { }
        public VersionNotEqualException(string pMessage, System.Exception pInnerException) : base(pMessage, pInnerException) { }
    }
}
