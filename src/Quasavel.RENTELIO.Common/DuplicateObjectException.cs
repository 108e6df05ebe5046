/*
 * An exception type with only the three standard constructors; it carries a message and an
 * optional inner exception.
 */
using System;

namespace Quasavel.RENTELIO.Common
{
    public class DuplicateObjectException : Exception
    {
        #region Constructors
        public DuplicateObjectException() { }
        public DuplicateObjectException(string pMsg) : base(pMsg) { }
        public DuplicateObjectException(string pMsg, Exception pEx) : base(pMsg, pEx) { }
        #endregion Constructors
    }
}
