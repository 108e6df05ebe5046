using System;

namespace Quasavel.RENTELIO.Common.Authentication
{
    /// <summary>
    /// Interface for the RSA Provider.
    /// </summary>
    public interface IRSAProvider
    {
        /// <summary>
        /// pAlgorithm names the hash, e.g. "SHA1"; pHash must be its digest.
        /// </summary>
        byte[] SignHash(byte[] pHash, String pAlgorithm);
        Boolean VerifyHash(byte[] pSignature, byte[] pHashToVerify, String pAlgorithm);
    }
}
