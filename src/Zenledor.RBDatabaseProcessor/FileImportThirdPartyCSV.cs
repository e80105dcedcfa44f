/*
 * Adds CSV handling to the text importer. Files match *.csv, and each line is split on semicolons,
 * with one pair of surrounding double quotes stripped from every field.
 */
using System;

namespace Zenledor.RBDatabaseProcessor
{
  internal abstract class FileImportThirdPartyCSV : FileImportThirdPartyText
  {
    public FileImportThirdPartyCSV(bool skipFirstLine)
      : base(skipFirstLine)
    {
    }
    

    public override string GetFileMask()
    {
      return "*.csv";
    }

    protected override string[] SplitLine(string str)
    {
      string[] values = str.Split(';');
      for (int i = 0; i < values.Length; i++)
        values[i] = RemoveStrQuotes(values[i]);
      return values;     
    }
  }
}
