/*
 * Plain holder for a cloud URL, a port kept as a string, and UID.
 */
namespace SelvaTor
{
    public class CloudData
    {
        public string CloudURL { get; set; }
        public string CloudPort { get; set; }
        public string UID { get; set; }
    }
}
