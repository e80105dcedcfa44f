/*
 * Builds an in-memory map of an inspection's machines from a series of COM-callable begin, preset
 * and commit calls, one record at a time. Each Begin* call opens one record kind (machine, wave,
 * band or parameter), closes the other three and clears every preset flag. The Preset* calls then
 * store field values and raise their flags. The matching Commit* call checks that its record is
 * open and that the fields it needs were preset, then passes the values to the public Add* method.
 * Every Add* method finds or creates the MachineMap for the machine id through GetMachine and
 * forwards to it, so machines stay in first-seen order until GetMachines sorts them by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Resources;
using Zenledor.AstdFilesCommon.Astd2Inspection.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Map
{
    /// <summary>
    /// The fixed GUID gives COM clients a stable class identity, and AutoDual also exposes the
    /// public members on a generated dual class interface.
    /// </summary>
    [Guid("951E7EDD-4504-4d5d-B0D4-A856E8855EE4")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public sealed class Astd2InspectionMap : IASTD2InspectionMap
    {
        /// <summary>
        /// GetMachine keeps the ids here unique, so the list holds at most one MachineMap per
        /// machine id.
        /// </summary>
        List<MachineMap> m_Machines;

        /// <summary>
        /// Values of the record being built; each has a flag that its Preset* call sets and
        /// ResetTransStmt clears, so a Commit* can tell a field never preset in this record from a
        /// zero value.
        /// </summary>
        ushort m_MachineId;
        bool m_bMachineIdSet;
        int m_MinInt;
        bool m_bMinIntSet;
        int m_MaxInt;
        bool m_bMaxIntSet;

        ushort m_PointId;
        bool m_bPointIdSet;
        string m_PointSuffix;
        bool m_bPointSuffSet;
        ushort m_MeasureDirection;
        bool m_bMeasureDirectionSet;

        /// <summary>
        /// Which record kind is open; a Begin* call sets exactly one of these and clears the other
        /// three, and the matching Commit* clears it again.
        /// </summary>
        bool m_bMachineBegan;
        bool m_bWaveBegan;
        bool m_bBandBegan;
        bool m_bParamBegan;

        /// <summary>
        /// Starts with no record open and every preset flag cleared, so any Commit* before its
        /// Begin* throws.
        /// </summary>
        public Astd2InspectionMap()
        {
            m_bMachineBegan = false;
            m_bWaveBegan = false;
            m_bBandBegan = false;
            m_bParamBegan = false;

            ResetTransStmt();

            m_Machines = new List<MachineMap>();
        }

        /// <summary>
        /// Find-or-create: if MachineId is already known, its Idx, MinInt and MaxInt are
        /// overwritten on the same object; otherwise a new MachineMap is added first.
        /// </summary>
        public void AddMachine(ushort MachineId, ushort MachineIdx, int MinInt, int MaxInt)
        {
            MachineMap Machine;

            GetMachine(MachineId, out Machine);
            Machine.Idx = MachineIdx;
            Machine.MinInt = MinInt;
            Machine.MaxInt = MaxInt;
        }

        #region IASTD2InspecionMap Methods
        #region Machines

        void IASTD2InspectionMap.BeginMachine()
        {
            m_bMachineBegan = true;
            // These three are written as negations of the flag just set, so each ends up false.
            m_bWaveBegan = !m_bMachineBegan;
            m_bBandBegan = !m_bMachineBegan;
            m_bParamBegan = !m_bMachineBegan;

            // Clearing the preset flags means values preset for an earlier record must be preset
            // again; the stored values stay, but Commit* treats them as absent.
            ResetTransStmt();
        }

        void IASTD2InspectionMap.CommitMachine(ushort MachineIdx)
        {
            // Requires BeginMachine since the last commit and both interval bounds preset inside
            // this record.
            if (!m_bMachineBegan) throw new Astd2InspectionFileException("ErrorMachineIsNotInitialised");

            if (!m_bMinIntSet) { throw new Astd2InspectionFileException("ErrorMinIntIsNotSet"); }

            if (!m_bMaxIntSet) { throw new Astd2InspectionFileException("ErrorMaxIntIsNotSet"); }

            AddMachine(m_MachineId, MachineIdx, m_MinInt, m_MaxInt);

            // Only the open flag is cleared, so a second CommitMachine without a new BeginMachine
            // throws; the preset flags last until the next Begin*.
            m_bMachineBegan = false;
        }

        #endregion

        #region Waves

        void IASTD2InspectionMap.BeginWave()
        {
            m_bWaveBegan = true;
            m_bMachineBegan = !m_bWaveBegan;
            m_bBandBegan = !m_bWaveBegan;
            m_bParamBegan = !m_bWaveBegan;

            ResetTransStmt();
        }

        /// <summary>
        /// Example: BeginWave, PresetMachine(3), PresetPoint(7), PresetPointSuffix,
        /// PresetDirection(1), then CommitWave(2) passes every check and calls AddWave(3, 7,
        /// suffix, 2, 1). Leaving out any of the four presets throws the matching error before
        /// anything is added.
        /// </summary>
        void IASTD2InspectionMap.CommitWave(ushort WaveIdx)
        {
            if (!m_bWaveBegan) throw new Astd2InspectionFileException("ErrorWaveIsNotInitialised");

            if (!m_bMachineIdSet) { throw new Astd2InspectionFileException("ErrorMachineIdIsNotSet"); }

            if (!m_bPointIdSet) { throw new Astd2InspectionFileException("ErrorPointIdIsNotSet"); }

            if (!m_bPointSuffSet) { throw new Astd2InspectionFileException("ErrorPointSuffixIsNotSet"); }

            if (!m_bMeasureDirectionSet) { throw new Astd2InspectionFileException("ErrorMeasureDirectionIsNotSet"); }

            AddWave(m_MachineId, m_PointId, m_PointSuffix, WaveIdx, m_MeasureDirection);

            m_bWaveBegan = false;
        }

        /// <summary>
        /// A wave can reach a machine before CommitMachine for it; GetMachine then creates it, and
        /// a later AddMachine fills in Idx and bounds on that same object.
        /// </summary>
        public void AddWave(ushort MachineId, ushort PointId, string PointSuffix, ushort WaveIdx, ushort Direction)
        {
            MachineMap Machine;

            GetMachine(MachineId, out Machine);
            Machine.AddWave(PointId, PointSuffix, WaveIdx, Direction);
        }

        #endregion

        #region Bands

        void IASTD2InspectionMap.BeginBand()
        {
            m_bBandBegan = true;
            m_bMachineBegan = !m_bBandBegan;
            m_bWaveBegan = !m_bBandBegan;
            m_bParamBegan = !m_bBandBegan;

            ResetTransStmt();
        }

        void IASTD2InspectionMap.CommitBand(ushort BandIdx)
        {
            if (!m_bBandBegan) throw new Astd2InspectionFileException("ErrorBandIsNotInitialised");

            if (!m_bMachineIdSet) { throw new Astd2InspectionFileException("ErrorMachineIdIsNotSet"); }

            if (!m_bPointIdSet) { throw new Astd2InspectionFileException("ErrorPointIdIsNotSet"); }

            if (!m_bPointSuffSet) { throw new Astd2InspectionFileException("ErrorPointSuffixIsNotSet"); }

            if (!m_bMeasureDirectionSet) { throw new Astd2InspectionFileException("ErrorMeasureDirectionIsNotSet"); }

            AddBand(m_MachineId, m_PointId, m_PointSuffix, BandIdx, m_MeasureDirection);

            m_bBandBegan = false;
        }

        /// <summary>
        /// Same find-or-create forwarding as AddWave, here for a band index.
        /// </summary>
        public void AddBand(ushort MachineId, ushort PointId, string PointSuffix, ushort BandIdx, ushort Direction)
        {
            MachineMap Machine;

            GetMachine(MachineId, out Machine);
            Machine.AddBand(PointId, PointSuffix, BandIdx, Direction);
        }

        #endregion

        #region Parameters

        void IASTD2InspectionMap.BeginParameter()
        {
            m_bParamBegan = true;
            m_bMachineBegan = !m_bParamBegan;
            m_bWaveBegan = !m_bParamBegan;
            m_bBandBegan = !m_bParamBegan;

            ResetTransStmt();
        }

        void IASTD2InspectionMap.CommitParameter(ushort ParamIdx)
        {
            if (!m_bParamBegan) throw new Astd2InspectionFileException("ErrorParameterIsNotInitialised");

            if (!m_bMachineIdSet) { throw new Astd2InspectionFileException("ErrorMachineIdIsNotSet"); }

            if (!m_bPointIdSet) { throw new Astd2InspectionFileException("ErrorPointIdIsNotSet"); }

            if (!m_bPointSuffSet) { throw new Astd2InspectionFileException("ErrorPointSuffixIsNotSet"); }

            if (!m_bPointSuffSet) { throw new Astd2InspectionFileException("ErrorPointSuffixIsNotSet"); }

            AddParameter(m_MachineId, m_PointId, m_PointSuffix, ParamIdx);

            m_bParamBegan = false;
        }

        /// <summary>
        /// Forwards without a direction, unlike AddWave and AddBand.
        /// </summary>
        public void AddParameter(ushort MachineId, ushort PointId, string PointSuffix, ushort ParamIdx)
        {
            MachineMap Machine;

            GetMachine(MachineId, out Machine);
            Machine.AddParameter(PointId, PointSuffix, ParamIdx);
        }

        #endregion

        private void GetMachine(ushort MachineId, out MachineMap subject)
        {
            // Captures MachineId so that FindIndex matches entries on Id.
            Predicate<MachineMap> hasMachineId = (spotMachine) => { return spotMachine.Id == MachineId; };

            lock (m_Machines)
            {
                int i = -1;

                // An empty list and an id not found both add a new MachineMap, so the out
                // parameter is assigned on every branch.
                if (m_Machines.Count == 0)
                {
                    subject = new MachineMap(MachineId);
                    m_Machines.Add(subject);
                }
                else if ((i = m_Machines.FindIndex(hasMachineId)) == -1)
                {
                    subject = new MachineMap(MachineId);
                    m_Machines.Add(subject);
                }
                else
                {
                    subject = m_Machines[i];
                }
            }
        }

        /// <summary>
        /// Orders machines by ascending Id. A result of 0 cannot arise inside m_Machines because
        /// ids are unique there, so List.Sort, though not stable, still gives one fixed order.
        /// </summary>
        internal int Compare(MachineMap left, MachineMap right)
        {
            if (left.Id < right.Id)
            {
                return -1;
            }
            else if (left.Id > right.Id)
            {
                return 1;
            }

            return 0;
        }

        void IASTD2InspectionMap.GetMachines(out IMachineMap[] subject)
        {
            if (m_Machines == null) throw new Astd2InspectionFileException("ErrorNoMachinesInThisInspection");

            lock (m_Machines)
            {
                if (m_Machines.Count.Equals(0))
                {
                    subject = new MachineMap[0];
                }
                else
                {
                    // Sorts the shared list in place, so it stays in id order afterwards; ToArray
                    // returns a new array holding the same MachineMap objects.
                    m_Machines.Sort(Compare);
                    subject = m_Machines.ToArray();
                }
            }
        }
        #endregion

        #region IASTD2InspectionMap Transaction Members

        /// <summary>
        /// Preset* calls only store a value and mark it set; they do not check which record is
        /// open, so they belong between a Begin* and its Commit*.
        /// </summary>
        void IASTD2InspectionMap.PresetMachine(ushort MachineId)
        {
            m_MachineId = MachineId;
            m_bMachineIdSet = true;
        }

        void IASTD2InspectionMap.PresetPoint(ushort PointId)
        {
            m_PointId = PointId;
            m_bPointIdSet = true;
        }

        void IASTD2InspectionMap.PresetPointSuffix(ref string pointSuffix)
        {
            m_PointSuffix = pointSuffix;
            m_bPointSuffSet = true;
        }

        void IASTD2InspectionMap.PresetDirection(ushort Direction)
        {
            m_MeasureDirection = Direction;
            m_bMeasureDirectionSet = true;
        }

        void IASTD2InspectionMap.PresetMinInt(int MinInt)
        {
            m_MinInt = MinInt;
            m_bMinIntSet = true;
        }

        void IASTD2InspectionMap.PresetMaxInt(int MaxInt)
        {
            m_MaxInt = MaxInt;
            m_bMaxIntSet = true;
        }
        #endregion

        /// <summary>
        /// Clears only the flags; the values remain but count as unset until preset again.
        /// </summary>
        private void ResetTransStmt()
        {
            m_bMinIntSet = false;
            m_bMaxIntSet = false;

            m_bMachineIdSet = false;
            m_bPointIdSet = false;
            m_bPointSuffSet = false;
            m_bMeasureDirectionSet = false;
        }
    }
}
