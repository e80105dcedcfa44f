/*
 * Lets the user export a Crystal Reports document to a file chosen in a save dialog, picks the
 * export format from the dialog's selected filter, and reports success or failure in a message
 * box. The dialog texts come from a string loader that creates a resource manager over the
 * assembly's embedded string table on first use and keeps it for later calls. If that table cannot
 * be found, the user is asked once whether to continue, and the answer is kept for every later
 * lookup. A second loader reads bitmaps from an embedded graphics table in the same lazy way.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CrystalDecisions.CrystalReports.Engine;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEReports
{
	/// <summary>
	/// Summary description for RepCommon.
	/// </summary>
	public static class RepCommon
	{
       
        #region Save to file

        /// <summary>
        /// Show SaveFileDialog and save report to the specified destination.
        /// </summary>
        /// <param name="report"></param>
        public static void SaveReportToFileDlg(ReportDocument report)
        {
            string strFilter = ResourceLoaderStr.GetString("IDS_SAVETOFILE_FILTER");
            string strTitle = ResourceLoaderStr.GetString("IDS_SAVETOFILE_TITLE");

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "xls";
            dlg.RestoreDirectory = true;
            dlg.SupportMultiDottedExtensions = true;
            dlg.Title = strTitle;
            dlg.Filter = strFilter;
            dlg.FilterIndex = 0;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                CrystalDecisions.Shared.ExportFormatType exportFormatType = CrystalDecisions.Shared.ExportFormatType.NoFormat;
                // FilterIndex is one-based, so entries one to four of the filter map to Excel,
                // Word, PDF and RTF, while any other index keeps NoFormat.
                switch (dlg.FilterIndex)
                {
                    case 1:
                        exportFormatType = CrystalDecisions.Shared.ExportFormatType.Excel;
                        break;
                    case 2:
                        exportFormatType = CrystalDecisions.Shared.ExportFormatType.WordForWindows;
                        break;
                    case 3:
                        exportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
                        break;
                    case 4:
                        exportFormatType = CrystalDecisions.Shared.ExportFormatType.RichText;
                        break;
                }
                try
                {
                    // Any export exception is caught and shown as a warning with the file name and
                    // message, so nothing propagates to the caller.
                    report.ExportToDisk(exportFormatType, dlg.FileName);
                    MessageBox.Show(
                        string.Format(ResourceLoaderStr.GetString("IDS_SAVETOFILE_SAVED_FMT"), dlg.FileName)
                        , strTitle
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information
                        );
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        string.Format(ResourceLoaderStr.GetString("IDS_SAVETOFILE_ERROR_FMT"), dlg.FileName, ex.Message)
                        , strTitle
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                        );
                }
            }
        }
 
        #endregion
	}

    /// <summary>
    /// class ResourceLoaderStr loads strings from an embedded resource.
    /// </summary>
    class ResourceLoaderStr
    {
        #region Constructors and overridables

        public ResourceLoaderStr() { }

        #endregion

        #region Attributes and accessors

        private static System.Resources.ResourceManager s_rm;

        /// <summary>
        /// Y and N share the numeric values of DialogResult.Yes and No, so the YesNo box result can
        /// be cast straight into this enum, while Q marks that the user has not yet been asked.
        /// </summary>
        enum ThrowExceptionAction
        {
            Y = (int)DialogResult.Yes,
            N = (int)DialogResult.No,
            Q = 8
        }

        /// <summary>
        /// Static, so the user's choice applies to every later lookup in the process.
        /// </summary>
        private static ThrowExceptionAction s_action;

        #endregion

        #region Operations

        public static string GetString(string IDS)
        {
            try
            {
                // first time when additional action needed
                if (s_rm == null)
                {
                    // The manager is built on the first call and reused afterwards, and s_action
                    // is reset to undecided at the same time.
                    s_rm = new System.Resources.ResourceManager("Zenledor.VDEReports.Resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());

                    s_action = ThrowExceptionAction.Q; // undefined yet
                }

                return s_rm.GetString(IDS);
            }
            catch (System.Resources.MissingManifestResourceException e)
            {
                // The question is shown only while the choice is undecided, so a missing table
                // prompts the user at most once.
                if (s_action == ThrowExceptionAction.Q)
                {
                    s_action = (ThrowExceptionAction)System.Windows.Forms.MessageBox.Show(IDS + "\r\nContinue?", "Missing string resource",
                      System.Windows.Forms.MessageBoxButtons.YesNo,
                      System.Windows.Forms.MessageBoxIcon.Question);
                }
                if (s_action == ThrowExceptionAction.Y)
                {
                    // Answering Yes returns the key wrapped in double hashes, e.g.
                    // "##IDS_SAVETOFILE_TITLE##", so the missing text shows up in the user
                    // interface.
                    return "##" + IDS + "##";
                }

                // After a No, this and every later missing-resource lookup rethrows to the caller.
                throw e;
            }
        }

        #endregion
    }
    
    /// <summary>
    /// class ResourceLoaderGra loads images from an embedded resource.
    /// </summary>
    class ResourceLoaderGra
    {
        #region Constructors and overridables

        public ResourceLoaderGra() { }
        #endregion

        #region Attributes and accessors

        private static System.Resources.ResourceManager s_rm;
        #endregion

        #region Operations

        public static System.Drawing.Bitmap GetBitmap(string IDS)
        {
            // A null key returns null before any resource manager is created.
            if (IDS == null)
            {
                return null;
            }

            if (s_rm == null)
            {
                s_rm = new System.Resources.ResourceManager("Zenledor.VDEReports.Resources.Graphics", System.Reflection.Assembly.GetExecutingAssembly());
            }

            // GetObject returns null for an unknown key, and an object that is not a Bitmap makes
            // this cast throw InvalidCastException.
            return (System.Drawing.Bitmap)s_rm.GetObject(IDS);
        }

        #endregion
    }
}
