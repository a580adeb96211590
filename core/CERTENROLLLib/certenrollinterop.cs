/*
 * Declares certificate enrollment COM types: an X.500 distinguished name interface with one Encode
 * method, and enums for algorithm, alternative name, response install, object ID group, public
 * key, PFX export, name string, enrollment context and key spec values. TypeIdentifier on each
 * declaration lets the runtime treat it as the same type as the one with matching GUID and name in
 * the COM type library, so objects from COM can be used through these declarations. Enum members
 * without an explicit value count up from 0, and from the previous member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
    /// <summary>
    /// ComImport with this GUID binds the interface to the COM interface of that IID, so calls go
    /// to the COM object.
    /// </summary>
    [ComImport]
    [Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
    [TypeIdentifier]
    public interface IX500DistinguishedName
    {
        /// <summary>
        /// Encode initializes the name object from strName, passed as a BSTR; NameFlags picks the
        /// string format and defaults to XCN_CERT_NAME_STR_NONE (0).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)]
        void Encode([In, MarshalAs(UnmanagedType.BStr)] string strName, [In] X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE);
    }

    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlgorithmFlags")]
    public enum AlgorithmFlags
    {
        AlgorithmFlagsNone,
        AlgorithmFlagsWrap
    }

    /// <summary>
    /// Implicit numbering runs from 0 for UNKNOWN to 11 for USER_PRINCIPLE_NAME, and COM passes
    /// these as numbers, so the order must not change.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlternativeNameType")]
    public enum AlternativeNameType
    {
        XCN_CERT_ALT_NAME_UNKNOWN,
        XCN_CERT_ALT_NAME_OTHER_NAME,
        XCN_CERT_ALT_NAME_RFC822_NAME,
        XCN_CERT_ALT_NAME_DNS_NAME,
        XCN_CERT_ALT_NAME_X400_ADDRESS,
        XCN_CERT_ALT_NAME_DIRECTORY_NAME,
        XCN_CERT_ALT_NAME_EDI_PARTY_NAME,
        XCN_CERT_ALT_NAME_URL,
        XCN_CERT_ALT_NAME_IP_ADDRESS,
        XCN_CERT_ALT_NAME_REGISTERED_ID,
        XCN_CERT_ALT_NAME_GUID,
        XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME
    }

    /// <summary>
    /// Apart from AllowNone (0), the values 1, 2 and 4 are distinct bits.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.InstallResponseRestrictionFlags")]
    public enum InstallResponseRestrictionFlags
    {
        AllowNone,
        AllowNoOutstandingRequest,
        AllowUntrustedCertificate,
        AllowUntrustedRoot = 4
    }

    /// <summary>
    /// Members after KDF are aliases and masks, not new groups: LAST_OID_GROUP_ID equals KDF at 10,
    /// and FIRST_ALG and LAST_ALG equal HASH (1) and SIGN (4), so the algorithm groups are 1 to 4.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.ObjectIdGroupId")]
    public enum ObjectIdGroupId
    {
        XCN_CRYPT_ANY_GROUP_ID,
        XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
        XCN_CRYPT_ENCRYPT_ALG_OID_GROUP_ID,
        XCN_CRYPT_PUBKEY_ALG_OID_GROUP_ID,
        XCN_CRYPT_SIGN_ALG_OID_GROUP_ID,
        XCN_CRYPT_RDN_ATTR_OID_GROUP_ID,
        XCN_CRYPT_EXT_OR_ATTR_OID_GROUP_ID,
        XCN_CRYPT_ENHKEY_USAGE_OID_GROUP_ID,
        XCN_CRYPT_POLICY_OID_GROUP_ID,
        XCN_CRYPT_TEMPLATE_OID_GROUP_ID,
        XCN_CRYPT_KDF_OID_GROUP_ID,
        XCN_CRYPT_LAST_OID_GROUP_ID = 10,
        XCN_CRYPT_FIRST_ALG_OID_GROUP_ID = 1,
        XCN_CRYPT_LAST_ALG_OID_GROUP_ID = 4,
        /// <summary>
        /// Keeps the low 16 bits, where the group number sits; the flags use higher bits.
        /// </summary>
        XCN_CRYPT_GROUP_ID_MASK = 65535,
        XCN_CRYPT_OID_PREFER_CNG_ALGID_FLAG = 0x40000000,
        /// <summary>
        /// -2147483648 is 0x80000000 written as a signed value, because the enum's underlying type
        /// is int.
        /// </summary>
        XCN_CRYPT_OID_DISABLE_SEARCH_DS_FLAG = -2147483648,
        /// <summary>
        /// Bits 16 to 27 hold a bit length: (v &amp; 0xfff0000) &gt;&gt; 16 recovers it, so (2048
        /// &lt;&lt; 16) | 3 yields length 2048, and the low 16-bit mask yields group 3.
        /// </summary>
        XCN_CRYPT_OID_INFO_OID_GROUP_BIT_LEN_MASK = 0xfff0000,
        XCN_CRYPT_OID_INFO_OID_GROUP_BIT_LEN_SHIFT = 16,
        /// <summary>
        /// Same mask, 0xfff0000, as the bit length mask above.
        /// </summary>
        XCN_CRYPT_KEY_LENGTH_MASK = 0xfff0000
    }

    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.ObjectIdPublicKeyFlags")]
    public enum ObjectIdPublicKeyFlags
    {
        XCN_CRYPT_OID_INFO_PUBKEY_ANY,
        /// <summary>
        /// The sign and encrypt flags are the top two bits, 0x80000000 and 0x40000000; PUBKEY_ANY
        /// is 0.
        /// </summary>
        XCN_CRYPT_OID_INFO_PUBKEY_SIGN_KEY_FLAG = -2147483648,
        XCN_CRYPT_OID_INFO_PUBKEY_ENCRYPT_KEY_FLAG = 0x40000000
    }

    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.PFXExportOptions")]
    public enum PFXExportOptions
    {
        PFXExportEEOnly,
        PFXExportChainNoRoot,
        PFXExportChainWithRoot
    }

    /// <summary>
    /// Values 0 to 4 choose the string format; the remaining members are flag bits ORed onto that
    /// format.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X500NameFlags")]
    public enum X500NameFlags
    {
        XCN_CERT_NAME_STR_NONE,
        XCN_CERT_SIMPLE_NAME_STR,
        XCN_CERT_OID_NAME_STR,
        XCN_CERT_X500_NAME_STR,
        XCN_CERT_XML_NAME_STR,
        XCN_CERT_NAME_STR_SEMICOLON_FLAG = 0x40000000,
        XCN_CERT_NAME_STR_NO_PLUS_FLAG = 0x20000000,
        XCN_CERT_NAME_STR_NO_QUOTING_FLAG = 0x10000000,
        XCN_CERT_NAME_STR_CRLF_FLAG = 0x8000000,
        XCN_CERT_NAME_STR_COMMA_FLAG = 0x4000000,
        XCN_CERT_NAME_STR_REVERSE_FLAG = 0x2000000,
        XCN_CERT_NAME_STR_FORWARD_FLAG = 0x1000000,
        /// <summary>
        /// 0x4c000000 is SEMICOLON (0x40000000) | CRLF (0x8000000) | COMMA (0x4000000), the three
        /// separator flags as one mask.
        /// </summary>
        XCN_CERT_NAME_STR_AMBIGUOUS_SEPARATOR_FLAGS = 0x4c000000,
        XCN_CERT_NAME_STR_DISABLE_IE4_UTF8_FLAG = 0x10000,
        XCN_CERT_NAME_STR_ENABLE_T61_UNICODE_FLAG = 0x20000,
        XCN_CERT_NAME_STR_ENABLE_UTF8_UNICODE_FLAG = 0x40000,
        XCN_CERT_NAME_STR_FORCE_UTF8_DIR_STR_FLAG = 0x80000,
        XCN_CERT_NAME_STR_DISABLE_UTF8_DIR_STR_FLAG = 0x100000,
        XCN_CERT_NAME_STR_ENABLE_PUNYCODE_FLAG = 0x200000,
        XCN_CERT_NAME_STR_DS_ESCAPED = 0x800000
    }

    /// <summary>
    /// Implicit numbering: ContextNone 0, ContextUser 1, ContextMachine 2,
    /// ContextAdministratorForceMachine 3.
    /// </summary>
    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509CertificateEnrollmentContext")]
    public enum X509CertificateEnrollmentContext
    {
        ContextNone,
        ContextUser,
        ContextMachine,
        ContextAdministratorForceMachine
    }

    [TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509KeySpec")]
    public enum X509KeySpec
    {
        XCN_AT_NONE,
        XCN_AT_KEYEXCHANGE,
        XCN_AT_SIGNATURE
    }
}
