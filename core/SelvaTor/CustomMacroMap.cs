namespace SelvaTor
{
    /// <summary>
    /// One custom macro mapping: computed names have MapFrom replaced by MapTo. Two mappings are
    /// equal when they map the same MapFrom text, so a text can be mapped only once.
    /// </summary>
    public class CustomMacroMap
    {
        public CustomMacroMap(string mapFrom, string mapTo)
        {
            MapFrom = mapFrom;
            MapTo = mapTo;
        }

        public string MapFrom { get; set; }
        public string MapTo { get; set; }

        public override bool Equals(object obj)
        {
            CustomMacroMap other = obj as CustomMacroMap;
            return other != null && other.MapFrom == MapFrom;
        }

        public override int GetHashCode()
        {
            return MapFrom == null ? 0 : MapFrom.GetHashCode();
        }
    }
}
