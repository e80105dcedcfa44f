/*
 * Declares formula data and two index enums, with FormulaRegionSettingIndexes carrying on the
 * numbering after MachineFormulaIndexes ends.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDECommonSrv;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.SetMachineModelMonitoringFormulasOperationNameSpace
{
    internal struct FormulaData
    {
        public string Name;
        public string Formula;
        public Int32 OrderID;

        public int UnitType;
        public ParamRegionProperties Regions;
    }

    internal enum MachineFormulaIndexes
    {
        ParameterSettingID = 0,
        Name,
        Formula,
        UnitType,
        OrderID,

    }

    internal enum FormulaRegionSettingIndexes
    {
        /// <summary>
        /// Starts at 5, one past OrderID at 4, so the eight region members take 5 through 12,
        /// ending at HaveLowWarningLevel.
        /// </summary>
        HighAlarmLevel = 5,
        HighWarningLevel,
        LowAlarmLevel,
        LowWarningLevel,
        HaveHighAlarmLevel,
        HaveHighWarningLevel,
        HaveLowAlarmLevel,
        HaveLowWarningLevel,
    }
}
