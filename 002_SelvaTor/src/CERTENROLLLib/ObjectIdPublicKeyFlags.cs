/*
 * Public key restriction bits for COM: 0 means no restriction, bit 30 marks encryption keys, and
 * bit 31, written as int.MinValue, marks signing keys.
 */
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
    [System.Runtime.InteropServices.TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.ObjectIdPublicKeyFlags")]
    public enum ObjectIdPublicKeyFlags
    {

        // Fields
        XCN_CRYPT_OID_INFO_PUBKEY_ANY = 0,
        XCN_CRYPT_OID_INFO_PUBKEY_ENCRYPT_KEY_FLAG = 0x40000000,
        XCN_CRYPT_OID_INFO_PUBKEY_SIGN_KEY_FLAG = -2147483648
    }
}
