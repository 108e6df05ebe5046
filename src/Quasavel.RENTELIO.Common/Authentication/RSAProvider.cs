/*
 * Signs and verifies RSA hash signatures, always signing with the key from
 * ServerAuthenticationKeyProvider and verifying with the key from ClientAuthenticationKeyProvider.
 * The public methods check their arguments and then hand off to a private routine. That routine
 * builds a new RSACryptoServiceProvider, imports the key parameters, maps the algorithm name to an
 * OID with CryptoConfig, and disposes the provider when done. Keys are fetched on every call, so
 * no key state carries over between calls.
 */
using System;
using System.Security.Cryptography;

namespace Quasavel.RENTELIO.Common.Authentication
{
    public class RSAProvider : IRSAProvider
    {
        #region Fields
        /// <summary>
        /// Key source for verification; verifying needs only the public part of its parameters.
        /// </summary>
        private IAuthenticationKeyProvder mClientKeyProvider;
        /// <summary>
        /// Key source for signing; its parameters must include the private key for SignHash to
        /// succeed.
        /// </summary>
        private IAuthenticationKeyProvder mServerKeyProvider;
        private object mLock = new object();
        #endregion Fields
        
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public RSAProvider()
        {
            // Both key providers are created here rather than passed in, so every instance uses
            // the same two key sources.
            mClientKeyProvider = new ClientAuthenticationKeyProvider();
            mServerKeyProvider = new ServerAuthenticationKeyProvider();
        }
        #endregion Constructors

        #region IRSAProvider

        /// <summary>
        /// Sign the RSA hash
        /// </summary>
        /// <param name="pHash">Has to sign</param>
        /// <param name="pAlgorithm">Algorithm</param>
        /// <returns>Signed byte[] </returns>
        public byte[] SignHash(byte[] pHash, string pAlgorithm)
        {
            // Empty arrays are rejected the same way as null ones, and both raise
            // ArgumentNullException with the parameter name.
            if (pHash == null || pHash.Length == 0)
            {
                throw new ArgumentNullException("pHash");
            }

            if (string.IsNullOrEmpty(pAlgorithm))
            {
                throw new ArgumentNullException("pAlgorithm");
            }
            // The hash must already be a digest from the named algorithm, for example 20 bytes for
            // "SHA1" or 32 bytes for "SHA256".
            return SignHashWithServerKeyProvider(pHash, pAlgorithm);
        }

        /// <summary>
        /// Verify the RSA hash.
        /// </summary>
        /// <param name="pSignature">Signature to verify</param>
        /// <param name="pHashToVerify">Hash to verify</param>
        /// <param name="pAlgorithm">Algorithm</param>
        /// <returns></returns>
        public bool VerifyHash(byte[] pSignature, byte[] pHashToVerify, string pAlgorithm)
        {
            if (pSignature == null || pSignature.Length == 0)
            {
                throw new ArgumentNullException("pSignature");
            }

            if (pHashToVerify == null || pHashToVerify.Length == 0)
            {
                throw new ArgumentNullException("pHashToVerify");
            }

            if (string.IsNullOrEmpty(pAlgorithm))
            {
                throw new ArgumentNullException("pAlgorithm");
            }

            // A signature that does not match the hash under the client key gives false rather
            // than an exception.
            return VerifyHashWithClientKeyProvider(pSignature, pHashToVerify, pAlgorithm);
        }
        #endregion IRSAProvider

        #region Private Methods

        /// <summary>
        /// Private routine to sign an RSA Hash
        /// </summary>
        /// <param name="pHash">Has to sign</param>
        /// <param name="pAlgorithm">Algorithm</param>
        /// <returns>Signed byte[] </returns>
        private byte[] SignHashWithServerKeyProvider(byte[] pHash, string pAlgorithm)
        {
            byte[] signedHash = null;
            // A fresh provider on each call, disposed by the using block, keeps no key material in
            // this object between calls.
            using (RSACryptoServiceProvider aRSACryptoService = new RSACryptoServiceProvider())
            {
                aRSACryptoService.ImportParameters(mServerKeyProvider.GetRSAKey());
                // MapNameToOID turns a name such as "SHA256" into its dotted OID, which SignHash
                // uses to identify the digest inside the signature.
                signedHash = aRSACryptoService.SignHash(pHash, CryptoConfig.MapNameToOID(pAlgorithm));                
            }
            return signedHash;
        }

       
        /// <summary>
        /// Verify the RSA hash.
        /// </summary>
        /// <param name="pSignature">Signature to verify</param>
        /// <param name="pHashToVerify">Hash to verify</param>
        /// <param name="pAlgorithm">Algorithm</param>
        /// <returns></returns>
        private bool VerifyHashWithClientKeyProvider(byte[] pSignature, byte[] pHashToVerify, string pAlgorithm)
        {
            Boolean aReturn = false;
            using (RSACryptoServiceProvider aRSACryptoService = new RSACryptoServiceProvider())
            {
                aRSACryptoService.ImportParameters(mClientKeyProvider.GetRSAKey());
                // The argument order differs from the public method: the hash comes first and the
                // signature last.
                aReturn = aRSACryptoService.VerifyHash(pHashToVerify, CryptoConfig.MapNameToOID(pAlgorithm), pSignature);
            }
            return aReturn;
        }
        #endregion Private Methods
    }
}
