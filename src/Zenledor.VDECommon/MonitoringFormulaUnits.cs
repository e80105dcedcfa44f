/*
 * Lists the unit types that are always offered when a threshold formula is calculated.
 */
using Zenledor.DomainObjects;

namespace Zenledor.VDECommon
{
    public class MonitoringFormulaUnits
    {
        /// <summary>
        /// Единицы измерения, всегда доступные для расчета пороговой формулы.
        /// </summary>
        public static readonly UnitTypes[] AdditionalFormulaUnits = new UnitTypes[]
            {
                UnitTypes.UnitTypeNone,
                UnitTypes.UnitTypeWithoutDimension,
                UnitTypes.UnitTypePercent,
                UnitTypes.UnitTypeCalcSH,
                UnitTypes.UnitTypeDegree,
                UnitTypes.UnitTypeRad,
                UnitTypes.UnitTypeDegreeK,
                UnitTypes.UnitTypeDegreeF
            };
    }
}
