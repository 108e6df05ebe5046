using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;

namespace Quasavel.RENTELIO.Common.Authentication
{
    /// <summary>
    /// Provide the keys needed to authenticate a download request
    /// </summary>
    public class ServerAuthenticationKeyProvider : IAuthenticationKeyProvder
    {
        private const string mRSAKeyXML = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<RSAParameters xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Exponent>AQAB</Exponent>\r\n  <Modulus>RSA_MODULUS_PLACEHOLDER</Modulus>\r\n  <P>RSA_P_PLACEHOLDER</P>\r\n  <Q>RSA_Q_PLACEHOLDER</Q>\r\n  <DP>RSA_DP_PLACEHOLDER</DP>\r\n  <DQ>RSA_DQ_PLACEHOLDER</DQ>\r\n  <InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ>\r\n  <D>RSA_D_PLACEHOLDER</D>\r\n</RSAParameters>";

        private RSAParameters mRSAServerKey;
        private object mLock = new object();

        /// <summary>
        /// Provide the key as an RSAParameters object.
        /// </summary>
        /// <returns>RSAParameters containing the public key to use for RSA activities.</returns>
        public RSAParameters GetRSAKey()
        {
            if (mRSAServerKey.D == null)
            {
                InitializeRSAKey();
            }

            return mRSAServerKey;
        }

        /// <summary>
        /// Handle the initialization of the key object.
        /// </summary>
        private void InitializeRSAKey()
        {
            lock (mLock)
            {
                if (mRSAServerKey.D == null)
                {
                    mRSAServerKey = DeserializeFromXMLString<RSAParameters>(mRSAKeyXML);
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
