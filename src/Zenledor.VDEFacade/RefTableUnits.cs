/*
 * Reference table of calculation notations, unit groups and units, with cross-indexes used for
 * converting between units. Notations and groups must be added first. AddUnitToGroup then checks
 * that both exist and links a unit into three indexes: notation to units, group to units, and unit
 * to groups. The getters return clones, so callers cannot alter stored entries. Two units count as
 * convertible when the fixed pair list built in the constructor contains them, or when they share
 * a Length, Pressure, Temperature or Torque group.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class RefTableUnits : Zenledor.DomainObjects.IConvertableUnits
    {
        /// <summary>
        /// Starts at 0 and is not checked against the added notations; GetCurrentNotation converts
        /// it back through EnumerationConverter.
        /// </summary>
        int m_currNotation = 0;

        /// <summary>
        /// The primary tables are sorted by int id, so GetAllGroups and GetAllUnits return entries
        /// in ascending id order.
        /// </summary>
        readonly SortedDictionary<int, RefTableNotation> m_arrNotations = new SortedDictionary<int, RefTableNotation>();
        readonly SortedDictionary<int, RefTableUnitGroup> m_arrUnitGroups = new SortedDictionary<int, RefTableUnitGroup>();
        readonly SortedDictionary<int, RefTableUnit> m_arrUnitTypes = new SortedDictionary<int, RefTableUnit>();
        /// <summary>
        /// Maps a notation id to the units registered under that notation, keyed by unit id.
        /// </summary>
        readonly Dictionary<int, Dictionary<int, RefTableUnit>> m_dictNotationToUnitType = new Dictionary<int, Dictionary<int, RefTableUnit>>();
        /// <summary>
        /// Maps a group id to its units, keyed by unit id; GetUnits with a group intersects this
        /// with the notation map.
        /// </summary>
        readonly Dictionary<int, Dictionary<int, RefTableUnit>> m_dictUnitGroupToUnitType = new Dictionary<int, Dictionary<int, RefTableUnit>>();
        /// <summary>
        /// Maps a unit id to each group the unit was added to, in the order of first addition.
        /// </summary>
        readonly Dictionary<int, List<RefTableUnitGroup>> m_dictUnitTypeToUnitGroup = new Dictionary<int, List<RefTableUnitGroup>>();

        [Serializable]
        private class ConvertableItem
        {
            /// <summary>
            /// Both ends are kept as ints and turned back into UnitTypes through
            /// EnumerationConverter on each read.
            /// </summary>
            readonly int m_SrcUnit;
            readonly int m_DstUnit;

            public ConvertableItem(UnitTypes srcUnit, UnitTypes dstUnit)
            {
                m_SrcUnit = (int)srcUnit;
                m_DstUnit = (int)dstUnit;
            }
            public UnitTypes SrcUnit { get { return (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), m_SrcUnit); } }
            public UnitTypes DstUnit { get { return (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), m_DstUnit); } }
        }

        readonly List<ConvertableItem> m_ConvertableItemsList = new List<ConvertableItem>();

        /// <summary>
        /// Twelve entries: each of the six pairs among millimeter, centimeter, inch and thou,
        /// listed in both directions, so conversion among these four units is symmetric.
        /// </summary>
        public RefTableUnits()
        {
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.millimeter, UnitTypes.centimeter));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.centimeter, UnitTypes.millimeter));

            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.millimeter, UnitTypes.inch));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.inch, UnitTypes.millimeter));

            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.millimeter, UnitTypes.thou));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.thou, UnitTypes.millimeter));

            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.centimeter, UnitTypes.inch));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.inch, UnitTypes.centimeter));

            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.centimeter, UnitTypes.thou));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.thou, UnitTypes.centimeter));

            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.inch, UnitTypes.thou));
            m_ConvertableItemsList.Add(new ConvertableItem(UnitTypes.thou, UnitTypes.inch));
        }

        public void AddNotation(RefTableNotation Notation)
        {
            // A duplicate notation id throws ArgumentException.
            m_arrNotations.Add((int)Notation.NotationID, Notation);
        }

        public RefTableNotation GetNotation(CalcNotations NotationId)
        {
            // Uses the indexer, so an unknown id throws KeyNotFoundException; unlike the other
            // getters, it returns the stored instance rather than a clone.
            return m_arrNotations[(int)NotationId];
        }

        public void SetCurrentNotation(CalcNotations NotationId)
        {
            m_currNotation = (int)NotationId;
        }

        public CalcNotations GetCurrentNotation()
        {
            return (CalcNotations)EnumerationConverter.ConvertToEnumValue(typeof(CalcNotations), m_currNotation);
        }

        public void AddUnitGroup(RefTableUnitGroup Unit)
        {
            m_arrUnitGroups.Add((int)Unit.GroupId, Unit);
        }

        public void AddUnitToGroup(CalcNotations NotationId, UnitGroups GroupId, RefTableUnit Unit)
        {
            RefTableUnitGroup unitGroup;
            if (!m_arrNotations.ContainsKey((int)NotationId))
            {
                // Both lookups run before any index is changed, so a failed call leaves the table
                // untouched.
                throw new VDException("AddUnitToGroup", MessageType.ERROR, -1, "RefTableUnits", "Идентификатор системы измерения не найден", ReportType.ALL);
            }
            if (!m_arrUnitGroups.TryGetValue((int)GroupId, out unitGroup))
            {
                throw new VDException("AddUnitToGroup", MessageType.ERROR, -1, "RefTableUnits", "Идентификатор группы систем единиц не найден", ReportType.ALL);
            }

            // The first unit object added under an id is kept; later objects with the same id do
            // not replace it in any table that already holds that id.
            if (!m_arrUnitTypes.ContainsKey((int)Unit.UnitID))
            {
                m_arrUnitTypes.Add((int)Unit.UnitID, Unit);
            }

            Dictionary<int, RefTableUnit> unitsTypes;
            // Example: adding a unit to Length under two notations creates two notation entries
            // that hold it, but only one entry in the Length group and one group in its unit list.
            if (!m_dictNotationToUnitType.TryGetValue((int)NotationId, out unitsTypes))
            {
                unitsTypes = new Dictionary<int, RefTableUnit>();
                m_dictNotationToUnitType.Add((int)NotationId, unitsTypes);
            }
            if (!unitsTypes.ContainsKey((int)Unit.UnitID))
            {
                unitsTypes.Add((int)Unit.UnitID, Unit);
            }

            Dictionary<int, RefTableUnit> unitsGroups;
            if (!m_dictUnitGroupToUnitType.TryGetValue((int)GroupId, out unitsGroups))
            {
                unitsGroups = new Dictionary<int, RefTableUnit>();
                m_dictUnitGroupToUnitType.Add((int)GroupId, unitsGroups);
            }
            if (!unitsGroups.ContainsKey((int)Unit.UnitID))
            {
                unitsGroups.Add((int)Unit.UnitID, Unit);
            }

            // Groups are compared by GroupId, so a unit lists each group once however often it is
            // added.
            System.Predicate<RefTableUnitGroup> delegate1 = delegate(RefTableUnitGroup someGroup) { return unitGroup.GroupId == someGroup.GroupId; };
            List<RefTableUnitGroup> groupsForUnit;
            if (!m_dictUnitTypeToUnitGroup.TryGetValue((int)Unit.UnitID, out groupsForUnit))
            {
                groupsForUnit = new List<RefTableUnitGroup>();
                m_dictUnitTypeToUnitGroup.Add((int)Unit.UnitID, groupsForUnit);
            }
            if (!groupsForUnit.Exists(delegate1))
            {
                groupsForUnit.Add(unitGroup);
            }
        }

        public RefTableUnitGroup GetUnitGroup(UnitGroups GroupId)
        {
            RefTableUnitGroup group;
            if (!m_arrUnitGroups.TryGetValue((int)GroupId, out group))
            {
                return null;
            }
            else
            {
                return (RefTableUnitGroup)group.Clone();
            }
        }

        public RefTableUnitGroup[] GetUnitGroups(UnitTypes UnitId)
        {
            List<RefTableUnitGroup> groupsForUnit;
            if (!m_dictUnitTypeToUnitGroup.TryGetValue((int)UnitId, out groupsForUnit))
            {
                // A unit that was never added to a group gives an empty array, not null.
                return new RefTableUnitGroup[0];
            }

            RefTableUnitGroup[] result = new RefTableUnitGroup[groupsForUnit.Count];
            int i = 0;
            foreach (RefTableUnitGroup group in groupsForUnit)
            {
                result[i++] = (RefTableUnitGroup)group.Clone();
            }
            return result;
        }

        public RefTableUnitGroup[] GetAllGroups()
        {
            RefTableUnitGroup[] resultArray = new RefTableUnitGroup[m_arrUnitGroups.Count];
            int i = 0;
            foreach (var group in m_arrUnitGroups)
            {
                resultArray[i++] = (RefTableUnitGroup)group.Value.Clone();
            }
            return resultArray;
        }

        public RefTableUnit[] GetAllUnits()
        {
            RefTableUnit[] resultArray = new RefTableUnit[m_arrUnitTypes.Count];
            int i = 0;
            foreach (var unit in m_arrUnitTypes)
            {
                resultArray[i++] = (RefTableUnit)unit.Value.Clone();
            }
            return resultArray;
        }

        public RefTableUnit[] GetUnits(CalcNotations NotationID)
        {
            Dictionary<int, RefTableUnit> units;
            if (!m_dictNotationToUnitType.TryGetValue((int)NotationID, out units))
            {
                // An unknown notation gives an empty array.
                return new RefTableUnit[0];
            }

            RefTableUnit[] result = new RefTableUnit[units.Count];

            int i = 0;
            foreach (var unit in units)
            {
                result[i++] = (RefTableUnit)unit.Value.Clone();
            }

            return result;
        }

        /// <summary>
        /// Returns the units of the group that are also registered under the notation. Example: if
        /// Length holds millimeter and inch and the notation holds only millimeter, the result is a
        /// clone of millimeter alone.
        /// </summary>
        public RefTableUnit[] GetUnits(CalcNotations NotationID, UnitGroups GroupId)
        {
            Dictionary<int, RefTableUnit> groupUnits;
            if (!m_dictUnitGroupToUnitType.TryGetValue((int)GroupId, out groupUnits))
            {
                return new RefTableUnit[0];
            }
            Dictionary<int, RefTableUnit> notationUnits;
            if (!m_dictNotationToUnitType.TryGetValue((int)NotationID, out notationUnits))
            {
                return new RefTableUnit[0];
            }

            List<RefTableUnit> units = new List<RefTableUnit>();
            foreach (var unit in groupUnits)
            {
                if (notationUnits.ContainsKey((int)unit.Value.UnitID))
                {
                    units.Add((RefTableUnit)unit.Value.Clone());
                }
            }
            return units.ToArray();
        }

        public RefTableUnit GetUnit(UnitTypes UnitTypes)
        {
            RefTableUnit unit;
            // Returns null when the unit was never added to any group.
            if (!m_arrUnitTypes.TryGetValue((int)UnitTypes, out unit))
            {
                return null;
            }
            else
            {
                return (RefTableUnit)unit.Clone();
            }
        }

        public bool IsUnitNotation(CalcNotations NotationId, UnitTypes UnitType)
        {
            Dictionary<int, RefTableUnit> units;
            if (m_dictNotationToUnitType.TryGetValue((int)NotationId, out units))
            {
                return units.ContainsKey((int)UnitType);
            }
            // Also false when the notation has no units at all.
            return false;
        }

        /// <summary>
        /// Only these four groups allow conversion through shared group membership; the fixed pair
        /// list is checked separately.
        /// </summary>
        private bool IsUnitGroupConvertable(UnitGroups group)
        {
            switch (group)
            {
                case UnitGroups.Length:
                case UnitGroups.Pressure:
                case UnitGroups.Temperature:
                case UnitGroups.Torque:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks the fixed pairs first, then looks for a convertible group that holds both units.
        /// Example: two units both in Pressure give true; two units that share only a group outside
        /// the four give false; a unit and itself in Length also gives true.
        /// </summary>
        public bool IsUnitsConvertable(UnitTypes srcUnit, UnitTypes dstUnit)
        {
            for (int i = 0; i < m_ConvertableItemsList.Count; i++)
            {
                if (srcUnit == m_ConvertableItemsList[i].SrcUnit && dstUnit == m_ConvertableItemsList[i].DstUnit)
                {
                    return true;
                }
            }

            List<RefTableUnitGroup> srcUnitGroups;
            if (!m_dictUnitTypeToUnitGroup.TryGetValue((int)srcUnit, out srcUnitGroups))
            {
                // A unit that is in no group can only be convertible through the fixed pairs.
                return false;
            }
            List<RefTableUnitGroup> dstUnitGroups;
            if (!m_dictUnitTypeToUnitGroup.TryGetValue((int)dstUnit, out dstUnitGroups))
            {
                return false;
            }

            System.Predicate<RefTableUnitGroup> delegate1 = null;
            foreach (var group in srcUnitGroups)
            {
                if (IsUnitGroupConvertable(group.GroupId))
                {
                    delegate1 = delegate(RefTableUnitGroup someGroup) { return group.GroupId == someGroup.GroupId; };
                    if (dstUnitGroups.Exists(
                        delegate1))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The list starts with the fixed destinations of srcUnit, then adds every other unit of
        /// each convertible group it belongs to, skipping srcUnit and units already listed.
        /// Example: for millimeter it starts with centimeter, inch and thou; if millimeter is in
        /// Length, any further Length units are added after them.
        /// </summary>
        public void ListOfConvertableUnits(UnitTypes srcUnit, out List<UnitTypes> unitsList)
        {
            unitsList = new List<UnitTypes>();

            for (int i = 0; i < m_ConvertableItemsList.Count; i++)
            {
                if (srcUnit == m_ConvertableItemsList[i].SrcUnit)
                {
                    unitsList.Add(m_ConvertableItemsList[i].DstUnit);
                }
            }

            List<RefTableUnitGroup> srcUnitGroups;
            if (!m_dictUnitTypeToUnitGroup.TryGetValue((int)srcUnit, out srcUnitGroups))
            {
                // Without group membership, only the fixed destinations are returned.
                return;
            }
            Dictionary<int, RefTableUnit> groupUnits;
            foreach (var group in srcUnitGroups)
            {
                if (IsUnitGroupConvertable(group.GroupId) && m_dictUnitGroupToUnitType.TryGetValue((int)group.GroupId, out groupUnits))
                {
                    foreach (var unit in groupUnits)
                    {
                        if (unit.Value.UnitID != srcUnit && !unitsList.Contains(unit.Value.UnitID))
                        {
                            unitsList.Add(unit.Value.UnitID);
                        }
                    }
                }
            }
        }
    }
}
