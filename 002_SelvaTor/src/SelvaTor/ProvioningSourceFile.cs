/*
 * Records a source file path and a TSV flag, and reads the file's first line as the column names.
 */
using System;
using System.IO;

namespace SelvaTor
{
    public class ProvioningSourceFile
    {
        public String SourceFilePath { get; set; }
        public Boolean IsTsv { get; set; }

        public ProvioningSourceFile(String path, Boolean tsv)
        {
            SourceFilePath = path;
            IsTsv = tsv;
            // Throws if the file cannot be opened. Only the first line is read, and
            // Util.getColumnValues splits it without receiving the IsTsv flag.
            StreamReader fileReader = new StreamReader(path);
            String firstLine = fileReader.ReadLine();
            ColumnNames = Util.getColumnValues(firstLine);
            fileReader.Close();
        }

        public String[] ColumnNames { get; set; }
    }
}
