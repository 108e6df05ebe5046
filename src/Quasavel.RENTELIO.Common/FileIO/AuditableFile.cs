/*
 * Wraps a data object of any type together with a capped list of audit entries. AddAuditEntry
 * evicts the entry with the earliest Timestamp whenever the list has reached MaxNumAudits, then
 * appends. GetLatestAuditEntry scans for the latest Timestamp, so both operations go by timestamps
 * rather than by list order. The constructor starts with an empty list and a cap of ten, and all
 * state is exposed through public setters.
 */
using System;
using System.Collections.Generic;

namespace Quasavel.RENTELIO.Common.FileIO
{
    [Serializable]
    public class AuditableFile<T>
    {
        /// <summary>
        /// With this default, the eleventh call to AddAuditEntry is the first one that evicts an
        /// entry before adding.
        /// </summary>
        private const int DEFAULT_NUM_AUDIT_ENTRIES = 10;

        private T mData;
        private List<AuditEntry> mAuditEntries;
        /// <summary>
        /// This is compared against the current count on each add. Changing it does not trim the
        /// existing list.
        /// </summary>
        private int mMaxNumAudits;

        public T Data
        {
            get { return mData; }
            set { mData = value; }
        }
        public List<AuditEntry> AuditEntries
        {
            get { return mAuditEntries; }
            set { mAuditEntries = value; }
        }
        public int MaxNumAudits
        {
            get { return mMaxNumAudits; }
            set { mMaxNumAudits = value; }
        }

        public AuditableFile()
        {
            mAuditEntries = new List<AuditEntry>();
            mMaxNumAudits = DEFAULT_NUM_AUDIT_ENTRIES;
        }

        /// <summary>
        /// Add an audit entry to the audit file.
        /// </summary>
        /// <param name="pAuditEntry">The entry to add.</param>
        public void AddAuditEntry(AuditEntry pAuditEntry)
        {
            if (pAuditEntry == null)
            {
                throw new ArgumentNullException("pAuditEntry");
            }

            // At most one entry is evicted per call. With a cap of 10 and 10 entries, the oldest
            // goes and the new one brings the count back to 10. With a cap of 0 the check always
            // passes: the first add finds nothing to remove, and the list then settles at one
            // entry. A list already above the cap keeps its size instead of shrinking.
            if (mAuditEntries.Count >= mMaxNumAudits)
            {
                RemoveOldestEntry();
            }

            mAuditEntries.Add(pAuditEntry);
        }

        /// <summary>
        /// Gets the latest audit entry.
        /// </summary>
        /// <returns></returns>
        public AuditEntry GetLatestAuditEntry()
        {
            // Returns null for an empty list instead of letting GetLatestEntry index into it.
            AuditEntry lFoundEntry = null;

            if (mAuditEntries.Count > 0)
            {
                lFoundEntry = GetLatestEntry();
            }

            return lFoundEntry;
        }

        /// <summary>
        /// Removes the oldest entry.
        /// </summary>
        private void RemoveOldestEntry()
        {
            if (mAuditEntries.Count > 0)
            {
                AuditEntry lToRemove = GetOldestEntry();

                // List.Remove drops the first item equal to the chosen entry. Together with the
                // strict comparison in GetOldestEntry, the front-most of several equally old
                // entries is the one removed.
                mAuditEntries.Remove(lToRemove);
            }
        }

        /// <summary>
        /// Gets the oldest entry in the audit file.
        /// </summary>
        /// <returns></returns>
        private AuditEntry GetOldestEntry()
        {
            // The scan is seeded with the first item, so the list must be non-empty. The strict
            // less-than keeps the lowest index among entries with the same timestamp.
            AuditEntry lOldestEntry = mAuditEntries[0];

            for (int i = 0; i < mAuditEntries.Count; i++)
            {
                if (mAuditEntries[i].Timestamp < lOldestEntry.Timestamp)
                {
                    lOldestEntry = mAuditEntries[i];
                }
            }

            return lOldestEntry;
        }

        /// <summary>
        /// Gets the newest entry in the audit file.
        /// </summary>
        /// <returns></returns>
        private AuditEntry GetLatestEntry()
        {
            // This is the same scan as GetOldestEntry with the comparison reversed. On ties, the
            // entry nearest the front of the list wins, not the one added most recently.
            AuditEntry lLatestEntry = mAuditEntries[0];

            for (int i = 0; i < mAuditEntries.Count; i++)
            {
                if (mAuditEntries[i].Timestamp > lLatestEntry.Timestamp)
                {
                    lLatestEntry = mAuditEntries[i];
                }
            }

            return lLatestEntry;
        }
    }
}
