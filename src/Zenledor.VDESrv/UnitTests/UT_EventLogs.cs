/*
 * Do-nothing implementations of the event-log interfaces for unit tests. Opening a log yields a
 * fresh object that accepts writes and reports an empty log with no errors. No records are kept,
 * so reads come back empty and counts are zero whatever was written.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommonSrv;

namespace Zenledor.VDESrv.UnitTests
{
    internal class UT_EventLogsMock : IVDEventLogs
    {
        #region IVDEventLogs Members

        /// <summary>
        /// Ignores the name and returns a new instance on each call, so two opens of the same name
        /// share nothing.
        /// </summary>
        public IVDEventLog OpenLog(string strDBName)
        {
            return new UT_EventLogMock(strDBName);
        }

        public void DeleteEventLog(string strDBName)
        {
        }

        #endregion
    }

    internal class UT_EventLogMock : IVDEventLog, IVDEventLogWriter
    {
        public UT_EventLogMock(string strDBName)
        {
        }

        #region IVDEventLog Members

        public SortedDictionary<int, VDEventLogRecord> Read(int iRecodsCount)
        {
            return new SortedDictionary<int, VDEventLogRecord>();
        }

        public void FlushRecords()
        {

        }

        public void Clear()
        {

        }

        public void Delete()
        {

        }

        public int GetCount()
        {
            return 0;
        }

        /// <summary>
        /// Always reports that no change was found, with Information as the type.
        /// </summary>
        public bool GetEventLogState(DateTime lastCheckTime, out MessageType messageType)
        {
            messageType = MessageType.Information;
            return false;
            
        }

        public byte[] GetEventLogInFile()
        {
            return new byte[0];
        }
        public bool IsOpenedWithErrors()
        {
            return false;
        }
        #endregion

        #region IEventLog Members

        public void Write(VDEventLogRecord evLogRecord)
        {
            
        }

        #endregion
    }
}
