/*
 * A value-type description of a band: its name, value type, band type and unit type, its low and
 * high range, multiplier, rotation number, and a list of further BandData entries. Copying the
 * struct copies only the reference to that list, so both copies share the same list.
 */
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    struct BandData
    {
        public string Name;
        public ValueTypes ValueType;
        public BandTypes BandType;
        public UnitTypes UnitType;
        public float LowBandRange;
        public float HighBandRange;
        public float Multiplier;
        public ushort RotationNumber;
        public List<BandData> RelForRemBands;
    }
}
