namespace SelvaTor
{
    /// <summary>
    /// The Azure clouds an Office 365 tenant can live in, by the names the template stores.
    /// </summary>
    public enum Office365AzureEnvironment
    {
        AzureCloud,
        AzureChinaCloud,
        AzureGermanyCloud,
        USGovernment
    }
}
