using System;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Exception for a Session ID mismatch 
    /// </summary>
    public class IncorrectSessionException : Exception
    {
        /// <summary>
        /// Passing an empty string leaves Message empty instead of the framework's generic default
        /// text.
        /// </summary>
        public IncorrectSessionException()
            : base("") { }
        
        public IncorrectSessionException(string exMessage) 
            : base(exMessage) { }
        
        /// <summary>
        /// Keeps the original exception as InnerException so its stack trace is not lost when
        /// rethrowing.
        /// </summary>
        public IncorrectSessionException(string exMessage, System.Exception innerException) 
            : base(exMessage,innerException) { }

    }

    /// <summary>
    /// Exception for when no log tree exists during a run
    /// </summary>
    public class NoLogStartedException : Exception
    {
        /// <summary>
        /// Every exception here follows the same pattern: an empty-message default plus message and
        /// inner-exception overloads.
        /// </summary>
        public NoLogStartedException()
            : base("")
        {
        }

        public NoLogStartedException(string exMessage)
            : base(exMessage)
        {
        }

        public NoLogStartedException(string exMessage, System.Exception innerException)
            : base(exMessage, innerException)
        {
        }

    }

    /// <summary>
    /// Exception for when a log is saved when the method has not been configured for logging
    /// </summary>
    public class LoggingNotEnabledForMethodException : Exception
    {
        public LoggingNotEnabledForMethodException()
            : base("")
        {
        }

        public LoggingNotEnabledForMethodException(string exMessage)
            : base(exMessage)
        {
        }

        public LoggingNotEnabledForMethodException(string exMessage, System.Exception innerException)
            : base(exMessage, innerException)
        {
        }

    }
    /// <summary>
    /// Exception for when a tree has exceeded the warning limit for size
    /// </summary>
    public class SizeLimitNearException : Exception
    {
        /// <summary>
        /// The warning-level limit; SizeLimitReachedException is the separate, higher maximum.
        /// </summary>
        public SizeLimitNearException()
            : base("")
        {
        }

        public SizeLimitNearException(string exMessage)
            : base(exMessage)
        {
        }

        public SizeLimitNearException(string exMessage, System.Exception innerException)
            : base(exMessage, innerException)
        {
        }

    }

    /// <summary>
    /// Exception for when a tree has exceeded the maximum size limit
    /// </summary>
    public class SizeLimitReachedException : Exception
    {
        /// <summary>
        /// Raised once the maximum size is passed, as distinct from the earlier warning in
        /// SizeLimitNearException.
        /// </summary>
        public SizeLimitReachedException()
            : base("")
        {
        }

        public SizeLimitReachedException(string exMessage)
            : base(exMessage)
        {
        }

        public SizeLimitReachedException(string exMessage, System.Exception innerException)
            : base(exMessage, innerException)
        {
        }

    }
}
