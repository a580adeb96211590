namespace SelvaTor.UICustomization
{
    /// <summary>
    /// What a section of the window's form is used for: the hire window's template save names the
    /// sections it checks (its required-field check treats every section alike), and a UI
    /// customization section carries one.
    /// </summary>
    public enum SectionUsage
    {
        Template,
        Editing
    }
}
