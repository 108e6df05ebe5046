/*
 * Supplies an RSA key that is built from an XML document held in a constant. GetRSAKey takes a
 * lock and calls InitializeRSAKey when the stored key's D field is null. InitializeRSAKey
 * deserializes the XML into RSAParameters through XmlSerializer. Both methods lock the same
 * object, and C# locks are reentrant, so the nested lock does not block the caller that already
 * holds it.
 */
using System.Security.Cryptography;
using System.IO;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.Authentication
{
	public class ClientAuthenticationKeyProvider : IAuthenticationKeyProvder
	{
		private object mLock = new object();
		private const string mRSAKeyXML =
@"<?xml version=""1.0"" encoding=""utf-16""?>
<RSAParameters xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <Exponent>AQAB</Exponent>
  <Modulus>qmKYjHMQuD2DloU6r2zWK7++b7EpIXOzMiiW73piO3ACNAH1x9Hk9oLmUpVjOM4pVVZHpnMKPlw5+TBE/JCzFDeq3qVm4xaNprf0/XbpbXs6hHxUMo6gqYswqBdw7qAxrqHVWTk8e605f3WOVx50mlibOzDd7GS0S3CD4/Z+YLM=</Modulus>
</RSAParameters>";
		private RSAParameters mRSAClientKey;

		public RSAParameters GetRSAKey()
		{
			lock(mLock)
			{
				if(mRSAClientKey.D == null)
				{
					InitializeRSAKey();
				}
				return mRSAClientKey;
			}
		}

		private void InitializeRSAKey()
		{
			lock(mLock)
			{
				if(mRSAClientKey.D == null)
				{
					mRSAClientKey = this.DeserializeFromXMLString<RSAParameters>(mRSAKeyXML);
				}
			}
		}

		/// <summary>
		/// Works for any type XmlSerializer can read, and the StringReader is disposed whether
		/// Deserialize returns or throws.
		/// </summary>
		private T DeserializeFromXMLString<T>(string pXml)
		{
			XmlSerializer _ds = new XmlSerializer(typeof(T));
			using(StringReader _reader = new StringReader(pXml))
			{
				// Use the Deserialize method to restore the object's state.
				return (T)_ds.Deserialize(_reader);
			}
		}
	}
}
