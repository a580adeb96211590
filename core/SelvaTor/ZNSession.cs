/*
 * Holds one login's user, login time, session id and client agent id as settable properties.
 */
using System;

namespace SelvaTor
{
    public class ZNSession
    {
        public BralafenUser	LoginUser { get;  set; }
        public DateTime LoginTime { get; set; }
        public string  SessionId { get; set; }

        public string   ClientAgentId { get; set; }

    }//class ZNSession
}
