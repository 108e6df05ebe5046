using System.Security.Cryptography;

namespace Quasavel.RENTELIO.Common.Authentication
{
}
