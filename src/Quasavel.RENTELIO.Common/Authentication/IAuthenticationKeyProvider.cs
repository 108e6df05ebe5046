/*
 * Contract for a source that supplies RSA key parameters on request.
 */
using System.Security.Cryptography;

namespace Quasavel.RENTELIO.Common.Authentication
{
    public interface IAuthenticationKeyProvder
    {
        RSAParameters GetRSAKey();

    }
}
