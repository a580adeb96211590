/*
 * Key usage codes for COM: 0 none, 1 key exchange, 2 signature; XCN_AT_NONE is the default value.
 */
using System.Runtime.InteropServices;
namespace CERTENROLLLib
{
    [System.Runtime.InteropServices.TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509KeySpec")]
    public enum X509KeySpec
    {
        // Fields
        XCN_AT_KEYEXCHANGE = 1,
        XCN_AT_NONE = 0,
        XCN_AT_SIGNATURE = 2
    }
}
