/*
 * Reads a third-party file line by line as text, passing each line through SplitLine and then
 * ImportValues, and gives subclasses some string helpers. Line errors are counted and shown with
 * the line number and the file name. The user can then continue, stop reading this file, or
 * silence further line errors for the rest of the run.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
  internal abstract class FileImportThirdPartyText : FileImportThirdParty
  {
    public FileImportThirdPartyText(bool skipFirstLine)
	  {
      m_SkipFirstLine = skipFirstLine;
    }

    protected override void OnImportBegin()
    {
      base.OnImportBegin();
      m_IgnoreLineErrors                      = false;
    }


    protected abstract string[] SplitLine(string str);
    

    protected override void ImportFromStream(FileStream stream)
    {
      // Uses Encoding.Default unless a byte-order mark names another encoding.
      StreamReader sr = new StreamReader(stream, Encoding.Default, true);
      // One-based, and it counts the skipped header, so it matches the physical line in the file.
      int line = 1;

      if (m_SkipFirstLine)
      {
        if (!sr.EndOfStream)
        {
          sr.ReadLine();
          line++;
        }
      }

      Exception lastException = null;
      while(!sr.EndOfStream)
      {
        try
        {
          // A false result from ImportValues ends this file without showing a dialog.
          if (!ImportFromLine(sr.ReadLine()))
            return;
          lastException = null;
        }
        catch (Exception exc)
        {
          m_Statistics.Errors++;
          lastException = exc;
        }

        if (!m_IgnoreLineErrors && (lastException != null))
        {
          MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
          msgParams.Caption = m_Owner.Text;
          msgParams.Text = string.Format(ResourceLoaderStr.GetString("ErrorAtImportThirdPartyFileLine"), line, m_FileName, lastException.Message);
          msgParams.Buttons = MessageBoxEx.Btns_YesNo;
          msgParams.ButtonIndex = 0;
          msgParams.CheckBox = ResourceLoaderStr.GetString("ApplyChoiceToOther");
          msgParams.Icon = MessageBoxIcon.Exclamation;
          MessageBoxEx.Show(m_Owner, msgParams);
          m_IgnoreLineErrors = msgParams.CheckBoxChecked;

          if (msgParams.ButtonIndex != 0)
            return;
        }

        line++;
      }
    }

    protected virtual bool ImportFromLine(string str)
    {
      return ImportValues(SplitLine(str));      
    }

    /// <summary>
    /// Cuts off the text up to the separator and leaves the rest in str. For "a;b;c" with ";", it
    /// returns "a" and str becomes "b;c". The last part sets str to null, so a further call returns
    /// null.
    /// </summary>
    protected string GetNextPart(ref string str, string separator)
    {
      if (str == null)
        return null;

      int index = str.IndexOf(separator);
      if (index >= 0)
      {
        string part = str.Substring(0, index);
        str = str.Substring(index + separator.Length);
        return part;
      }
      else
      {
        string part = str;
        str = null;
        return part;
      }
    }

    protected string RemoveStrQuotes(string str)
    {
      if (str == null)
        return null;

      if (str.Length >= 2)
      {
        // Strips one pair of enclosing double quotes, so "\"12\"" gives 12. A lone quote or
        // unbalanced quotes are left as they are.
        if ((str[0] == (char)34) && (str[str.Length - 1] == (char)34))
          return str.Substring(1, str.Length - 2);
      }
      return str;
    }

    protected string RemoveStrGarbage(string str)
    {
      if (str == null)
        return null;

      // Line breaks become spaces first, so the words on either side stay apart. The loop then
      // deletes other control characters such as tabs, and steps back one place so the character
      // that moves into position i is checked as well.
      str = str.Replace("\r\n", " ");
      str = str.Replace("\r", " ");
      str = str.Replace("\n", " ");      
      for (int i = 0; i < str.Length; i++)
      {
        if (str[i] < 32)
        {
          str = str.Remove(i, 1);
          i--;
        }
      }

      return str;
    }

    protected float StrToFloat(string str)
    {
      // Both point and comma are replaced with the culture's currency decimal separator, so 2.5
      // and 2,5 both parse. A number with digit grouping, such as 1,234.5, ends up with two
      // separators, and Convert.ToSingle rejects it.
      string decSep = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
      str = str.Replace(".", decSep);
      str = str.Replace(",", decSep);
      return Convert.ToSingle(str.Trim());
    }


    protected bool m_SkipFirstLine;

    protected bool m_IgnoreLineErrors = false;
  }
}
