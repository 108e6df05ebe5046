/*
 * Checks RSAFileIOHelper, which writes an object to a file with a type name, a version and a
 * signature and checks them again on reading. The field initializer gives each test instance its
 * own temp folder, and every test stores an AuditEntry there. The tests cover reading back with
 * type and version, a changed byte, a version mismatch, a missing signing key and a write that
 * must not overwrite.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.FileIO;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class SignedFileTests
    {
        private readonly string mPath = Path.Combine(TestEnvironment.Start(), "entry.dat");
        private readonly IRSAFileIOHelper mHelper = new RSAFileIOHelper();

        [Fact]
        public void WrittenFileReadsBackWithTypeAndVersion()
        {
            mHelper.WriteFile(new AuditEntry(DateTime.Now, "admin"), mPath, 2, "Audit");

            AuditEntry lRead;
            mHelper.ReadFile(mPath, 2, out lRead);
            Assert.Equal("admin", lRead.UserId);
            Assert.Equal("Audit", mHelper.GetFileType(mPath));
            Assert.Equal(2, mHelper.GetFileVersion(mPath));

            // Writing needs the ServerKey value that the test setup stores, so removing it makes a
            // new helper's write throw CryptographicException.
            RegistryKey lKeys = Registry.LocalMachine.CreateSubKey(@"Software\Quasavel\Authentication");
            object lKey = lKeys.GetValue("ServerKey");
            lKeys.DeleteValue("ServerKey");
            try
            {
                Assert.Throws<CryptographicException>(() => new RSAFileIOHelper().WriteFile(new AuditEntry(DateTime.Now, "admin"), mPath, 2, "Audit"));
            }
            finally
            {
                // Put back in finally so later tests that sign files still find the key.
                lKeys.SetValue("ServerKey", lKey);
            }
        }

        [Fact]
        public void ChangedDataFailsTheSignatureCheck()
        {
            mHelper.WriteFile(new AuditEntry(DateTime.Now, "admin"), mPath, 1, "Audit");
            byte[] lBytes = File.ReadAllBytes(mPath);
            // The user id is found by decoding the file as UTF-8, so the changed byte lands in the
            // stored data and not in the signature.
            int lAt = System.Text.Encoding.UTF8.GetString(lBytes).IndexOf("admin");
            lBytes[lAt] = (byte)'x';
            File.WriteAllBytes(mPath, lBytes);

            AuditEntry lRead;
            Assert.Throws<HashNotEqualException>(() => mHelper.ReadFile(mPath, 1, out lRead));
        }

        [Fact]
        public void AnotherVersionIsRefused()
        {
            mHelper.WriteFile(new AuditEntry(DateTime.Now, "admin"), mPath, 1, "Audit");

            AuditEntry lRead;
            // The file was written as version 1, so reading it as version 2 raises
            // VersionNotEqualException.
            Assert.Throws<VersionNotEqualException>(() => mHelper.ReadFile(mPath, 2, out lRead));
        }

        [Fact]
        public void NoOverrideRefusesAnExistingFile()
        {
            mHelper.WriteFileNoOverride(new AuditEntry(DateTime.Now, "admin"), mPath, 1, "Audit");

            // The second write throws IOException, and the first entry stays intact.
            Assert.Throws<IOException>(() => mHelper.WriteFileNoOverride(new AuditEntry(DateTime.Now, "eve"), mPath, 1, "Audit"));
            AuditEntry lRead;
            mHelper.ReadFile(mPath, 1, out lRead);
            Assert.Equal("admin", lRead.UserId);
        }
    }
}
