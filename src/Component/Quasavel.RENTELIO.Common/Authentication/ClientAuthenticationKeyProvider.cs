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
  <Modulus>wehyYfCL0mjzJTsIs5hZz68vD+btMtoxE19NFIeAc1W5lw4gy94dxPkTXMEI+w9Az/Hjs2pjUWj0klhxAS8zI4XJ0+SSwPG+4oDy72WXzPceITogwsSFeTIZF+uJxqLtFpze2kzQufDyDVfrzgQjnzb7ZvzKrHN1LdTfbNB4YOE=</Modulus>
</RSAParameters>";
		private RSAParameters mRSAClientKey;

		public RSAParameters GetRSAKey()
		{
			if(mRSAClientKey.D == null)
			{
				InitializeRSAKey();
			}
			return mRSAClientKey;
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
