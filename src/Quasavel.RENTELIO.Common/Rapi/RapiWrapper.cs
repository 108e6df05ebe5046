using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Quasavel.RENTELIO.Common.Rapi
{
    /// <summary>
    /// Managed wrapper over rapi.dll. InitializeRapi must succeed before copying. IsInitialized
    /// reflects only calls made through this instance.
    /// </summary>
    public class RapiWrapper : IRapiWrapper
    {
        /// <summary>
        /// FILETIME TIME Structure
        /// </summary>
        public struct FILETIME
        {
            /// <summary>
            /// Two 32-bit halves, 8 bytes in all, which is why the CE_FIND_DATA offsets below step
            /// by 8.
            /// </summary>
            private int lo;
            private int hi;
        }

        /// <summary>
        /// CE_FIND_DATA structure
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        public struct CE_FIND_DATA
        {
            /// <summary>
            /// Offsets must match the native structure byte for byte. Three 8-byte FILETIMEs after
            /// the 4-byte attributes put nFileSizeHigh at 4 + 3 * 8 = 28.
            /// </summary>
            [FieldOffset(0)]
            public uint dwFileAttributes;       //  /* DWORD dwFileAttributes */ 
            [FieldOffset(4)]
            public FILETIME ftCreationTime;     // /* FILETIME ftCreationTime */ 
            [FieldOffset(12)]
            public FILETIME ftLastAccessTime;  // /* FILETIME ftLastAccessTime */ 
            [FieldOffset(20)]
            public FILETIME ftLastWriteTime;   // /* FILETIME ftLastWriteTime */ 
            [FieldOffset(28)]
            public uint nFileSizeHigh;        // /* DWORD nFileSizeHigh */ 
            [FieldOffset(32)]
            public uint nFileSizeLow;         // /* DWORD nFileSizeLow */ 
            [FieldOffset(36)]
            public uint dwOID;                // /* DWORD dwOID */ 
            /// <summary>
            /// The name is an inline buffer of 260 UTF-16 characters, and the marshalled string
            /// ends at the first null character.
            /// </summary>
            [FieldOffset(40)]
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string Name;                  // /* WCHAR cFileName[MAX_PATH] */ 
        }

        /// <summary>
        /// Flag indicating the status of RAPI initialisation.
        /// </summary>
        private bool mIsRapiInitialized;

        /// <summary>
        /// Has RAPI layer been already initialized?
        /// </summary>
        public bool IsInitialized
        {
            get { return (mIsRapiInitialized); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RapiWrapper()
        {
            mIsRapiInitialized = false;
        }

        /// <summary>
        /// Initialize the Rapi Layer.
        /// If initialization fails then throw an exception.
        /// </summary>
        public void InitializeRapi()
        {
            // Repeated calls do nothing once initialized. A failure leaves the flag false, so a
            // later call tries again.
            if (mIsRapiInitialized == false)
            {
                Init();
            }
        }

        /// <summary>
        /// Uninitialize the Rapi Layer.
        /// If uninitialization fails then throw an exception.
        /// </summary>
        public void UninitializeRapi()
        {
            // Does nothing unless initialized. A failure leaves the flag true.
            if (mIsRapiInitialized == true)
            {
                Uninit();
            }
        }

        /// <summary>
        /// Copy a file from local device to remote device.
        /// Uses Rapi calls to perform that action.
        /// </summary>
        /// <param name="pLocalFile">A local file path in Windows CE format that identifies the file/folder to copy.</param>
        /// <param name="pRemoteFile">A remote file path in Windows CE format that identifies the file/folder to copy.</param>
        /// <param name="pOverwrite">Whether to overwrite the destination file if it already exists in the remote device.</param>
        public void CopyFileToRemoteDevice(string pLocalFile, string pRemoteFile, bool pOverwrite)
        {
            // Empty strings are reported with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(pLocalFile))
            {
                throw new ArgumentNullException("pLocalFile");
            }
            if (string.IsNullOrEmpty(pRemoteFile))
            {
                throw new ArgumentNullException("pRemoteFile");
            }

            RemoteFileCopy(pLocalFile, pRemoteFile, pOverwrite);
        }

        /// <summary>
        /// Internal function that performs the RAPI layer initialization.
        /// </summary>
        private void Init()
        {
            int errorCode = CeRapiInit();
            // CeRapiInit returns 0 on success, and any other value counts as failure.
            if (errorCode == 0)
            {
                mIsRapiInitialized = true;
                return;
            }

            throw new RapiException("Rapi Initialization Failed");
        }

        /// <summary>
        /// Uninitializes the RAPI layer.
        /// </summary>
        private void Uninit()
        {
            int errorCode = CeRapiUninit();
            if (errorCode == 0)
            {
                mIsRapiInitialized = false;
                return;
            }

            throw new RapiException("Rapi Uninitialization Failed");
        }

        /// <summary>
        /// Performs a file copy from local to remote using the RAPI calls.
        /// </summary>
        /// <param name="pLocalFile">Local file to copy.</param>
        /// <param name="pRemoteFile">Remote destination file.</param>
        /// <param name="pOverwrite">Whether an existing remote file may be overwritten.</param>
        private void RemoteFileCopy(string pLocalFile, string pRemoteFile, bool pOverwrite)
        {
            bool fileFound;
            // The existence probe runs only when overwriting is not allowed. With pOverwrite true,
            // CREATE_ALWAYS replaces and truncates any existing file.
            if (pOverwrite == false)
            {
                CE_FIND_DATA remoteFindData;
                fileFound = RemoteFindFile(pRemoteFile, out remoteFindData);
                if (fileFound == true)
                {
                    throw new RapiException("Remote file already exists.");
                }
            }
            // Here the remote file is opened for read/write with a truncate to zero flag.
            int remoteFile = CeCreateFile(pRemoteFile,
                                            GENERIC_READ | GENERIC_WRITE,
                                            0,
                                            0,
                                            CREATE_ALWAYS,
                                            FILE_ATTRIBUTE_NORMAL,
                                            0);
            // No handle was opened, so there is nothing to close on this path.
            if (remoteFile == INVALID_HANDLE_VALUE)
                throw new RapiException(string.Format("Error Creating Remote File : {0}", pRemoteFile));

            // The handle is closed in finally, so a failed local open or write does not leak it. A
            // remote file written only in part is left in place.
            try
            {
                using (FileStream fs = new FileStream(pLocalFile, FileMode.Open, FileAccess.Read))
                {
                    byte[] buffer = new byte[400096];
                    int bytesRead = 0;
                    int bytesWritten = 0;
                    // Copies in chunks of buffer.Length. A failed write, or one that writes fewer
                    // bytes than were read, aborts the whole copy.
                    while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (CeWriteFile(remoteFile,
                            buffer,
                            bytesRead,
                            out bytesWritten,
                            0) == 0 || bytesWritten != bytesRead)
                            throw new RapiException(string.Format("Error Writing Remote File : {0}", pRemoteFile));
                    }
                    fs.Close();
                }
            }
            finally
            {
                CeCloseHandle(remoteFile);
            }
        }

        /// <summary>
        /// Find if input file is present in the remote device.
        /// </summary>
        /// <param name="pRemoteFile">A remote file path in Windows CE format to search in.</param>
        /// <param name="pFindData">CE find data structure.</param>
        /// <returns>True if file found, false otherwise.</returns>
        private bool RemoteFindFile(string pRemoteFile, out CE_FIND_DATA pFindData)
        {
            bool result = false;
            pFindData = new CE_FIND_DATA();
            int fileFound = CeFindFirstFile(pRemoteFile, ref pFindData);
            result = (INVALID_HANDLE_VALUE != fileFound);
            // Only a valid search handle is closed.
            if (result)
                CeFindClose(fileFound);
            return result;
        }

        [DllImport("rapi.dll")]
        public static extern int CeRapiInit();

        [DllImport("rapi.dll")]
        public static extern int CeRapiUninit();

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        public static extern int CeCreateFile(
        string lpFileName,
        uint dwDesiredAccess,
        int dwShareMode,
        int lpSecurityAttributes,
        int dwCreationDisposition,
        int dwFlagsAndAttributes,
        int hTemplateFile
        );

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        public static extern int CeWriteFile(int hFile,
                                                byte[] lpBuffer,
                                                int nNumberOfBytesToWrite,
                                                out int nNumberOfBytesWritten,
                                                int lpOverlapped);

        [DllImport("rapi.dll")]
        public static extern bool CeCloseHandle(int hObject);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        public static extern int CeFindFirstFile(string lpFileName, ref CE_FIND_DATA lpFindFileData);

        [DllImport("rapi.dll")]
        public static extern bool CeFindClose(int hFindFile);

        /// <summary>
        /// Win32 values passed directly to CeCreateFile; the short fields widen to its int
        /// parameters.
        /// </summary>
        short FILE_ATTRIBUTE_NORMAL = 0x00000080;
        uint GENERIC_READ = 0x80000000;
        uint GENERIC_WRITE = 0x40000000;
        short CREATE_ALWAYS = 2;
        /// <summary>
        /// CeCreateFile and CeFindFirstFile both report failure with this value.
        /// </summary>
        const int INVALID_HANDLE_VALUE = -1;
    }
}
