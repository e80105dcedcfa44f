using System;
using System.Collections.Generic;
using System.Text;

using Zenledor.ASTDMessages;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;

using System.Threading;
using System.IO;

namespace Zenledor.VDEAppControllers {
  /// <summary>This class is responsible to interact with the ExportInspectionOperation</summary>
  public class ExportORTPointsController {

    #region Fields

    /// <summary>
    /// Owns the connection used for the server export and for error reporting; supplies the dialog
    /// owner for the progress form.
    /// </summary>
    protected VDEConnectionController m_ConnectController;
    /// <summary>Reference to Async operation controller</summary>
    protected AOCExportORTPointsController m_AsyncOperation;
    /// <summary>Last error received in secondary thread</summary>
    protected Exception m_LastException = null;

    /// <summary>VDE application culture</summary>
    private static readonly System.Globalization.CultureInfo m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();

    /// <summary>The inspection data format for the exported files</summary>
    private ExportDataFormat m_FormatInspectionsDataAs;
    /// <summary>The inspection data range for export thread parameter</summary>
    private ExportRange m_TakeInspectionsRange;
    /// <summary>The inspection data range begin time for export thread parameter</summary>
    private DateTime m_InspectionsRangeBegin;
    /// <summary>The inspection data range end time for export thread parameter</summary>
    private DateTime m_InspectionsRangeEnd;
    /// <summary>The inspection data storage option for export thread parameter</summary>
    private ExportStorageOption m_StoreInspectionsAs;
    /// <summary>Generate monthly folders flag</summary>
    private bool m_GenerateMonthlyFolders;
    /// <summary>The inspection data destination folder or path + filename</summary>
    private string m_InspectionsDestination;

    /// <summary>The ORT point shop ID</summary>
    private Guid m_shopID;
    /// <summary>The ORT point machine ID</summary>
    private Guid m_machineID;
    /// <summary>The ORT point IDs</summary>
    private Guid[] m_ortPointIDs;

    /// <summary>Operation result to be passed back to caller</summary>
    private List<SQL2FileTransferTaskDO> m_Result;

    /// <summary>The export file name collection for copies on the client</summary>
    protected FileTransferCollection m_TransferCollection = null;

    #endregion

    #region Constructor / Destructor

    /// <summary>Progress dialog</summary>
    protected ProgressForm m_ProgressForm = new ProgressForm(false);
    /// <summary>Signals if progress form has been shown.
    /// This is to prevent closing of progress form before it has been shown</summary>
    protected EventWaitHandle m_ProgressShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
    /// <summary>
    /// Localized operation name, set on each export and used as the dialog title and error context.
    /// </summary>
    protected string m_OperationName = String.Empty;

    /// <summary>CTor</summary>
    public ExportORTPointsController(VDEConnectionController ccontroller) {
      //Change the culture of the calling thread to be the this application's culture, so that 'Local format' dates as strings, 
      //used in the ExportOperation's array of parameters, are operated with it
      Thread.CurrentThread.CurrentCulture = m_AppCulture;
      Thread.CurrentThread.CurrentUICulture = m_AppCulture;
      m_ConnectController = ccontroller;
      // Shown releases the worker, so the dialog is never completed before it has appeared.
      m_ProgressForm.Shown += ProgressShown;
    }
    #endregion

    #region Async threaded operation
    /// <summary>
    /// Triggers async ExportORTPointsData operation over GlobalConnection and 
    /// returns reference to operation controller
    /// </summary>
    /// <returns></returns>
    private AOCExportORTPointsController BeginExportORTPoints() {
      // Shop, machine, ORT point list and options come from fields set by ExportORTPointsData
      // before the worker starts.
      AOCExportORTPointsController asyncCmd = new AOCExportORTPointsController(m_ConnectController
        , m_shopID,
        m_machineID,
        m_ortPointIDs,
        m_FormatInspectionsDataAs,
        m_TakeInspectionsRange,
        m_InspectionsRangeBegin,
        m_InspectionsRangeEnd,
        m_StoreInspectionsAs,
        m_GenerateMonthlyFolders,
        m_InspectionsDestination);

      return asyncCmd;
    }//BeginExportORTPoints

    /// <summary>Exports inspection data files from the given ORT points
    /// into a folder</summary>
    /// <param name="shopID">Shop to export inspection files from</param>
    /// <param name="machineID">Machine to export inspection files from</param>
    /// <param name="ortPointIDs">ORT points to export inspection files for</param>
    /// <param name="formatAs">Inspection data format</param>
    /// <param name="range">Range of data</param>
    /// <param name="rangeBegin">Minimum time for data search</param>
    /// <param name="rangeEnd">Maximum time for data search</param>
    /// <param name="storeAs">Method for storing data</param>
    /// <param name="generateMonthlyFolders">Generate monthly folders flag</param>
    /// <param name="destination">Destination folder or path + filename</param>
    /// <returns>List of file transfer tasks</returns>
    public List<SQL2FileTransferTaskDO> ExportORTPointsData(Guid shopID, Guid machineID, Guid[] ortPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, Boolean generateMonthlyFolders, string destination) {
      // The connection is checked before any argument or file system work, so a dead connection is
      // reported first.
      m_OperationName = ResourceLoaderStr.GetString("ExportInspectionOperation_Name");
      m_ConnectController.CheckConnectionException(m_OperationName);

      if(destination == null)
        throw new System.ArgumentNullException(ResourceLoaderStr.GetString("ExportInspectionOperation_Name"));

      // These settings are stored before validation. If validation throws, they remain but are
      // unused until a worker starts.
      m_shopID = shopID;
      m_machineID = machineID;
      m_ortPointIDs = ortPointIDs;
      m_FormatInspectionsDataAs = formatAs;
      m_TakeInspectionsRange = range;
      m_InspectionsRangeBegin = rangeBegin;
      m_InspectionsRangeEnd = rangeEnd;
      m_StoreInspectionsAs = storeAs;
      m_GenerateMonthlyFolders = generateMonthlyFolders;

      // Clears an error left from an earlier call on this instance.
      m_LastException = null;

      // Validation: destination filename
      if(!FileNameValidator.Validate(destination)) {
        VDException e = new VDException(ResourceLoaderStr.GetString("ExportInspectionOperation"), MessageType.Warning, -1, "ExportORTPointsController", ResourceLoaderStr.GetString("ExportInspectionOperation_InvalidFileName"), ReportType.Down);
        throw e;
      }

      // Validation: destination directory / filename
      string filepath;
      FileStream stream = null;
      // For folder output, a randomly named probe file is written into the directory and deleted
      // to confirm write access before the server export. A directory that does not exist is not
      // probed.
      if(m_StoreInspectionsAs != ExportStorageOption.Zipped) {
        // Example: a destination of E:\Data gives E:\Data\ plus a random name, so no existing file
        // is touched.
        filepath = destination + Path.DirectorySeparatorChar + Path.GetRandomFileName();
        if(Directory.Exists(destination)) {
          // Try to write sample file...
          try {
            stream = new FileStream(filepath, FileMode.Append, FileAccess.Write);
            byte[] data = new byte[] { 1, 2, 3 };
            stream.Write(data, 0, data.Length);
            stream.Close();
            File.Delete(filepath);
          } catch(UnauthorizedAccessException ex) {
            VDException myEx = new VDException(ex, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
              string.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessMessage"), destination),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessReason"),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorFolderAccessRecomendation"), ReportType.Down, DetailType.UserAccess);
            throw (myEx);
          } finally {
            if(stream != null)
              stream.Close();
          }

        }
      } else {
        // For zipped output, the destination is the zip file. An existing one is deleted so the
        // export starts from an empty file.
        filepath = destination;
        if(File.Exists(filepath)) {
          // Try to delete...
          try {
            File.Delete(filepath);
          } catch(UnauthorizedAccessException ex) {
            VDException myEx = new VDException(ex, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
              string.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileMessage"), filepath),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileReason"),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileRecomendation"), ReportType.Down, DetailType.UserAccess);
            throw (myEx);
          }
        } else {
          // Else, try to write a sample...
          try {
            stream = new FileStream(filepath, FileMode.Append, FileAccess.Write);
            byte[] data = new byte[] { 1, 2, 3 };
            stream.Write(data, 0, data.Length);
            stream.Close();
            File.Delete(filepath);
          } catch(UnauthorizedAccessException ex) {
            VDException myEx = new VDException(ex, ResourceLoaderStr.GetString("ExportInspectionOperation_Name"), MessageType.Error, -1, "BackupDB",
              string.Format(ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileMessage"), filepath),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileReason"),
              ResourceLoaderStr.GetString("ExportInspectionOperation_ErrorDeleteFileRecomendation"), ReportType.Down, DetailType.UserAccess);
            throw (myEx);
          } finally {
            if(stream != null)
              stream.Close();
          }
        }
      }

      // Set only after validation passes, so the worker reads a checked destination.
      m_InspectionsDestination = destination;

      try {

        m_TransferCollection = new FileTransferCollection(Path.GetDirectoryName(m_InspectionsDestination));

        Thread waiter = new Thread(new ThreadStart(ExportORTPointsDataThread));
        waiter.CurrentCulture = m_AppCulture;
        waiter.CurrentUICulture = m_AppCulture;
        waiter.Name = "ExportORTPointsDataThread";
        // Resetting the initially signalled event holds the worker until the dialog is shown.
        if(m_ProgressForm != null)
          m_ProgressShownEvent.Reset();
        waiter.Start();

        // The modal ShowDialog returns only after the worker sets the form to CanClose. Join then
        // makes the worker's result and error visible here.
        ShowProgressForm(m_OperationName);
        waiter.Join();

      } catch(Exception ex) {
        // Handles failures in thread setup or the dialog. Server errors are raised below.
        m_ConnectController.CheckException(ex, m_OperationName);
      }

      // Raises the worker's captured error on the calling thread. A null value means success.
      m_ConnectController.CheckException(m_LastException, m_OperationName);

      // Null if the worker failed before assigning a result.
      return m_Result;
    }//ExportORTPointsData

    /// <summary>Thread running the export operation on the server</summary>
    private void ExportORTPointsDataThread() {
      // Waits for the dialog to be visible so that HideProgressForm cannot run before ShowDialog
      // and leave it open.
      if(m_ProgressForm != null)
        m_ProgressShownEvent.WaitOne();

      m_LastException = null;
      try {
        // The using block disposes the async controller even when waiting throws.
        using(AOCExportORTPointsController asyncCmd = m_AsyncOperation = BeginExportORTPoints()) {

          m_AsyncOperation.StateChanged += new AsyncOperationController.StateChangedEventHandler(StateChanged);
          // Blocks the worker until the server finishes. Progress is reported through
          // StateChanged.
          m_AsyncOperation.WaitOperation();
          m_AsyncOperation.StateChanged -= new AsyncOperationController.StateChangedEventHandler(StateChanged);

          // The error is stored rather than thrown, so the caller reports it after Join.
          m_LastException = m_AsyncOperation.Error;
          m_Result = m_AsyncOperation.Result;
        } // using

      } catch(Exception ex) {
        m_LastException = ex;
      } finally {
        // Always runs, so the modal dialog closes and Join returns.
        HideProgressForm();
      }
    }//ExportORTPointsDataThread

    private void StateChanged(object sender, ServerStateArgs e) {
      ReflectProgress(e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
    }

    /// <summary>Shows the progress percentage and activity on the progress form</summary>
    private void ReflectProgress(string currActivity, int progressLevel) {
      if(m_ProgressForm != null) {
        // Clamps server progress to 0 to 100. For example, -5 becomes 0 and 130 becomes 100.
        m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
        m_ProgressForm.Activity = currActivity;
      }
    }

    /// <summary>Shows the progress form</summary>
    /// <param name="OperatioName"></param>
    private void ShowProgressForm(string OperatioName) {
      if(m_ProgressForm != null) {
        m_ProgressForm.Operation = OperatioName;
        m_ProgressForm.Progress = 0;
        m_ProgressForm.Activity = "";
        // Modal call. It returns once the worker sets State to CanClose.
        m_ProgressForm.ShowDialog(m_ConnectController.DialogOwner);
      }
    }

    /// <summary>Hides the progress bar</summary>
    private void HideProgressForm() {
      if(m_ProgressForm != null)
        m_ProgressForm.State = OperationStateInProgressForm.CanClose;
    }

    /// <summary>Sets the event to signal the progress is available</summary>
    private void ProgressShown(object sender, EventArgs e) {
      m_ProgressShownEvent.Set();
    }
    #endregion Async Operation

  }
}
