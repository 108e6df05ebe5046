using System.IO;
using Quasavel.RENTELIO.Common;
using Quasavel.RENTELIO.Common.FileIO;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class SignedFileTests
    {
        [Fact]
        public void WrittenFileReadsBackWithTypeAndVersion()
        {
            string lPath = Path.GetTempFileName();
            IRSAFileIOHelper lHelper = new RSAFileIOHelper();
            lHelper.WriteFile(new AuditEntry(System.DateTime.Now, "admin"), lPath, 2, "Audit");

            AuditEntry lRead;
            lHelper.ReadFile(lPath, 2, out lRead);
            Assert.Equal("admin", lRead.UserId);
            Assert.Equal("Audit", lHelper.GetFileType(lPath));
            Assert.Equal(2, lHelper.GetFileVersion(lPath));
        }
    }
}
