/*
 * Data holder for a numeric code, a message text and a string result.
 */
using System;

namespace SelvaTor
{
    public class ServiceResult
    {
        public int code { get; set; }
        public String message { get; set; }
        public String result { get; set; }
    }
}
