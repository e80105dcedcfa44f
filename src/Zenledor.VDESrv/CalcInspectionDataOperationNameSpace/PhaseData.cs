/*
 * A value-type record that names a parent band and its unit type, and holds a multiplier and a
 * rotation number.
 */
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    struct PhaseData
    {
        public string ParentBandName;
        public float Multiplier;
        public ushort RotationNumber;
        public UnitTypes ParentBandUnitType;
    }
}
