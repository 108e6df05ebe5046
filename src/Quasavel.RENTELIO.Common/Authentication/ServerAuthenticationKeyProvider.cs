using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;

namespace Quasavel.RENTELIO.Common.Authentication
{
    /// <summary>
    /// Provide the keys needed to authenticate a download request
    /// </summary>
    public class ServerAuthenticationKeyProvider : IAuthenticationKeyProvder
    {
        /// <summary>
        /// Registry key and value that hold the signing key, the XML of its RSAParameters,
        /// set on the machine when it is set up. The key is not part of this library.
        /// </summary>
        private const string mRSAKeyRegistryPath = "Software\\Quasavel\\Authentication";
        private const string mRSAKeyValueName = "ServerKey";

        /// <summary>
        /// A default struct until loaded; D stays null until XML holding a private exponent is
        /// read.
        /// </summary>
        private RSAParameters mRSAServerKey;
        private object mLock = new object();

        /// <summary>
        /// Provide the key as an RSAParameters object.
        /// </summary>
        /// <returns>RSAParameters containing the public key to use for RSA activities.</returns>
        public RSAParameters GetRSAKey()
        {
            lock (mLock)
            {
                // Loaded once per instance and cached, so a later change in the registry is seen
                // only by a new instance.
                if (mRSAServerKey.D == null)
                {
                    InitializeRSAKey();
                }

                return mRSAServerKey;
            }
        }

        /// <summary>
        /// Handle the initialization of the key object.
        /// </summary>
        private void InitializeRSAKey()
        {
            // Taking mLock again from inside GetRSAKey is allowed, since Monitor locks are
            // reentrant.
            lock (mLock)
            {
                if (mRSAServerKey.D == null)
                {
                    using (RegistryKey lKey = Registry.LocalMachine.OpenSubKey(mRSAKeyRegistryPath))
                    {
                        // A missing key, a missing value and a value that isn't a string all lead
                        // to the exception below.
                        string lRSAKeyXML = (lKey == null) ? null : lKey.GetValue(mRSAKeyValueName) as string;
                        if (lRSAKeyXML == null)
                        {
                            throw new CryptographicException(string.Format("No signing key is set in HKEY_LOCAL_MACHINE\\{0}\\{1}.", mRSAKeyRegistryPath, mRSAKeyValueName));
                        }
                        // Assigned only after a successful parse, so a failed load leaves D null
                        // and the next call tries again.
                        mRSAServerKey = DeserializeFromXMLString<RSAParameters>(lRSAKeyXML);
                    }
                }
            }
        }


        private T DeserializeFromXMLString<T>(string pXml)
        {
            XmlSerializer lSerializer = new XmlSerializer(typeof(T));
            using (var lReader = new StringReader(pXml))
            {
                return (T)lSerializer.Deserialize(lReader);
            }

        }
    
    }
}
