namespace SelvaTor.UICustomization
{
    /// <summary>
    /// What a section of the window's form is used for; validation checks the required fields
    /// of the sections that the current action uses.
    /// </summary>
    public enum SectionUsage
    {
        Template,
        Editing,
        ADHire,
        ExchangeHire
    }
}
