/*
 * Runs wave-data cleanup for one database through a file manager, either on the calling thread
 * (DeleteWaves) or on a thread-pool thread (DeleteWavesAsync). Both paths pack their arguments
 * into a parameter object and go through DeleteWavesThreadProc. That method keeps a static set of
 * database names so that only one run per database is in progress at a time, and WavesAreDeleting
 * reports whether any run is active. A run hands the file manager a callback that groups
 * measurement IDs by a four-GUID file identifier, then calls ClearEmpty. Each stage checks the
 * service's terminated event and stops early when it is set, and errors from the two file-manager
 * calls are reported rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class DeleteWavesFromFiles
    {
        /// <summary>
        /// Stores the databases for which the wave deletion was already started.
        /// Used by DeleteWavesAsync to limit starting of multiple waves delete operations.
        /// </summary>
        private static readonly Dictionary<string, Object> s_ProcessedDatabases = new Dictionary<string, object>();

        /// <summary>
        /// Column ordinals in the same order as the SELECT list in GetLinkedWaves. Reordering the
        /// query's columns requires reordering these members.
        /// </summary>
        private enum DeleteWavesIndexes
        {
            MachineID,
            PointID,
            ChannelSettingID,
            ParameterSettingID,
            MeasurementID,
        }
        
        /// <summary>
        /// Bundles the three arguments into one object, because ThreadPool.QueueUserWorkItem passes
        /// a single object to its callback.
        /// </summary>
        private class DeleteWavesThreadProcParams
        {
            public IFloatDataArrayFileManager Fm { get; private set; }

            public OperationHandler CurrentHandler { get; private set; }

            public IDCObject_MainProperties ContextObject { get; private set; }

            public DeleteWavesThreadProcParams(
                IFloatDataArrayFileManager fm,
                OperationHandler currentHandler,
                IDCObject_MainProperties contextObject)
            {
                Fm = fm;
                CurrentHandler = currentHandler;
                ContextObject = contextObject;
            }

            /// <summary>
            /// Builds a map whose key is a FileIdentifier made from the machine, point, channel
            /// setting and parameter setting IDs. Each value is a dictionary of measurement IDs
            /// with null values, used as a set. For example, two rows sharing all four IDs with
            /// measurements A and B produce one key holding {A, B}.
            /// </summary>
            public Dictionary<FileIdentifier, Dictionary<Guid, Object>> GetLinkedWaves()
            {
                Dictionary<FileIdentifier, Dictionary<Guid, Object>> linkedLinks = new Dictionary<FileIdentifier, Dictionary<Guid, Object>>();

                // The join condition drops rows whose point, channel setting or parameter setting
                // ID is NULL, so the GetGuid calls for those columns never see DBNull.
                const string query = @"SELECT
                    ME.MACHINE_ID, M.POINT_ID, M.CHANNEL_SETTING_ID,
                    M.PARAMETER_SETTING_ID, M.MEASUREMENT_ID
                FROM TMEASUREMENTS M
                INNER JOIN TMACHINE_EVENTS ME ON
				    M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND
					M.POINT_ID IS NOT NULL AND
					M.CHANNEL_SETTING_ID IS NOT NULL AND
					M.PARAMETER_SETTING_ID IS NOT NULL";

                IDCObject_SQLConnection conn = (IDCObject_SQLConnection)ContextObject;
                // Opens its own connection by the context's database name. The using blocks
                // dispose the connection, command and reader even on an early return.
                using (SqlConnection connection = conn.SQLConnect(ContextObject.DBName))
                using (SqlCommand dbcommand = new SqlCommand(query, connection))
                {
                    dbcommand.CommandTimeout = 0;
                    using (SqlDataReader reader = dbcommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The event is polled on every row without waiting. When it is set,
                            // the partial map collected so far is returned.
                            if (VDEService.TerminatedEvent.WaitOne(0, false))
                            {
                                return linkedLinks;
                            }
                            FileIdentifier fileID = new FileIdentifier();
                            fileID.id1 = reader.GetGuid((int) DeleteWavesIndexes.MachineID);
                            fileID.id2 = reader.GetGuid((int) DeleteWavesIndexes.PointID);
                            fileID.id3 = reader.GetGuid((int) DeleteWavesIndexes.ChannelSettingID);
                            fileID.id4 = reader.GetGuid((int) DeleteWavesIndexes.ParameterSettingID);

                            Dictionary<Guid, Object> links = null;
                            if (!linkedLinks.TryGetValue(fileID, out links))
                            {
                                links = new Dictionary<Guid, Object>();
                                linkedLinks.Add(fileID, links);
                            }

                            // Dictionary.Add throws ArgumentException if the same measurement ID
                            // shows up twice under one file key.
                            links.Add(reader.GetGuid((int) DeleteWavesIndexes.MeasurementID), null);
                        }
                    }
                }

                return linkedLinks;
            }
        }

        /// <summary>
        /// Synchronous variant: it returns after the cleanup finishes, or immediately if the
        /// service is terminating or a run for the same database is already in progress.
        /// </summary>
        public static void DeleteWaves(IFloatDataArrayFileManager fm, OperationHandler currentHandler, IDCObject_MainProperties contextObject)
        {
            if (VDEService.TerminatedEvent.WaitOne(0, false))
            {
                return;
            }

            DeleteWavesThreadProcParams param = new DeleteWavesThreadProcParams(
                fm,
                currentHandler,
                contextObject);

            DeleteWavesThreadProc(param);
        }

        public static void DeleteWavesAsync(
            IFloatDataArrayFileManager fm,
            OperationHandler currentHandler,
            IDCObject_MainProperties contextObject
            )
        {
            if (VDEService.TerminatedEvent.WaitOne(0, false))
            {
                return;
            }

            DeleteWavesThreadProcParams param = new DeleteWavesThreadProcParams(
                fm,
                currentHandler,
                contextObject);

            // Returns at once, and the work runs on a pool thread. The per-database check happens
            // there, so a second call made while the first run is active is still queued but then
            // exits without doing anything.
            ThreadPool.QueueUserWorkItem(DeleteWavesThreadProc, param);
        }

        private static void DeleteWavesThreadProc(Object obj)
        {
            DeleteWavesThreadProcParams deleteWavesParams = (DeleteWavesThreadProcParams)obj;

            if (VDEService.TerminatedEvent.WaitOne(0, false))
            {
                return;
            }

            // The check and the insert share one lock, so two threads cannot both start a run for
            // the same database name.
            lock (s_ProcessedDatabases)
            {
                if (s_ProcessedDatabases.ContainsKey(deleteWavesParams.ContextObject.DBName))
                {
                    return;
                }

                // The entry is removed in the finally block, so a run that throws does not block
                // later runs for that database.
                s_ProcessedDatabases.Add(deleteWavesParams.ContextObject.DBName, null);
            }

            try
            {
                DoDeleteWaves(deleteWavesParams);
            }
            finally
            {
                lock (s_ProcessedDatabases)
                {
                    s_ProcessedDatabases.Remove(deleteWavesParams.ContextObject.DBName);
                }
            }
        }

        private static void DoDeleteWaves(DeleteWavesThreadProcParams deleteWavesParams)
        {
            if (VDEService.TerminatedEvent.WaitOne(0, false))
            {
                return;
            }

            try
            {
                // GetLinkedWaves is passed as a method group, so its query runs only if and when
                // the file manager invokes it. The terminated event is also handed over so the
                // manager can be stopped.
                deleteWavesParams.Fm.DeleteData(deleteWavesParams.GetLinkedWaves, VDEService.TerminatedEvent);
            }
            catch (UnauthorizedAccessException e)
            {
                Exception dbException = new Exception(ResourceLoaderStr.GetString("DeleteWavesFromFiles_AccessError"), e);

                var vdsrvEx = new VDSrvException(dbException);

                vdsrvEx.UserName = deleteWavesParams.CurrentHandler.CurrentClientHandler.ClientName;
                vdsrvEx.DBName = deleteWavesParams.ContextObject.DBName;
                vdsrvEx.OperationName = deleteWavesParams.CurrentHandler.OperationName;
                vdsrvEx.MessageType = MessageType.Error;
                vdsrvEx.Source = e.Source;
                vdsrvEx.Recomendation = ResourceLoaderStr.GetString("DeleteWavesFromFiles_ContactSA");
                vdsrvEx.ReportType = ReportType.OpenUnmanagedException;

                VDException.Report(vdsrvEx);
            }
            catch (Exception e)
            {
                Exception dbException = new Exception(ResourceLoaderStr.GetString("DeleteWavesFromFiles_FileIntegrityViolation"), e);

                var vdsrvEx = new VDSrvException(dbException);

                vdsrvEx.UserName = deleteWavesParams.CurrentHandler.CurrentClientHandler.ClientName;
                vdsrvEx.DBName = deleteWavesParams.ContextObject.DBName;
                vdsrvEx.OperationName = deleteWavesParams.CurrentHandler.OperationName;
                vdsrvEx.MessageType = MessageType.Error;
                vdsrvEx.Source = e.Source;
                vdsrvEx.Reason = e.Message;
                vdsrvEx.Recomendation = ResourceLoaderStr.GetString("DeleteWavesFromFiles_ContactSA");
                vdsrvEx.ReportType = ReportType.OpenUnmanagedException;

                VDException.Report(vdsrvEx);
            }
            
            // This step runs even when DeleteData failed, because the first block catches every
            // exception.
            try
            {
                deleteWavesParams.Fm.ClearEmpty(VDEService.TerminatedEvent);
            }
            catch (Exception e)
            {
                Exception dbException = new Exception(ResourceLoaderStr.GetString("DeleteWavesFromFiles_DeleteEmptyFolderError"), e);

                var vdsrvEx = new VDSrvException(dbException);

                vdsrvEx.UserName = deleteWavesParams.CurrentHandler.CurrentClientHandler.ClientName;
                vdsrvEx.DBName = deleteWavesParams.ContextObject.DBName;
                vdsrvEx.OperationName = deleteWavesParams.CurrentHandler.OperationName;
                vdsrvEx.MessageType = MessageType.Error;
                vdsrvEx.Source = e.Source;
                vdsrvEx.Reason = e.Message;
                vdsrvEx.Recomendation = ResourceLoaderStr.GetString("DeleteWavesFromFiles_ContactSA");
                vdsrvEx.ReportType = ReportType.OpenUnmanagedException;

                VDException.Report(vdsrvEx);
            }
        }

        /// <summary>
        /// Returns true while any database has a run in progress, whichever of the two entry points
        /// started it.
        /// </summary>
        public static bool WavesAreDeleting()
        {
            bool result;
            lock (s_ProcessedDatabases)
            {
                result = s_ProcessedDatabases.Count > 0;
            }

            return result;
        }
    }
}
