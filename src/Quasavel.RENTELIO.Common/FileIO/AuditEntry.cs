/*
 * A serializable record pairing a timestamp with a user id. Each constructor assigns fields
 * directly and none validates its input.
 */
using System;

namespace Quasavel.RENTELIO.Common.FileIO
{
    [Serializable()]
    public class AuditEntry
    {
        #region Fields
        private DateTime mTimestamp;
        private string mUserId;
        #endregion Fields

        #region Properties
        public DateTime Timestamp
        {
            get { return mTimestamp; }
            set { mTimestamp = value; }
        }

        public string UserId
        {
            get { return mUserId; }
            set { mUserId = value; }
        } 
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Leaves Timestamp at DateTime.MinValue and UserId null until the properties are set.
        /// </summary>
        public AuditEntry()
        { }

        /// <summary>
        /// Chains to the two-argument constructor, so the user id becomes an empty string rather
        /// than null.
        /// </summary>
        public AuditEntry(DateTime pTimestamp): this(pTimestamp, string.Empty)
        { }

        public AuditEntry(DateTime pTimestamp, string pUserId)
        {
            mTimestamp = pTimestamp;
            mUserId = pUserId;
        }
        #endregion Constructors
    }
}
