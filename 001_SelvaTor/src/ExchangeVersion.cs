namespace SelvaTor
{
    /// <summary>
    /// Exchange main  vcersion
    /// </summary>
    [System.Serializable()]
    public enum ExchangeVersion
    {
        /// <summary>
        /// There are no explicit values: Exchange_2007 is 0 and Exchange_2010 is 1. Inserting a
        /// member shifts the serialized numbers.
        /// </summary>
        Exchange_2007,
        Exchange_2010
    }
}
