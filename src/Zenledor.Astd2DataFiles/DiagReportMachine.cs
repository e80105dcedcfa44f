/*
 * Holds one machine record for Astd2DiagReportFile, which fills the internal fields while reading,
 * and exposes them read-only through IDiagReportMachine.
 */
using System;

namespace Zenledor.Astd2DataFiles
{
    /// <summary>
    /// A machine record read from a diagnostic report file.
    /// </summary>
    internal class DiagReportMachine : IDiagReportMachine
    {
        internal Int32 m_MachineId;
        internal bool m_Alarm;
        internal bool m_Warning;
        internal Int32 m_RunHours;
        internal Int32 m_RecomID;
        /// <summary>
        /// Both arrays start empty, so a record not yet filled shows no samples instead of null;
        /// ReadFile replaces them with Depth / Period entries each, or none when Period is 0.
        /// </summary>
        internal sbyte[] m_States = new sbyte[0];
        internal sbyte[] m_Regimes = new sbyte[0];

        public Int32 MachineId
        {
            get { return m_MachineId; }
        }
        public bool Alarm
        {
            get { return m_Alarm; }
        }
        public bool Warning
        {
            get { return m_Warning; }
        }
        public Int32 RunHours
        {
            get { return m_RunHours; }
        }
        public Int32 RecomID
        {
            get { return m_RecomID; }
        }
        /// <summary>
        /// Entry i is the state of sample i, counted from DateTimeFrom in steps of Period seconds.
        /// </summary>
        public sbyte[] States
        {
            get { return m_States; }
        }
        public sbyte[] Regimes
        {
            get { return m_Regimes; }
        }
    }
}
