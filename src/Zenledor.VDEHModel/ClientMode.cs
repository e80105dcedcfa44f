/*
 * Client modes: three base values and an unknown one; every other member is an alias sharing a
 * base value and compares equal to it.
 */
namespace Zenledor.VDEHModel
{
    /// <summary>
    /// ClientMode enumelerator.
    /// </summary>
    public enum ClientMode
    {
        UnknownMode = -1,
        EditingMode = 1,
        AnalyseMode = 2,
        RTMode = 3,
        AnalysisMode = AnalyseMode,
        VDE = AnalyseMode,
        VDEG2 = AnalyseMode,
        GUI = RTMode,
        NewModes = EditingMode,
        Offline = EditingMode,
        VDEAdmin = EditingMode,
        Work = EditingMode,
        Undefined = UnknownMode,
    }
}
