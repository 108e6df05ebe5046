using System.Threading;


namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// CriticalSection: A class used to protect sections of code.
    /// </summary>
    public class CriticalSection : ICriticalSection
    {
        private bool mInCriticalSection;
        private readonly object mLock = new object();

        public CriticalSection()
        {
            mInCriticalSection = false;
        }

        // Property InCriticalSection
        //   If the property is true, this indicates that the system is in a critical
        //   section, comprised of one or more critical sections.
        //   When the property goes true, it also indicates that cancel and pause
        //   should be suspended.
        //
        //   Thread Safe
        public bool InCriticalSection
        {
            get { return mInCriticalSection; }

            set
            {
                // Writes are serialized on mLock and the last write wins. Nesting is not counted,
                // so a single false clears the flag for every caller that set it true.
                lock (mLock)
                {
                    mInCriticalSection = value;
                }
            }
        }
    }
}
