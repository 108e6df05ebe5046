/*
 * Declares one method's log: entries are added, formatted into printable pages, signed and saved,
 * with a list selecting which fields are logged.
 */
using System.Collections.Generic;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.Security;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    public interface IMethodLog
    {
        void AddLogEntry(ILogEntry entry);
        List<PrintItemPage> FormatForPrinting();
        void Save();
        void SignLog(eSignature sig);
        List<eLoggedFields> LoggedFields { set; get; }
        bool IntegrityConfirmed { set; get; }
        string MethodName { set; get; }
        string CustMethFileName { set; get; }
        /// <summary>
        /// Read-only, unlike the other properties here.
        /// </summary>
        int LoggedEntriesCount { get;}
    }
}
