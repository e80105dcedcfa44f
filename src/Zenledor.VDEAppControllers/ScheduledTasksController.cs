/*
 * Saves and loads a daily task schedule through a connection controller's remote object, and gives
 * a lazily built lookup for string resources. Each schedule call first asks the connection
 * controller to check the connection, then casts its RemoteType to IScheduledTasksController and
 * calls it. Any exception from the remote call goes back to the connection controller's
 * CheckException together with the operation name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Zenledor.VDEFacade;
using System.Security.Permissions;
using System.Resources;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEAppControllers
{
    class ResourceLoaderStr
    {
        /// <summary>
        /// Created on the first GetString call and reused for every later lookup.
        /// </summary>
        static System.Resources.ResourceManager s_rm;
        /// <summary>
        /// Returns the string resource from the Application_Name.Resources.Strings assembly if exist. 
        /// Otherwise it returns "##" + IDS + "##"
        /// </summary>
        /// <param name="IDS">string identifier</param>
        /// <returns>string resource</returns>
        public static string GetString(string IDS)
        {
            try
            {
                if (s_rm == null)
                {
                    s_rm = new System.Resources.ResourceManager("Zenledor.VDEAppControllers.Resources.Strings", Assembly.GetExecutingAssembly()); 
                }
                return s_rm.GetString(IDS);
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                // Marks a resource set that could not be found, so "ABC" comes back as "##ABC##".
                return "##" + IDS + "##";
            }
        }
    }

    public class ScheduledTasksController : IDisposable
    {
        #region Members
        private VDEConnectionController m_ConnectionController;
        #region locale related
        private readonly static CultureInfo m_AppCulture = CommonLocaleInfo.GetVdeInstalledCulture();
        #endregion locale related
        #endregion
        #region Constructors
        /// <summary>
        /// The given controller supplies both the connection check and the remote object for every
        /// call.
        /// </summary>
        public ScheduledTasksController(VDEConnectionController connectionController)
        {
            m_ConnectionController = connectionController;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Saves the task schedule
        /// </summary>
        /// <param name="taskTimes">the list of timeSpans taht contains the time of day that taks are performed</param>
        /// <param name="tasksEnabled">task enabled state</param>
        public void SaveSchedule(List<TimeSpan> taskTimes, bool tasksEnabled)
        {
            // Runs outside the try, so anything it throws reaches the caller directly and is not
            // passed to CheckException.
            m_ConnectionController.CheckConnectionException("SaveSchedule");
            try
            {
                IScheduledTasksController remote = (IScheduledTasksController)m_ConnectionController.RemoteType;
                remote.SaveScheduledTasks(taskTimes,tasksEnabled);
            }
            catch (Exception ex)
            {
                // Whether the caller sees the failure depends on CheckException.
                m_ConnectionController.CheckException(ex, "SaveSchedule");
            }
        }
        
        /// <summary>
        /// Loads the schedule from remote side
        /// </summary>
        /// <param name="taskTimes">returns the list of timeSpans</param>
        /// <param name="tasksEnabled">returns the task enabled state</param>
        public void LoadSchedule(out List<TimeSpan> taskTimes, out bool tasksEnabled)
        {
            m_ConnectionController.CheckConnectionException("LoadSchedule");
            try
            {
                IScheduledTasksController remote = (IScheduledTasksController)m_ConnectionController.RemoteType;
                remote.LoadScheduledTasks(out taskTimes, out tasksEnabled);
            }
            catch (Exception ex)
            {
                // Out parameters must be set on every normal return, so defaults are filled before
                // CheckException. At 14:30 the list holds one entry near 14:30 and tasks are
                // disabled.
                taskTimes = new List<TimeSpan>(1);
                taskTimes.Add(DateTime.Now.TimeOfDay);
                tasksEnabled = false;
                m_ConnectionController.CheckException(ex, "LoadSchedule");
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Only drops the reference and does not dispose the connection controller itself.
            m_ConnectionController = null;
        }

        #endregion
    }
}
