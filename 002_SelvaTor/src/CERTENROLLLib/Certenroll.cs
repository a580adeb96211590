using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming

namespace CERTENROLLLib
{
    /// <summary>
    /// This is a COM interop declaration; the GUID and DispId must match the registered CertEnroll
    /// interface, or the calls will fail.
    /// </summary>
    [Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
    [ComImport]
    [TypeIdentifier]
    public interface IX500DistinguishedName
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        
        void Encode([In][MarshalAs(UnmanagedType.BStr)] string strName, [In] X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE);
    }

    /// <summary>
    /// The values follow the native enumeration. Gaps such as 4 and 6 are missing from the native
    /// list as well, so the members must not be renumbered.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlternativeNameType")]
    public enum AlternativeNameType
    {
        /// Unknown
        XCN_CERT_ALT_NAME_UNKNOWN = 0,

        /// Other
        XCN_CERT_ALT_NAME_OTHER_NAME = 1,

        /// RFC822 name
        XCN_CERT_ALT_NAME_RFC822_NAME = 2,

        /// Domain Name Server (DNS)
        XCN_CERT_ALT_NAME_DNS_NAME = 3,

        /// Directory Name (X509)
        XCN_CERT_ALT_NAME_DIRECTORY_NAME = 5,

        /// Uniform Resource Locator (URL)
        XCN_CERT_ALT_NAME_URL = 7,

        /// IP Address
        XCN_CERT_ALT_NAME_IP_ADDRESS = 8,

        /// Registered ID
        XCN_CERT_ALT_NAME_REGISTERED_ID = 9,

        /// Global Unique ID
        XCN_CERT_ALT_NAME_GUID = 10,

        /// UPN ( Microsoft user principal name (UPN) 
        /// )
        XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME = 11
    }

    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlgorithmFlags")]
    public enum AlgorithmFlags
    {
        /// Algorithm flags none.
        AlgorithmFlagsNone = 0,

        /// Algorithm flags wrap.
        AlgorithmFlagsWrap = 1
    }

    /// <summary>
    /// These are bit flags, so values can be OR-combined; AllowNone is 0 by default.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.InstallResponseRestrictionFlags")]
    public enum InstallResponseRestrictionFlags
    {
        /// <summary>
        /// None.
        /// </summary>
        AllowNone,
        /// <summary>
        /// Allow no outstanding request.
        /// </summary>
        AllowNoOutstandingRequest = 1,
        /// <summary>
        /// Allow not-trusted certificate.
        /// </summary>
        AllowUntrustedCertificate = 2,
        /// <summary>
        /// Allow not-trusted root.
        /// </summary>
        AllowUntrustedRoot = 4,
    }
}
