/*
 * Records a provisioning source file's path and format, and reads its column names from the first
 * line: split on tabs for TSV, or by Util.getColumnValues otherwise.
 */
using System;
using System.IO;

namespace SelvaTor
{
    public class ProvioningSourceFile
    {
        public string SourceFilePath { get; set; }
        public string[] ColumnNames { get; set; }
        public bool IsTsv { get; set; }

        public ProvioningSourceFile(string path, bool tsv)
        {
            SourceFilePath = path;
            IsTsv = tsv;

            using (StreamReader sr = new StreamReader(path))
            {
                String line = sr.ReadLine();
                ColumnNames = IsTsv ? line.Split('\t') : Util.getColumnValues(line);
                sr.Close();
            }
        }
    }
}
