/*
 * Contract for writing, reading, counting and clearing VDEventLogRecord entries and exporting the
 * whole log as bytes.
 */
using System.Collections.Generic;


namespace Zenledor.VDEConnectivity
{
    public interface IEventLog
    {
        void WriteEvent(VDEventLogRecord evRecord);
        SortedDictionary<int, VDEventLogRecord> ReadEvents(int iRecodsCount);
        void ClearEventLog();
        byte[] GetEventLogInFile();
        int GetCount();
    }
}
