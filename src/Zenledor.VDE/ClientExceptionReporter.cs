/*
 * Routes client-side exceptions to an event log controller, a message box, or both, according to
 * ReportType flags. The one-argument and user/database overloads only choose the flags, taking
 * them from a VDException when there is one, and then delegate to Report(ex, flags), which does
 * all the work. Exceptions of other types are wrapped in a new VDException so that every logged
 * record is built from the same fields.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommonGUI;
using Zenledor.VDECommon;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    #region ClientExceptionReporter class

    /// <summary>
    /// Implementation of IExceptionReporter to be used by client applications.
    /// It also log into event log to server.
    /// </summary>
    internal class ClientExceptionReporter : IExceptionReporter
    {
        /// <summary>
        /// Receives one record per report whose flags include rtLogInDB, unless the exception is a
        /// VDSrvException.
        /// </summary>
        readonly EventLogController m_eventLogController;

        public ClientExceptionReporter(EventLogController eventLogController)
        {
            m_eventLogController = eventLogController;
        }

        #region IExceptionReporter Members

        public void Report(Exception ex)
        {
            // A plain exception is only shown to the user; a VDException carries its own flags.
            ReportType enReportFlags = ReportType.rtDisplay;

            if (ex is VDException)
            {
                VDException vdEx = (VDException)ex;
                enReportFlags = vdEx.ReportType;
            }

            Report(ex, enReportFlags);
        }

        public void Report(Exception ex,
          ReportType enReportFlags)
        {
            // If the exception is of a type different than VDException, then one is created 
            // for the purpose of unified processing and providing detailed information. 
            VDException vdEx;
            if (ex is VDException)
            {
                vdEx = ((VDException)ex);
            }
            else
            {
                vdEx = new VDException(ex);
            }

            // Both conditions are needed: the rtLogInDB bit must be set and the exception must not
            // be a VDSrvException.
            if (((enReportFlags & ReportType.rtLogInDB) == ReportType.rtLogInDB) &&
                (!(vdEx is VDSrvException)))
            {
                // Default parameter values.
                String strStackTrace = vdEx.StackTrace;
                Exception innerEx = vdEx.InnerException;
                // Each inner trace is prepended, so the deepest one ends up first: for outer A,
                // inner B and innermost C the result reads C, then B, then A. Inner exceptions
                // without a stack trace add nothing.
                while (innerEx != null)
                {
                    if (!String.IsNullOrEmpty(innerEx.StackTrace))
                    {
                        strStackTrace =
                            String.Format("Inner exception stack trace --->\n" +
                            "{0}\nEnd of inner exception stack trace.\n" + "{1}",
                            innerEx.StackTrace, strStackTrace);
                    }
                    innerEx = innerEx.InnerException;
                }

                VDEventLogRecord eventLogRecord = new VDEventLogRecord(
                  vdEx.Date,
                  "",
                  vdEx.OperationName,
                  vdEx.MessageType,
                  vdEx.ErrorCode,
                  vdEx.Source,
                  vdEx.Message,
                  vdEx.Reason,
                  vdEx.Recomendation,
                  strStackTrace
                 );
                m_eventLogController.WriteEvent(eventLogRecord);
            }

            if ((enReportFlags & ReportType.rtDisplay) == ReportType.rtDisplay)
            {
                // The main form becomes the owner only when it has a handle and is visible and
                // enabled; otherwise the box has no owner.
                if (MainForm.TheForm.IsHandleCreated && MainForm.TheForm.Visible && MainForm.TheForm.Enabled)
                    VdeMessageBox.Show(MainForm.TheForm, ex);
                else
                    VdeMessageBox.Show(null, ex);
            }
        }

        public void Report(Exception ex, String strUserName, String strDBName)
        {
            // Unlike the one-argument overload, a plain exception here is logged but not
            // displayed. The user and database names are not used.
            ReportType enReportFlags = ReportType.rtLogInDB;

            if (ex is VDException)
            {
                VDException vdEx = (VDException)ex;
                enReportFlags = vdEx.ReportType;
            }

            Report(ex, enReportFlags);
        }

        public void Report(Exception ex,
          ReportType enReportFlags, String strUserName, String strDBName)
        {
            // The user and database names are ignored, so this behaves exactly like Report(ex,
            // enReportFlags).
            Report(ex, enReportFlags);
        }

        #endregion
    }

    #endregion
}
