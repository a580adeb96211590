/*
 * Enrollment scope codes passed across COM; ContextNone is 0 and so the default, and the explicit
 * numbers fix each value regardless of declaration order.
 */
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
    [System.Runtime.InteropServices.TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509CertificateEnrollmentContext")]
    public enum X509CertificateEnrollmentContext
    {

        // Fields
        ContextAdministratorForceMachine = 3,
        ContextMachine = 2,
        ContextNone = 0,
        ContextUser = 1
    }
}
