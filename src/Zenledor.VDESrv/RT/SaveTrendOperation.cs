/*
 * Writes trend data of a machine's elements over a time range from the real-time trend cache into
 * files, and returns the paths of files written without conflicts. The constructor gives the
 * operation a private ParentOperation with the same write settings and prepares a TrendsFilesSave
 * bound to the context database. DoExecute lends the operation's SQL connection to the file saver,
 * asks it to save, then inspects a status per measurement for each file: it reports warnings,
 * deletes trend slices the status marks for removal, and keeps only files that had no measurement
 * with status 0.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.VDESrv.TrendsBBFile;
using Zenledor.VDESrv.RT.Cache;

namespace Zenledor.VDESrv.RT
{
    internal class SaveTrendOperation : BaseOperation
    {
        private class ParentOperation : BaseOperation
        {
            public ParentOperation(IDCObject_MainProperties contextObject) : base(null, contextObject)
            {
                m_OperationName = ResourceLoaderStr.GetString("SaveTrendOperation");
                m_ActivityName = m_OperationName;
                m_OperationAction = OperationActionType.DataWrite;
                m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
                m_CurrentHandler.Rights = ReqRights.W;
                m_UseSQL = true;
            }
        }

        /// <summary>
        /// Created in the constructor with the client ID and the context's catalog and database
        /// names; its connection is set only for the span of DoExecute.
        /// </summary>
        private readonly TrendsFilesSave m_TrendsFileSave = null;
        private readonly TrendsCacheRT m_CacheRt = null;
        private readonly Guid m_MachineID;
        private readonly IEnumerable<Guid> m_Elements;
        private readonly DateTime m_FromTime;
        private readonly DateTime m_ToTime;
        /// <summary>
        /// Full paths of files saved without a status 0 measurement; the same list instance is
        /// cleared and refilled by each DoExecute.
        /// </summary>
        private readonly List<string> m_Result;

        public SaveTrendOperation(IDCObject_MainProperties contextObject, int clientID,
                                  TrendsCacheRT cacheRt, Guid machineID,
                                  IEnumerable<Guid> elements,
                                  DateTime fromTime, DateTime toTime)
            : base(new ParentOperation(contextObject), contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SaveTrendOperation");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            m_CacheRt = cacheRt;
            m_TrendsFileSave = new TrendsFilesSave(clientID, m_ContextObject.DBCatalog, m_ContextObject.DBName);
            m_MachineID = machineID;
            m_Elements = elements;
            m_FromTime = fromTime;
            m_ToTime = toTime;
            m_Result = new List<string>();
        }

        public override void DoExecute()
        {
            m_Result.Clear();
            // The file saver uses the operation's SQL connection during the save, and the link is
            // removed again at the end of DoExecute.
            m_TrendsFileSave.Connection = m_SQLConnection;

            // Returns, for each file path, a map from measurement key to status code; the cache,
            // machine, elements and time range all come from the constructor.
            var fileToRealChannelCount = m_TrendsFileSave.SaveTrendToFile(m_CacheRt, m_MachineID, m_Elements, m_FromTime, m_ToTime);

            foreach (var saveToFile in fileToRealChannelCount)
            {
                bool haveError = false;
                // Only the file name, not the full path, appears in warning messages.
                var fileName = Path.GetFileName(saveToFile.Key);
                foreach (var measurementStatus in saveToFile.Value)
                {
                    // Status codes other than 0, 1 and 2 are passed over without effect.
                    switch (measurementStatus.Value)
                    {
                        // Status 0 does not stop the inner loop; it marks the file so it is
                        // reported once after all its measurements are checked.
                        case 0: haveError = true; break;
                        // Status 1 only reports a warning naming the file; the file can still be
                        // added to the result.
                        case 1:
                            {
                                string reason = String.Format(
                                    ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementIntersect"), fileName);

                                VDSrvException vdSrvEx = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                                            MessageType.Warning, -1, m_OperationName, reason, ReportType.Report);
                                VDException.Report(vdSrvEx);
                            }
                            break;
                        // Status 2 reports a warning and then deletes the trend slice with this
                        // measurement's key through a synchronous child operation.
                        case 2:
                            {
                                string reason = String.Format(
                                    ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExistsLess"), fileName);

                                VDSrvException vdSrvEx = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                                            MessageType.Warning, -1, m_OperationName, reason, ReportType.Report);
                                VDException.Report(vdSrvEx);
                                // Удалить измерение
                                using (var doneOp = new DeleteTrendSliceOperation(this, m_ContextObject, measurementStatus.Key))
                                {
                                    doneOp.Initialize(m_Dispatcher, CurrentClientHandler);
                                    doneOp.ExecuteOperation(null);
                                }
                            }
                            break;
                    }
                }
                // Example: a file with statuses {a: 1, b: 2} gets two warnings, slice b deleted
                // and its path added; a file with {c: 0} gets one warning and is left out.
                if (haveError)
                {
                    string reason = String.Format(
                        ResourceLoaderStr.GetString("AppendDataBBTrendFile_MeasurementExistsRT"), fileName);

                    VDSrvException vdSrvEx = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName, m_OperationName,
                                                                MessageType.Warning, -1, m_OperationName, reason, ReportType.Report);
                    VDException.Report(vdSrvEx);
                }
                else
                {
                    m_Result.Add(saveToFile.Key);
                }
            }

            // Reached only when the loop completes; the file saver then holds no connection.
            m_TrendsFileSave.Connection = null;
        }

        /// <summary>
        /// Returns the live list of saved file paths; it is cleared at the start of the next
        /// DoExecute.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
    }
}
