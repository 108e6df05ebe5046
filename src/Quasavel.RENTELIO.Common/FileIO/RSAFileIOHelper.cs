using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Quasavel.RENTELIO.Common.Authentication;

namespace Quasavel.RENTELIO.Common.FileIO
{
    /// <summary>
    /// Simple Helper class as an alternative to using the IO Helpers
    /// </summary>
    public class RSAFileIOHelper : IRSAFileIOHelper
    {
        /// <summary>
        /// Files written here hold the XML of a FileContainer&lt;T&gt; followed directly by the raw
        /// RSA signature of that XML's SHA-1 hash. Readers split them by taking the last
        /// mSignatureSize bytes as the signature.
        /// </summary>
        private IRSAProvider mRSAProvider;
        private byte[] mSalt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
        private const string mSHA1Algorithm = "SHA1";
        /// <summary>
        /// Must equal the length of the signatures the signing key produces: 128 bytes for a
        /// 1024-bit modulus. With another key size the split on read lands in the wrong place.
        /// </summary>
        private const int mSignatureSize = 128;


        /// <summary>
        /// Default Constructor
        /// </summary>
        public RSAFileIOHelper()
        {
            mRSAProvider = new RSAProvider();
        }

        /// <summary>
        /// Write a file with the option to specify a FileType
        /// </summary>
        /// <typeparam name="T">Type of the data to write</typeparam>
        /// <param name="pData">Data to write to disk</param>
        /// <param name="pPath">Path to write to</param>
        /// <param name="pVersion">Version of the object</param>
        /// <param name="pFileType">Type of the file</param>
        public void WriteFile<T>(T pData, string pPath, int pVersion, string pFileType)
        {
            if (pData == null)
            {
                throw new ArgumentNullException("pData");
            }
            if (string.IsNullOrEmpty(pPath))
            {
                throw new ArgumentNullException("pPath");
            }
            // Only zero is rejected; any other version, negative ones included, is accepted.
            if (pVersion == 0)
            {
                throw new ArgumentOutOfRangeException("pVersion");
            }
            // FileMode.Create replaces an existing file.
            WriteToFileWithSignature<T>(pData, pPath, pVersion, pFileType, FileMode.Create);
        }
        public void WriteFileNoOverride<T>(T pData, string pPath, int pVersion, string pFileType)
        {
            if (pData == null)
            {
                throw new ArgumentNullException("pData");
            }
            if (string.IsNullOrEmpty(pPath))
            {
                throw new ArgumentNullException("pPath");
            }
            if (pVersion == 0)
            {
                throw new ArgumentOutOfRangeException("pVersion");
            }
            // FileMode.CreateNew throws IOException if the file already exists, leaving that file
            // untouched.
            WriteToFileWithSignature<T>(pData, pPath, pVersion, pFileType, FileMode.CreateNew);
        }

        /// <summary>
        /// Read a file and deserialize it if the file version is correct
        /// </summary>
        /// <typeparam name="T">Type of the object to be read</typeparam>
        /// <param name="pPath">Path of the file to be read</param>
        /// <param name="pVersion">Version of the expected file and contents</param>
        /// <param name="pData">Out variable to be populated with the contents</param>
        public void ReadFile<T>(string pPath, int pVersion, out T pData)
        {
            if (string.IsNullOrEmpty(pPath))
            {
                throw new ArgumentNullException("pPath");
            }
            if (pVersion == 0)
            {
                throw new ArgumentOutOfRangeException("pVersion");
            }

            FileContainer<T> lContainer = null;
            // The result is false when the stored signature doesn't match the data.
            bool lIsFileReadSuccessful = GetObjectFromSignedFile<FileContainer<T>>(pPath, out lContainer);

            // A verified file with another version raises VersionNotEqualException. A file that
            // fails verification raises HashNotEqualException below, whatever its version.
            if (lIsFileReadSuccessful && lContainer.Version != pVersion)
            {
                throw new VersionNotEqualException();
            }

            pData = lContainer.Data;

            lContainer = null;

            if (!lIsFileReadSuccessful)
            {
                throw new HashNotEqualException();
            }
        }

        /// <summary>
        /// Return the file version for use by the caller
        /// </summary>
        /// <param name="pPath">Path of the file to be read</param>
        /// <returns>Version of the file</returns>
        public int GetFileVersion(string pPath)
        {
            int lReturnValue = 0;
            if (string.IsNullOrEmpty(pPath))
            {
                throw new ArgumentNullException("pPath");
            }
            XmlDocument lXDoc = new XmlDocument();
            GetXmlDocumentFromSignedFile(pPath, lXDoc);
            // "//Version" selects the first Version element anywhere in the document, in document
            // order.
            XmlNode lNode = GetNodeFromDoc(lXDoc, "//Version");
            // Returns 0 when no Version element exists or it is empty; text that isn't a number
            // makes Convert.ToInt32 throw FormatException.
            if (lNode != null && !string.IsNullOrEmpty(lNode.InnerText))
            {
                lReturnValue = Convert.ToInt32(lNode.InnerText);
            }
            lXDoc = null;

            return lReturnValue;
        }

        /// <summary>
        /// Return the file type for use by the caller
        /// </summary>
        /// <param name="pPath">Path of the file to be read</param>
        /// <returns>Type of the file</returns>
        public string GetFileType(string pPath)
        {
            string lReturnValue = null;
            if (string.IsNullOrEmpty(pPath))
            {
                throw new ArgumentNullException("pPath");
            }
            XmlDocument lXDoc = new XmlDocument();
            GetXmlDocumentFromSignedFile(pPath, lXDoc);
            XmlNode lNode = GetNodeFromDoc(lXDoc, "//FileType");
            // Stays null when the element is missing or empty.
            if (lNode != null && !string.IsNullOrEmpty(lNode.InnerText))
            {
                lReturnValue = lNode.InnerText;
            }
            lXDoc = null;

            return lReturnValue;
        }


        #region Helper Methods

        /// <summary>
        /// Helper method to extract a node from the XML document
        /// </summary>
        /// <param name="pDoc">Document to extract the node from</param>
        /// <param name="pNodeName">Name of the node to extract</param>
        /// <returns>Single Node extracted from the XML Document</returns>
        private XmlNode GetNodeFromDoc(XmlDocument pDoc, string pNodeName)
        {
            return pDoc.DocumentElement.SelectSingleNode(pNodeName);
        }

        /// <summary>
        /// Construct the FileContainer that contains the data we want to write
        /// and then write it to disk
        /// </summary>
        /// <typeparam name="T">Type of data to write to disk</typeparam>
        /// <param name="pData">The actual data to write</param>
        /// <param name="pPath">Path where the data will be written</param>
        /// <param name="pVersion">Version of the data being written</param>
        /// <param name="pFileType">Type of the file being written</param>
        private void WriteToFileWithSignature<T>(T pData, string pPath, int pVersion, string pFileType, FileMode pMode)
        {
            FileContainer<T> lContainer = new FileContainer<T>();
            lContainer.Version = pVersion;
            lContainer.Data = pData;
            lContainer.FileType = pFileType;

            using (FileStream lStream = new FileStream(pPath, pMode))
            {
                XmlSerializer lSerializer = new XmlSerializer(lContainer.GetType());
                lSerializer.Serialize(lStream, lContainer);
                // Rewound so the hash covers exactly the bytes just serialized.
                lStream.Position = 0;

                byte[] lHashValue;
                using (SHA1CryptoServiceProvider lHash = new SHA1CryptoServiceProvider())
                {
                    // ComputeHash reads to the end, which leaves the stream positioned for the
                    // signature to be appended after the XML.
                    lHashValue = lHash.ComputeHash(lStream);
                }

                byte[] lSignature = mRSAProvider.SignHash(lHashValue, mSHA1Algorithm);
                lStream.Write(lSignature, 0, lSignature.Length);
            }

            lContainer = null;
        }

        /// <summary>
        /// Extract the file contents into a Stream to perform the deserialize operation in to
        /// then perform a check of the hash to ensure data integrity
        /// </summary>
        /// <typeparam name="T">Type of the data being deserialized</typeparam>
        /// <param name="pPath">File path where the data was written to</param>
        /// <param name="pData">Object containing the extracted data</param>
        /// <returns>True if the the file data hash matches the stored hash</returns>
        private bool GetObjectFromSignedFile<T>(string pPath, out T pData)
        {
            bool lReturnValue = false;
            using (MemoryStream lStream = new MemoryStream())
            {
                // The signature is read as exactly mSignatureSize bytes from the end of the file.
                byte[] lSignature = new byte[mSignatureSize];
                GetDataAndSignatureFromFile(pPath, lStream, lSignature);
                lStream.Position = 0;

                byte[] lHashValue;
                using (SHA1CryptoServiceProvider lHash = new SHA1CryptoServiceProvider())
                {
                    lHashValue = lHash.ComputeHash(lStream);
                }
                // Rewound again because hashing left the stream at its end.
                lStream.Position = 0;

                XmlSerializer lSerializer = new XmlSerializer(typeof(T));
                pData = (T)lSerializer.Deserialize(lStream);
                lReturnValue = mRSAProvider.VerifyHash(lSignature, lHashValue, mSHA1Algorithm);
            }
            return lReturnValue;
        }

        /// <summary>
        /// Extract the file contents into an XML document for use by the caller
        /// </summary>
        /// <param name="pPath">File path where the file was written to</param>
        /// <param name="pDoc">Object to be populated with the file contents</param>
        /// <returns>True if the file has for the object matches what is stored in the file</returns>
        private bool GetXmlDocumentFromSignedFile(string pPath, XmlDocument pDoc)
        {
            bool lReturnValue = false;
            using (MemoryStream lStream = new MemoryStream())
            {
                byte[] lSignature = new byte[mSignatureSize];
                GetDataAndSignatureFromFile(pPath, lStream, lSignature);
                lStream.Position = 0;

                byte[] lHashValue;
                using (SHA1CryptoServiceProvider lHash = new SHA1CryptoServiceProvider())
                {
                    lHashValue = lHash.ComputeHash(lStream);
                }
                lStream.Position = 0;

                // With no resolver, Load doesn't fetch external DTDs or entities that the file
                // refers to.
                pDoc.XmlResolver = null;
                pDoc.Load(lStream);
                lReturnValue = mRSAProvider.VerifyHash(lSignature, lHashValue, mSHA1Algorithm);
            }
            return lReturnValue;
        }

        /// <summary>
        /// Performs the actual data extraction and returns a Stream and signature array
        /// </summary>
        /// <param name="pPath">File path where the file was written to</param>
        /// <param name="pDataStream">In/Out object to put the data into for further use</param>
        /// <param name="pSig">Out variable for the signature that was stored in the file</param>
        private void GetDataAndSignatureFromFile(string pPath, Stream pDataStream, byte[] pSig)
        {
            using (FileStream lFileStream = new FileStream(pPath, FileMode.Open, FileAccess.Read))
            {
                // For example, a 5128-byte file gives lLength 5000: bytes 5000 to 5127 are the
                // signature and bytes 0 to 4999 the data. A file shorter than mSignatureSize gives
                // a negative position, and the setter throws ArgumentOutOfRangeException.
                int lLength = (int)lFileStream.Length - mSignatureSize;
                lFileStream.Position = lLength;
                lFileStream.Read(pSig, 0, pSig.Length);
                lFileStream.Position = 0;
                // Only the data part is copied, so the hash on read covers the same bytes the
                // writer hashed.
                CopyStream(lFileStream, pDataStream, lLength);
            }
        }

        /// <summary>
        /// Do the actual Stream copy from a file into a Stream object
        /// </summary>
        /// <param name="input">Stream to copy data from</param>
        /// <param name="output">Stream to copy data into</param>
        /// <param name="pLength">Copy the entire stream if we don't know the length</param>
        private void CopyStream(Stream input, Stream output, int pLength)
        {
            // For example, with pLength 5000 it reads 4096 bytes, then 904; the counter drops to
            // -3192 and the loop ends. With pLength 0 the first read asks for 0 bytes, gets 0 and
            // breaks.
            int lTotalCount = pLength;
            int lBuffersize = 4096;
            byte[] lBuffer = new byte[lBuffersize];
            do
            {
                int lReadSize = Math.Min(lBuffersize, lTotalCount);
                int lReadCount = input.Read(lBuffer, 0, lReadSize);
                // Stops early if the input ends before pLength bytes have been read.
                if (lReadCount <= 0)
                {
                    break;
                }
                output.Write(lBuffer, 0, lReadCount);
                lTotalCount -= lBuffersize;
            }
            while (lTotalCount > 0);
        }

        #endregion
    }
}
