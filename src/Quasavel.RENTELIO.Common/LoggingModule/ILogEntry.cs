using System.Collections.Generic;
using Quasavel.RENTELIO.Common.Printing;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Interface for a log entry
    /// </summary>
    public interface ILogEntry
    {
        /// <summary>
        /// Method to format the log entry into a collection of print items
        /// </summary>
        /// <param name="pHeaders">Optional column headers to add</param>
        /// <returns>A list of PrintItems that layout the entry information</returns>
        List<PrintItemRow> FormatForPrinting(PrintItemRowColumnHeaders pHeaders);
        /// <summary>
        /// The duration unit is not fixed by this signature, so callers and implementations must
        /// agree on it.
        /// </summary>
        void EndEntry(double duration);
    }

    /// <summary>
    /// Class for logging Headers
    /// </summary>
    public interface ILogHeader
    {
        /// <summary>
        /// Method to format the log entry into a collection of print items
        /// </summary>
        /// <returns>A list of PrintItems that layout the Header Information</returns>
        List<PrintItemRow> FormatForPrinting();
        /// <summary>
        /// Read-only through this interface; each header implementation supplies its own value.
        /// </summary>
        int Order { get; }
    }

}
