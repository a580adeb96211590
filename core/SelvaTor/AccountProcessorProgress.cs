/*
 * Carries one progress report: a value, a total and a status. The two-argument constructor
 * defaults the status to IN_PROGRESS. Value and total are stored as given, with no range check.
 */
using System;

namespace SelvaTor
{
    public class AccountProcessorProgress:EventArgs
    {
        public AccountProcessorProgressEnum ProgressStatus;
        //IN_PROGRESS, COMPLETED, FAILED
        public AccountProcessorProgress(int val, int tot, AccountProcessorProgressEnum status)
        {
            this.ProgressValue = val;
            this.PropressTotal = tot;
            this.ProgressStatus = status;
        }
        public AccountProcessorProgress(int val, int tot) : this(val, tot, AccountProcessorProgressEnum.IN_PROGRESS) { }
        public int ProgressValue { get; set; }
        public int PropressTotal { get; set; }
    }
}
