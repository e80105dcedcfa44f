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
  public class ExportLongSignalPointsController {

    #region Fields

    /// <summary>
    /// Owns the connection used for the server export and for error reporting; supplies the dialog
    /// owner for the progress form.
    /// </summary>
    protected VDEConnectionController m_ConnectController;
    /// <summary>Reference to Async operation controller</summary>
    protected AOCExportLongSignalPointsController m_AsyncOperation;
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

    /// <summary>The long signal point shop ID</summary>
    private Guid m_shopID;
    /// <summary>The long signal point machine ID</summary>
    private Guid m_machineID;
    /// <summary>The long signal point IDs</summary>
    private Guid[] m_longSignalPointIDs;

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
    /// Localized operation name, set at the start of each export and used as the dialog title and
    /// error context.
    /// </summary>
    protected string m_OperationName = String.Empty;

    /// <summary>CTor</summary>
    public ExportLongSignalPointsController(VDEConnectionController ccontroller) {
      //Change the culture of the calling thread to be the this application's culture, so that 'Local format' dates as strings, 
      //used in the ExportOperation's array of parameters, are operated with it
      Thread.CurrentThread.CurrentCulture = m_AppCulture;
      Thread.CurrentThread.CurrentUICulture = m_AppCulture;
      m_ConnectController = ccontroller;
      // The Shown handler releases the worker thread, so completion can never be signalled before
      // the dialog is visible.
      m_ProgressForm.Shown += ProgressShown;
    }
    #endregion

    #region Async threaded operation
    /// <summary>
    /// Triggers async ExportLongSignalPointsData operation over GlobalConnection and 
    /// returns reference to operation controller
    /// </summary>
    /// <returns></returns>
    private AOCExportLongSignalPointsController BeginExportLongSignalPoints() {
      // Shop, machine, point list and export options are read from fields set by
      // ExportLongSignalPointsData before the worker starts.
      AOCExportLongSignalPointsController asyncCmd = new AOCExportLongSignalPointsController(m_ConnectController
        , m_shopID,
        m_machineID,
        m_longSignalPointIDs,
        m_FormatInspectionsDataAs,
        m_TakeInspectionsRange,
        m_InspectionsRangeBegin,
        m_InspectionsRangeEnd,
        m_StoreInspectionsAs,
        m_GenerateMonthlyFolders,
        m_InspectionsDestination);

      return asyncCmd;
    }//BeginExportLongSignalPoints

    /// <summary>Exports inspection data files from the given long signal points
    /// into a folder</summary>
    /// <param name="shopID">Shop to export inspection files from</param>
    /// <param name="machineID">Machine to export inspection files from</param>
    /// <param name="longSignalPointIDs">long signal points to export inspection files for</param>
    /// <param name="formatAs">Inspection data format</param>
    /// <param name="range">Range of data</param>
    /// <param name="rangeBegin">Minimum time for data search</param>
    /// <param name="rangeEnd">Maximum time for data search</param>
    /// <param name="storeAs">Method for storing data</param>
    /// <param name="generateMonthlyFolders">Generate monthly folders flag</param>
    /// <param name="destination">Destination folder or path + filename</param>
    /// <returns>List of file transfer tasks</returns>
    public List<SQL2FileTransferTaskDO> ExportLongSignalPointsData(Guid shopID, Guid machineID, Guid[] longSignalPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, Boolean generateMonthlyFolders, string destination) {
      // The connection is checked before any argument or file system work, so a dead connection is
      // reported first.
      m_OperationName = ResourceLoaderStr.GetString("ExportInspectionOperation_Name");
      m_ConnectController.CheckConnectionException(m_OperationName);

      if(destination == null)
        throw new System.ArgumentNullException(ResourceLoaderStr.GetString("ExportInspectionOperation_Name"));

      // These settings are stored before validation. If validation throws, they stay set but are
      // unused until a worker thread starts.
      m_shopID = shopID;
      m_machineID = machineID;
      m_longSignalPointIDs = longSignalPointIDs;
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
        VDException e = new VDException(ResourceLoaderStr.GetString("ExportInspectionOperation"), MessageType.Warning, -1, "ExportLongSignalPointsController", ResourceLoaderStr.GetString("ExportInspectionOperation_InvalidFileName"), ReportType.Down);
        throw e;
      }

      // Validation: destination directory / filename
      string filepath;
      FileStream stream = null;
      // For folder output, a randomly named probe file is written into the destination directory
      // and deleted to confirm write access before the server export. A directory that does not
      // exist is not probed.
      if(m_StoreInspectionsAs != ExportStorageOption.Zipped) {
        // Example: a destination of D:\Out gives D:\Out\ plus a random name, so no existing file
        // is overwritten.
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
        // For zipped output, the destination is the zip file path. An existing file is removed so
        // the new archive starts empty.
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

      // Assigned only after validation, so the worker always uses a checked destination.
      m_InspectionsDestination = destination;

      try {

        m_TransferCollection = new FileTransferCollection(Path.GetDirectoryName(m_InspectionsDestination));

        Thread waiter = new Thread(new ThreadStart(ExportLongSignalPointsDataThread));
        waiter.CurrentCulture = m_AppCulture;
        waiter.CurrentUICulture = m_AppCulture;
        waiter.Name = "ExportLongSignalPointsDataThread";
        // Resetting the initially signalled event makes the worker wait for the dialog's Shown
        // event.
        if(m_ProgressForm != null)
          m_ProgressShownEvent.Reset();
        waiter.Start();

        // ShowDialog blocks here until the worker marks the form CanClose. Join then guarantees
        // the result and error fields are final.
        ShowProgressForm(m_OperationName);
        waiter.Join();

      } catch(Exception ex) {
        // Covers failures in thread setup or dialog display. Server errors are raised after this
        // block.
        m_ConnectController.CheckException(ex, m_OperationName);
      }

      // Errors captured on the worker are raised on the caller's thread. A null value means
      // success.
      m_ConnectController.CheckException(m_LastException, m_OperationName);

      // Null if the worker failed before a result was assigned.
      return m_Result;
    }//ExportLongSignalPointsData

    /// <summary>Thread running the export operation on the server</summary>
    private void ExportLongSignalPointsDataThread() {
      // Waits until the dialog is shown. Otherwise an early completion could hit a form that is
      // not yet modal, leaving the dialog open.
      if(m_ProgressForm != null)
        m_ProgressShownEvent.WaitOne();

      m_LastException = null;
      try {
        // The using block disposes the async controller even if waiting throws.
        using(AOCExportLongSignalPointsController asyncCmd = m_AsyncOperation = BeginExportLongSignalPoints()) {

          m_AsyncOperation.StateChanged += new AsyncOperationController.StateChangedEventHandler(StateChanged);
          // Blocks the worker until the server operation ends. Progress arrives through
          // StateChanged.
          m_AsyncOperation.WaitOperation();
          m_AsyncOperation.StateChanged -= new AsyncOperationController.StateChangedEventHandler(StateChanged);

          // A server error is stored, not thrown, so the calling thread can report it after Join.
          m_LastException = m_AsyncOperation.Error;
          m_Result = m_AsyncOperation.Result;
        } // using

      } catch(Exception ex) {
        m_LastException = ex;
      } finally {
        // Runs on every path, so the modal dialog always closes and Join can return.
        HideProgressForm();
      }
    }//ExportLongSignalPointsDataThread

    private void StateChanged(object sender, ServerStateArgs e) {
      ReflectProgress(e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
    }

    /// <summary>Shows the progress percentage and activity on the progress form</summary>
    private void ReflectProgress(string currActivity, int progressLevel) {
      if(m_ProgressForm != null) {
        // Keeps the bar in range. For example, -5 becomes 0 and 130 becomes 100.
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
        // Modal call. It returns only once the worker sets State to CanClose.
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
