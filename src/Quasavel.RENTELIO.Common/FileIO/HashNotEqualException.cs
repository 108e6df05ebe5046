/*
 * A plain exception type with the three standard constructors and no extra data beyond its message
 * and inner exception.
 */
using System;

namespace Quasavel.RENTELIO.Common.FileIO
{
    public class HashNotEqualException : Exception
    {
        #region Constructors
        public HashNotEqualException() { }
        public HashNotEqualException(string pMessage) : base(pMessage) { }
        public HashNotEqualException(string pMessage, Exception pInnerException) : base(pMessage, pInnerException) { }
        #endregion Constructors
    }
}
