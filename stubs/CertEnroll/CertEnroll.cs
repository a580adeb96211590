// Stand-in for the CertEnroll COM classes of Windows (CERTENROLLLib: CX500DistinguishedName, CX509PrivateKey,
// CObjectId(s), CX509Extension, CX509ExtensionEnhancedKeyUsage, CX509ExtensionAlternativeNames,
// CAlternativeName(s), CX509CertificateRequestCertificate, CX509Enrollment) and the two enumerations they
// take that the repo's interop declarations lack, with only the members HttpCertificate uses. These files
// are compiled into the core library, beside the interop interface and enumerations it already holds.
// The work is done with .NET's own classes: an RSA key (CSP, machine key set when MachineContext), a
// self-signed certificate from CertificateRequest with the given extensions and hash, installation of the
// certificate with its key into the My store of the machine or the user, and a PFX export.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CERTENROLLLib
{
    public enum EncodingType
    {
        XCN_CRYPT_STRING_BASE64 = 1
    }

    public enum X509PrivateKeyExportFlags
    {
        XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG = 2
    }

    public class CX500DistinguishedName : IX500DistinguishedName
    {
        internal X500DistinguishedName Name { get; private set; }

        public void Encode(string strName, X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE)
        {
            Name = new X500DistinguishedName(strName);
        }
    }

    public class CX509PrivateKey
    {
        public string ProviderName { get; set; }
        public bool MachineContext { get; set; }
        public int Length { get; set; }
        public X509KeySpec KeySpec { get; set; }
        public X509PrivateKeyExportFlags ExportPolicy { get; set; }

        internal RSA Key { get; private set; }

        /// <summary>
        /// ProviderName is ignored, and the key is not kept in the provider. CertEnroll stores the
        /// key when Create is called; here it is stored only by InstallResponse, through the PFX
        /// import with PersistKeySet.
        /// </summary>
        public void Create()
        {
            // The AES provider type, so that the key can sign with SHA-2 hashes.
            CspParameters parameters = new CspParameters(24);
            parameters.KeyNumber = KeySpec == X509KeySpec.XCN_AT_SIGNATURE ? (int)KeyNumber.Signature : (int)KeyNumber.Exchange;
            if (MachineContext)
                parameters.Flags |= CspProviderFlags.UseMachineKeyStore;
            if (ExportPolicy != X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG)
                parameters.Flags |= CspProviderFlags.UseNonExportableKey;
            RSACryptoServiceProvider key = new RSACryptoServiceProvider(Length, parameters);
            key.PersistKeyInCsp = false;
            Key = key;
        }
    }

    public class CObjectId
    {
        internal string Value { get; private set; }
        internal string AlgorithmName { get; private set; }

        public void InitializeFromAlgorithmName(ObjectIdGroupId GroupId, ObjectIdPublicKeyFlags KeyFlags, AlgorithmFlags AlgFlags, string strAlgorithmName)
        {
            AlgorithmName = strAlgorithmName.ToUpperInvariant();
            Value = CryptoConfig.MapNameToOID(AlgorithmName);
        }

        public void InitializeFromValue(string strValue)
        {
            Value = strValue;
        }
    }

    public class CObjectIds
    {
        internal readonly List<CObjectId> Items = new List<CObjectId>();

        public void Add(CObjectId pVal)
        {
            Items.Add(pVal);
        }
    }

    public class CX509Extension
    {
        internal X509Extension Extension { get; set; }
    }

    public class CX509ExtensionEnhancedKeyUsage : CX509Extension
    {
        public void InitializeEncode(CObjectIds pValue)
        {
            OidCollection usages = new OidCollection();
            foreach (CObjectId id in pValue.Items)
                usages.Add(new Oid(id.Value));
            Extension = new X509EnhancedKeyUsageExtension(usages, false);
        }
    }

    public class CAlternativeName
    {
        internal string Value { get; private set; }

        public void InitializeFromString(AlternativeNameType Type, string strValue)
        {
            // CertEnroll also takes other alternative name types; this stub throws for any but
            // DNS.
            if (Type != AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME)
                throw new NotSupportedException("Only DNS alternative names can be made: " + Type);
            Value = strValue;
        }
    }

    public class CAlternativeNames
    {
        internal readonly List<CAlternativeName> Items = new List<CAlternativeName>();

        public void Add(CAlternativeName pVal)
        {
            Items.Add(pVal);
        }
    }

    public class CX509ExtensionAlternativeNames : CX509Extension
    {
        public void InitializeEncode(CAlternativeNames pValue)
        {
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            foreach (CAlternativeName name in pValue.Items)
                names.AddDnsName(name.Value);
            Extension = names.Build();
        }
    }

    public class CX509Extensions
    {
        internal readonly List<CX509Extension> Items = new List<CX509Extension>();

        public void Add(CX509Extension pVal)
        {
            Items.Add(pVal);
        }
    }

    public class CX509CertificateRequestCertificate
    {
        private CX509PrivateKey privateKey;

        public CX509CertificateRequestCertificate()
        {
            X509Extensions = new CX509Extensions();
        }

        public CX500DistinguishedName Subject { get; set; }
        public CX500DistinguishedName Issuer { get; set; }
        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
        public CX509Extensions X509Extensions { get; private set; }
        public CObjectId HashAlgorithm { get; set; }

        internal bool MachineContext { get; private set; }
        internal X509Certificate2 Certificate { get; private set; }

        public void InitializeFromPrivateKey(X509CertificateEnrollmentContext Context, CX509PrivateKey pPrivateKey, string strTemplateName)
        {
            MachineContext = Context == X509CertificateEnrollmentContext.ContextMachine || Context == X509CertificateEnrollmentContext.ContextAdministratorForceMachine;
            privateKey = pPrivateKey;
        }

        /// <summary>Signs the certificate with its own key: the issuer must be the subject.</summary>
        public void Encode()
        {
            if (Issuer.Name.Name != Subject.Name.Name)
                throw new NotSupportedException("Only self-signed certificates can be made: the issuer must be the subject.");
            HashAlgorithmName hash = new HashAlgorithmName(HashAlgorithm == null ? "SHA1" : HashAlgorithm.AlgorithmName);
            CertificateRequest request = new CertificateRequest(Subject.Name, privateKey.Key, hash, RSASignaturePadding.Pkcs1);
            foreach (CX509Extension extension in X509Extensions.Items)
                request.CertificateExtensions.Add(extension.Extension);
            Certificate = request.CreateSelfSigned(NotBefore, NotAfter);
        }
    }

    public class CX509Enrollment
    {
        private CX509CertificateRequestCertificate request;
        private X509Certificate2 installed;

        public string CertificateFriendlyName { get; set; }

        public void InitializeFromRequest(CX509CertificateRequestCertificate pRequest)
        {
            request = pRequest;
        }

        /// <summary>The request of a self-signed certificate is the certificate itself.</summary>
        public string CreateRequest(EncodingType Encoding)
        {
            // Encoding is ignored, so the text is always Base64, whereas CertEnroll encodes as
            // asked.
            return Convert.ToBase64String(request.Certificate.RawData);
        }

        /// <summary>Installs the certificate of this enrollment, with its private key, in the My store.</summary>
        public void InstallResponse(InstallResponseRestrictionFlags Restrictions, string strResponse, EncodingType Encoding, string strPassword)
        {
            // Restrictions are ignored here, unlike CertEnroll.
            X509Certificate2 response = new X509Certificate2(Convert.FromBase64String(strResponse));
            if (response.Thumbprint != request.Certificate.Thumbprint)
                throw new InvalidOperationException("The response is not the certificate of this request.");
            X509KeyStorageFlags flags = X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable
                | (request.MachineContext ? X509KeyStorageFlags.MachineKeySet : X509KeyStorageFlags.UserKeySet);
            installed = new X509Certificate2(request.Certificate.Export(X509ContentType.Pfx, ""), "", flags);
            installed.FriendlyName = CertificateFriendlyName ?? "";
            X509Store store = new X509Store(StoreName.My, request.MachineContext ? StoreLocation.LocalMachine : StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(installed);
            store.Close();
        }

        public string CreatePFX(string strPassword, PFXExportOptions ExportOptions, EncodingType Encoding)
        {
            // ExportOptions and Encoding are ignored, so the PFX always comes back as Base64.
            return Convert.ToBase64String(installed.Export(X509ContentType.Pfx, strPassword));
        }
    }
}
