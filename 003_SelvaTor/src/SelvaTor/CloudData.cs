/*
 * Plain holder for a cloud URL, its port kept as text, and a UID.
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
