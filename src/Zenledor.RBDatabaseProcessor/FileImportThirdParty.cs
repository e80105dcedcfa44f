/*
 * Base class for importing third-party bearing files; it keeps the file loop, the error handling
 * and the user prompts in one place. A caller sets the owner form, then calls ImportFromDirectory,
 * ImportFromFiles or ImportFromFile. Each run calls OnImportBegin to reset the statistics and any
 * remembered prompt choices, then opens each file and passes it to the subclass's
 * ImportFromStream, which parses values and calls ImportValues. Exceptions from a file are caught
 * and shown in a message box. The Yes/No prompts let the user continue or stop, and a checkbox
 * makes the choice hold for the rest of the run. The subclass collects the imported data and
 * returns it through GetImportData.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Zenledor.RBDatabaseProcessor
{
  internal abstract class FileImportThirdParty
  {
    /// <summary>
    /// Stays null until the first import starts, because only OnImportBegin creates the statistics
    /// object.
    /// </summary>
    public StatisticsData Statistics
    {
      get
      {
        return m_Statistics;
      }
    }


    /// <summary>
    /// Must be called before any import, because every error dialog reads m_Owner.Text and would
    /// throw on a null owner.
    /// </summary>
    public void SetOwnerForm(Form owner)
	  {
      m_Owner = owner;
    }

    public virtual string GetFileMask()
    {
      return "*";
    }
    
    public void ImportFromDirectory(string dirName)
    {
      ImportFromFiles(GetFiles(dirName));
    }

    /// <summary>
    /// A single file goes to ImportFromFile, which shows a plain OK dialog on error. Any other
    /// count, including an empty array, starts one run, so the statistics and remembered choices
    /// cover all files.
    /// </summary>
    public void ImportFromFiles(string[] fileNames)
    {
      if (fileNames == null)
        return;

      if (fileNames.Length == 1)
      {
        ImportFromFile(fileNames[0]);
      }
      else
      {
        OnImportBegin();

        bool ignoreFileImportErrors = false;
        for (int i = 0; i < fileNames.Length; i++)
        {
          Exception exc = ImportFromFileStream(fileNames[i]);
          // Once the checkbox has been ticked, later file errors are passed over silently and the
          // loop keeps going. Until then, Yes continues with the next file and No ends the whole
          // import.
          if ((exc != null) && !ignoreFileImportErrors)
          {
            MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
            msgParams.Caption = m_Owner.Text;
            msgParams.Text = string.Format(ResourceLoaderStr.GetString("ErrorAtImportThirdPartyFiles"), fileNames[i], exc.Message);
            msgParams.Buttons = MessageBoxEx.Btns_YesNo;
            msgParams.ButtonIndex = 0;
            msgParams.CheckBox = ResourceLoaderStr.GetString("ApplyChoiceToOther");
            msgParams.Icon = MessageBoxIcon.Exclamation;
            MessageBoxEx.Show(m_Owner, msgParams);
            ignoreFileImportErrors = msgParams.CheckBoxChecked;

            if (msgParams.ButtonIndex != 0)
              return;
          }        
        }
      }
    }

    public void ImportFromFile(string fileName)
    {
      OnImportBegin();

      Exception exc = ImportFromFileStream(fileName);
      if (exc != null)
      {
        MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
        msgParams.Caption = m_Owner.Text;
        msgParams.Text = string.Format(ResourceLoaderStr.GetString("ErrorAtImportThirdPartyFile"), fileName, exc.Message);
        msgParams.Buttons = MessageBoxEx.Btns_OK;
        msgParams.ButtonIndex = 0;
        msgParams.Icon = MessageBoxIcon.Exclamation;
        MessageBoxEx.Show(m_Owner, msgParams);        
      }
    }

    protected virtual void OnImportBegin()
    {
      m_SkipBearingsWithoutData               = false;
      m_TryCalcBearingParams                  = false;
      m_TryCalcBearingParamsRes               = false;
      m_ErrorCalcBearingParams                = false;
      m_Statistics                            = new StatisticsData();
    }

    /// <summary>
    /// Any exception from opening or reading the file is returned rather than thrown, and the
    /// stream is disposed in both cases.
    /// </summary>
    protected Exception ImportFromFileStream(string fileName)
    {
      // Stored so the text importer can name the file in its line-level error messages.
      m_FileName = fileName;

      FileStream stream = null;
      Exception exception = null;
      try
      {
        stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
        ImportFromStream(stream);
      }
      catch (Exception exc)
      {
        exception = exc;
      }

      if (stream != null)
        stream.Dispose();

      return exception;
    }

    protected abstract void ImportFromStream(FileStream stream);
    protected abstract bool ImportValues(string[] values);


    protected virtual string[] GetFiles(string dirName)
    {
      // Searches all subdirectories recursively, using the subclass's file mask.
      return Directory.GetFiles(dirName, GetFileMask(), SearchOption.AllDirectories);
    }


    /// <summary>
    /// Counts an error on every call, even when the dialog is suppressed. Returns true to skip this
    /// bearing and go on, or false to stop.
    /// </summary>
    protected bool SkipBearingsWithoutData(string bearingName)
    {
      m_Statistics.Errors++;
      if (m_SkipBearingsWithoutData)
        return true;

      MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
      msgParams.Caption        = m_Owner.Text;
      msgParams.Text           = string.Format(ResourceLoaderStr.GetString("BearingNotContainsAnyData"), bearingName);
      msgParams.Buttons        = MessageBoxEx.Btns_YesNo;
      msgParams.ButtonIndex    = 0;
      msgParams.CheckBox       = ResourceLoaderStr.GetString("ApplyChoiceToOther");
      msgParams.Icon           = MessageBoxIcon.Exclamation;
      MessageBoxEx.Show(m_Owner, msgParams);      

      m_SkipBearingsWithoutData = msgParams.CheckBoxChecked;
      return msgParams.ButtonIndex == 0;
    }

    /// <summary>
    /// Unlike the other prompts, this one counts no error. It remembers the answer itself, so once
    /// the checkbox is ticked the same Yes or No is repeated for later bearings.
    /// </summary>
    protected bool CanCalcBearingParams(string bearingName)
    {
      if (m_TryCalcBearingParams)
        return m_TryCalcBearingParamsRes;

      MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
      msgParams.Caption        = m_Owner.Text;
      msgParams.Text           = string.Format(ResourceLoaderStr.GetString("TryCalcBearingParams"), bearingName);
      msgParams.Buttons        = MessageBoxEx.Btns_YesNo;
      msgParams.ButtonIndex    = 0;
      msgParams.CheckBox       = ResourceLoaderStr.GetString("ApplyChoiceToOther");
      msgParams.Icon           = MessageBoxIcon.Exclamation;
      MessageBoxEx.Show(m_Owner, msgParams);

      m_TryCalcBearingParams     = msgParams.CheckBoxChecked;
      m_TryCalcBearingParamsRes  = msgParams.ButtonIndex == 0;

      return m_TryCalcBearingParamsRes;
    }

    /// <summary>
    /// Follows the same pattern as SkipBearingsWithoutData: it counts the error, and a true result
    /// means continue.
    /// </summary>
    protected bool ErrorCalcBearingParams(string bearingName)
    {
      m_Statistics.Errors++;
      if (m_ErrorCalcBearingParams)
        return true;

      MessageBoxEx.Parameters msgParams = new MessageBoxEx.Parameters();
      msgParams.Caption        = m_Owner.Text;
      msgParams.Text           = string.Format(ResourceLoaderStr.GetString("ErrorCalcBearingParams"), bearingName);
      msgParams.Buttons        = MessageBoxEx.Btns_YesNo;
      msgParams.ButtonIndex    = 0;
      msgParams.CheckBox       = ResourceLoaderStr.GetString("ApplyChoiceToOther");
      msgParams.Icon           = MessageBoxIcon.Exclamation;
      MessageBoxEx.Show(m_Owner, msgParams);

      m_ErrorCalcBearingParams = msgParams.CheckBoxChecked;
      return msgParams.ButtonIndex == 0;
    }
    
    /// <summary>
    /// These fields hold the remembered prompt choices; OnImportBegin clears them at the start of
    /// each run.
    /// </summary>
    protected bool m_SkipBearingsWithoutData          = false;
    protected bool m_TryCalcBearingParams             = false;
    protected bool m_TryCalcBearingParamsRes          = false;
    protected bool m_ErrorCalcBearingParams           = false;


    public abstract DbBinaryData GetImportData();

    
    public class StatisticsData
    {
      public int     Errors                 = 0;
    }

    
    protected Form                m_Owner;
    protected string              m_FileName;
    protected StatisticsData      m_Statistics;    
  }
}
