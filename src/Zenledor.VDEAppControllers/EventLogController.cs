/*
 * Gives the client access to the server's event log: writing a record, reading records, clearing
 * the log, fetching it as bytes and counting records. The remote log object comes from the
 * connection controller's RemoteType and is swapped by the controller's Connected and Disconnected
 * events, which set it to the new remote object or to null. Each operation throws a
 * VDENoConnectionException while it is null; otherwise it calls the remote log and passes any
 * failure, with a localized operation name, to the controller's CheckException.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;

namespace Zenledor.VDEAppControllers
{
    public class EventLogController
    {
        private Zenledor.VDEConnectivity.IEventLog m_EventLog;
        private readonly VDEConnectionController m_ConnController;

        public EventLogController(VDEConnectionController ccontroller)
        {
            // If RemoteType is still null before a connection, the cast yields null, and every
            // operation throws the no-connection exception until ServerConnected runs.
            m_EventLog = (Zenledor.VDEConnectivity.IEventLog)ccontroller.RemoteType;
            m_ConnController = ccontroller;

            // These handlers keep m_EventLog in step with later disconnects and reconnects of this
            // same controller.
            ccontroller.Disconnected += new ConnectionController.DisconnectedEventHandler(ServerDisconnected);
            ccontroller.Connected +=    new ConnectionController.ConnectedEventHandler(ServerConnected);
        }

        public virtual void WriteEvent(VDEConnectivity.VDEventLogRecord evRecord)
        {
            if (m_EventLog == null)
            {
                Exception e = new VDENoConnectionException(null, "",
                                                            ResourceLoaderStr.GetString("RefTableOperation"),
                                                            "VDE");
                throw e;
            }
            try
            {
                m_EventLog.WriteEvent(evRecord);
            }
            catch(Exception e)
            {
                // Failures go to CheckException instead of propagating directly; if it returns,
                // the method ends as if the write had succeeded.
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("WriteEventOperation"));
            }
        }

        public virtual SortedDictionary<int, VDEventLogRecord> ReadEvents(int uiRecodsCount)
        {
            if (m_EventLog == null)
            {
                Exception e = new VDENoConnectionException(null, "",
                                                            ResourceLoaderStr.GetString("RefTableOperation"),
                                                            "VDE");
                throw e;
            }
            try
            {
                // uiRecodsCount is passed unchanged, and the dictionary is returned as the remote
                // call produced it, ordered by its int key.
                return m_EventLog.ReadEvents(uiRecodsCount);
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("ReadEventsOperation"));
            }
            // Reached only when CheckException returns without throwing, so callers must handle a
            // null result.
            return null;
        }

        public virtual void ClearEventLog()
        {
            if (m_EventLog == null)
            {
                Exception e = new VDENoConnectionException(null, "",
                                                            ResourceLoaderStr.GetString("RefTableOperation"),
                                                            "VDE");
                throw e;
            }
            try
            {
                m_EventLog.ClearEventLog();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("ClearEventLogOperation"));
            }
        }

        /// <summary>
        /// Unlike the other operations this one is not virtual, and it uses the
        /// SaveEventLogInFileOperation label for both the no-connection exception and the failure
        /// path.
        /// </summary>
        public byte[] GetEventLogInFile()
        {
            if (m_EventLog == null)
            {
                Exception e = new VDENoConnectionException(null, "",
                                                            ResourceLoaderStr.GetString("SaveEventLogInFileOperation"),
                                                            "VDE");
                throw e;
            }
            try
            {
                return m_EventLog.GetEventLogInFile();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("SaveEventLogInFileOperation"));
            }
            return null;
        }

        public virtual int GetRecordsCount()
        {
            if (m_EventLog == null)
            {
                Exception e = new VDENoConnectionException(null, "",
                                                             ResourceLoaderStr.GetString("RefTableOperation"),
                                                             "VDE");
                throw e;
            }
            try
            {
                return m_EventLog.GetCount();
            }
            catch (Exception e)
            {
                m_ConnController.CheckException(e, ResourceLoaderStr.GetString("GetRecordsCountOperation"));
            }
            // Fallback when CheckException returns, so 0 may mean either an empty log or a failure
            // that was not rethrown.
            return 0;
        }

        public void ServerDisconnected(Object sender, EventArgs e)
        {
            m_EventLog = null;
        }

        public void ServerConnected(Object sender, EventArgs e)
        {
            // The sender must be a VDEConnectionController, or this cast throws
            // InvalidCastException.
            VDEConnectionController conn = ((VDEConnectionController)sender);
            m_EventLog = (IEventLog)conn.RemoteType;
        }
        
        public string DBName
        {
            get
            {
                if (m_ConnController != null)
                {
                    return m_ConnController.OpenedDbName;
                }
                return String.Empty;
            }
        }

        public string ServerName
        {
            get
            {
                if (m_ConnController != null)
                {
                    return m_ConnController.ConnectedServerName;
                }
                return String.Empty;
            }
        }
    }
}
