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
        private const string mRSAKeyXML = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<RSAParameters xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Exponent>AQAB</Exponent>\r\n  <Modulus>qmKYjHMQuD2DloU6r2zWK7++b7EpIXOzMiiW73piO3ACNAH1x9Hk9oLmUpVjOM4pVVZHpnMKPlw5+TBE/JCzFDeq3qVm4xaNprf0/XbpbXs6hHxUMo6gqYswqBdw7qAxrqHVWTk8e605f3WOVx50mlibOzDd7GS0S3CD4/Z+YLM=</Modulus>\r\n  <P>0zozuHbgEgnm2MWYP74e00BfemrdNE2qwqZu57IPjvtaA+FpMrgR09erI+mZhq0jawllEuMMjxsKAwwI+0tg/Q==</P>\r\n  <Q>zoAt2Njpq4p2NL/JMyQ5QoNOctKhQChyz90AgSOyAFP1ZOmAnuOVv+3m67OASOP0ieEfr2Lt1ol5jh1wNsqPbw==</Q>\r\n  <DP>D4nHhjlQcGNEFQwsD/xXXijtHR9BWHiiKCGAJREnLdh1nbV2PKHnxdKmp0Sm445W/ae6RLJpGRnfGaxH+NxprQ==</DP>\r\n  <DQ>QNLSEZl+OQBdPQ/bfDdp1ixcCwV94yMPb5sj1mY7MYkppoT6gGZXEwn+jI0rvzX4BPRruuXmXYuIYglxuXF69w==</DQ>\r\n  <InverseQ>RHE0xK08QO5NQ5Nr/Zj2qEL8fZr1yz3pwneActcV7lOyNhQEpB2dT7bqJhebfr5Yv9rfrcLNHD5oYJlDRw0bmA==</InverseQ>\r\n  <D>aYOfZrLHMuFdQPSGkCZ9RyB6BV8X0pB8813xgqIufRJzOtPP6guQmBweGBxNEtuQ+zjwLCLnwBCLEkcTIblWO/dAs6SiXV8dGcKDVYGlBVoNSvfXnnbpzD6WvxhaHoFrPn7reGwbS93rTaOozkexWojz4TYBwKoskqE9tAqnhok=</D>\r\n</RSAParameters>";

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
