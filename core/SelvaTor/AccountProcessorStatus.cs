/*
 * Event data pairing a ProceccorStatusEnum with an arbitrary object value, both stored as given.
 */
using System;

namespace SelvaTor
{
    public class AccountProcessorStatus:EventArgs
    {
        public AccountProcessorStatus(ProceccorStatusEnum status, object value)
        {
            this.ProcessorStatus = status;
            this.statusValue = value;
        }
        public ProceccorStatusEnum ProcessorStatus { get; set; }
        public object statusValue { get; set; }
    }
}
