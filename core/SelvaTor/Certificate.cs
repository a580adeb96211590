using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SelvaTor
{
    /// <summary>
    /// Makes the self-signed key pair PkiHelper keeps for the cloud data exchange: an RSA 2048
    /// certificate for the given distinguished name and validity, exported as a PFX protected by
    /// the given password.
    /// </summary>
    public static class Certificate
    {
        public static byte[] CreateSelfSignCertificatePfx(string subject, DateTime notBefore, DateTime notAfter, string password)
        {
            using (RSA rsa = new RSACryptoServiceProvider(2048))
            {
                CertificateRequest request = new CertificateRequest(subject, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using (X509Certificate2 certificate = request.CreateSelfSigned(notBefore, notAfter))
                {
                    return certificate.Export(X509ContentType.Pfx, password);
                }
            }
        }
    }
}
