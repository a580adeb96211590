namespace SelvaTor
{
    /// <summary>
    /// Deal with processing status, such as error, warning and information
    /// </summary>
    public delegate void AccountProcessorStatusChangeHandler(object sender, AccountProcessorStatus e);
}
