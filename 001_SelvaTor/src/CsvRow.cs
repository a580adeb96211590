/*
 * List of a row's field strings, plus a settable LineText string.
 */
using System.Collections.Generic;

namespace SelvaTor
{
    public class CsvRow : List<string>
    {
        public string LineText { get; set; }
    }
}
