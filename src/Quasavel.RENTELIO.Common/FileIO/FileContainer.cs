using System;

namespace Quasavel.RENTELIO.Common.FileIO
{
    /// <summary>
    /// FileContainer used to add global fields to all save files.
    /// </summary>
    [Serializable]
    public class FileContainer<T>
    {
        #region Internal Data

        /// <summary>
        /// Wraps every saved payload. Version and FileType are not checked here, so readers must
        /// compare them before using Data. With binary serialization, T must also be serializable.
        /// </summary>
        private int mVersion;
        private T mData;
        private string mFileType;

        #endregion

        #region Properties

        /// <summary>
        /// Version number.
        /// </summary>
        /// <value>Version number.</value>
        public int Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        /// <summary>
        /// Data from file.
        /// </summary>
        /// <value>Data.</value>
        public T Data
        {
            get { return mData; }
            set { mData = value; }
        }

        /// <summary>
        /// Type from file.
        /// </summary>
        /// <value>File type.</value>
        public string FileType
        {
            get { return mFileType; }
            set { mFileType = value; }
        }

        #endregion
    }
}
