/*
 * Signals a lookup of an absent entry; the tests expect it when Locator or StringDictionary finds
 * or removes a missing key.
 */
using System;

namespace Quasavel.RENTELIO.Common
{
    public class ObjectNotFoundException : Exception
    {
        #region Constructors
        public ObjectNotFoundException() { }
        public ObjectNotFoundException(string pMsg) : base(pMsg) { }
        public ObjectNotFoundException(string pMsg, Exception pEx) : base(pMsg, pEx) { }
        #endregion Constructors
    }
}
