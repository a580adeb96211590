namespace WebEx
{
    /// <summary>
    /// A WebEx meeting (session) type of the site: its id and its name.
    /// </summary>
    public class SessionType
    {
        public int Index { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
