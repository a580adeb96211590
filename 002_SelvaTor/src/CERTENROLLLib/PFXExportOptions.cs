/*
 * Three export choices with explicit values 0 to 2; PFXExportEEOnly is 0, so it is the value of
 * any unset field.
 */
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
    [System.Runtime.InteropServices.TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.PFXExportOptions")]
    public enum PFXExportOptions
    {

        // Fields
        PFXExportChainNoRoot = 1,
        PFXExportChainWithRoot = 2,
        PFXExportEEOnly = 0
    }
}
