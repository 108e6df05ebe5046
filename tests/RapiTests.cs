/*
 * Checks copying a local file to a remote device through RapiWrapper, with the device's storage
 * pointed at a local folder by the RAPI_DEVICE_ROOT variable. The constructor runs before each
 * test, giving each one a fresh temp folder, a device root holding only a Windows folder, and a
 * four-byte source file. Remote paths are device-style with backslashes and resolve under that
 * root.
 */
using System;
using System.IO;
using Quasavel.RENTELIO.Common.Rapi;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class RapiTests
    {
        private readonly string mDevice;
        private readonly string mLocalFile;
        private readonly RapiWrapper mRapi = new RapiWrapper();

        public RapiTests()
        {
            string lFolder = TestEnvironment.Start();
            mDevice = Path.Combine(lFolder, "device");
            Directory.CreateDirectory(Path.Combine(mDevice, "Windows"));
            // Must be set before any copy so device paths map into this test's folder; a new test
            // instance sets it again.
            Environment.SetEnvironmentVariable("RAPI_DEVICE_ROOT", mDevice);
            mLocalFile = Path.Combine(lFolder, "method.hlf");
            // The byte above 127 makes the later byte-for-byte comparison cover non-ASCII data
            // too.
            File.WriteAllBytes(mLocalFile, new byte[] { 1, 2, 3, 250 });
        }

        [Fact]
        public void CopiedFileLandsOnTheDevice()
        {
            mRapi.InitializeRapi();
            Assert.True(mRapi.IsInitialized);

            // the file is also open for reading elsewhere
            using (new FileStream(mLocalFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The copy succeeds while another read handle with FileShare.Read is open, so the
                // source is read without needing write access or sole use.
                mRapi.CopyFileToRemoteDevice(mLocalFile, "\\Windows\\method.hlf", false);
            }

            Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(Path.Combine(mDevice, "Windows", "method.hlf")));
            mRapi.UninitializeRapi();
            Assert.False(mRapi.IsInitialized);
        }

        [Fact]
        public void ExistingRemoteFileIsReplacedOnlyWhenOverwriteIsSet()
        {
            string lRemote = Path.Combine(mDevice, "Windows", "method.hlf");
            File.WriteAllText(lRemote, "old");

            // Without overwrite, an existing remote file raises RapiException and keeps its
            // content.
            Assert.Throws<RapiException>(() => mRapi.CopyFileToRemoteDevice(mLocalFile, "\\Windows\\method.hlf", false));
            Assert.Equal("old", File.ReadAllText(lRemote));

            mRapi.CopyFileToRemoteDevice(mLocalFile, "\\Windows\\method.hlf", true);
            // With overwrite, the three-byte old content gives way to the four source bytes.
            Assert.Equal(4, new FileInfo(lRemote).Length);
        }

        [Fact]
        public void CopyToAFolderTheDeviceLacksFails()
        {
            // The device root has no Missing folder, and the copy fails even with overwrite set.
            Assert.Throws<RapiException>(() => mRapi.CopyFileToRemoteDevice(mLocalFile, "\\Missing\\method.hlf", true));
        }

        [Fact]
        public void EmptyPathsAreRefused()
        {
            // An empty local path and a null remote path both raise ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => mRapi.CopyFileToRemoteDevice("", "\\Windows\\x", true));
            Assert.Throws<ArgumentNullException>(() => mRapi.CopyFileToRemoteDevice(mLocalFile, null, true));
        }
    }
}
