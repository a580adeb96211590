/*
 * Carries a service call's numeric code, message text and result string.
 */
namespace SelvaTor
{
    public class ServiceResult
    {
        public int code { get; set; }
        public string message { get; set; }
        public string result { get; set; }
    }
}
