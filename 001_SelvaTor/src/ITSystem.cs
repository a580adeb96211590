/*
 * Target systems an operation can apply to, from on-premises AD, Exchange, Lync, files and scripts
 * to cloud services; ALL is 0.
 */
namespace SelvaTor
{
    public enum ITSystem
    {
        ALL = 0,
        OnPremisesAD = 1,
        OnPremisesExchange = 2,
        OnPremisesExchangeUM = 3,
        OnPremisesLync2010 = 4,
        OnPremiseFileOperations = 5,
        OnPremisesCustomScript = 6,
        CloudSalesForce = 7,
        CloudOffice365 = 8,
        CloudWebEx = 9
    }
}
