using System;

namespace Zenledor.Astd2DataFiles
{
    /// <summary>
    /// One machine of a diagnostic report: its number, summary flags and the state and regime
    /// of each report sample.
    /// </summary>
    public interface IDiagReportMachine
    {
        Int32 MachineId { get; }
        bool Alarm { get; }
        bool Warning { get; }
        Int32 RunHours { get; }
        Int32 RecomID { get; }
        sbyte[] States { get; }
        sbyte[] Regimes { get; }
    }
}
