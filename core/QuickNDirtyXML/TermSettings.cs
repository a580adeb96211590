namespace QuickNDirtyXML
{
    /// <summary>
    /// The term program's name for the same settings file reader.
    /// </summary>
    public class TermSettings : Settings
    {
    }
}
