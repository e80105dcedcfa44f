/*
 * Shared base for inspection importers. It holds the SQL transaction connection, the
 * DBMetaProvider used as import context, data finder and logger, the unit and direction reference
 * tables, the message writer and the wave-data manager. The constructor also reads from
 * TDB_WRITE_DATA_SETTINGS whether inspections on stopped machines should be written. Helpers pick
 * target units in the current notation and convert scalar and array values. Others group point
 * data by machine, collapse tacho channels by identifier, and compute event time ranges.
 * GetImportResults merges the writer's error and warning flags into the result.
 */
using System;
using System.Collections.Generic;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;
using Zenledor.VdeMath;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    abstract internal class ImporterBase
    {
        protected RefTableUnits m_RefTableUnits;
        protected RefTableDirections m_RefTableDirections;
        protected StoreInspectionResult m_Result;

        protected SQLTransactConnection m_dbConnection;
        protected IImportContext m_dbImportContext;
        protected IInspDataFinder m_dbDataFinder;
        protected IImportLogger m_dbImportLogger;
        protected MessageWriter m_MWriter;

        protected DBMetaProvider m_MetaProvider;
        protected StoreInspection2DBOperation m_ThisOperation;

        /// <summary>
        /// Only the keys matter: they name the Vibration, Acceleration and Velocity groups that
        /// FindUnitTypeVibro accepts, and the 0 values are never read.
        /// </summary>
        protected Dictionary<UnitGroups, int> m_VibroGroups = new Dictionary<UnitGroups, int>();

        /// <summary>
        /// These are the units of the ParamFromVibroGroup group in the notation current at
        /// construction; VectorConvertUnits leaves values in these units unconverted.
        /// </summary>
        readonly RefTableUnit[] m_ParamFromVibroGroupUnits;

        /// <summary>
        /// Мениджер файлов волн
        /// </summary>
        protected IFloatDataArrayFileManager m_WaveDataManager;

        /// <summary>
        /// The true initialiser is always overwritten by the constructor's query.
        /// </summary>
        readonly private bool m_WriteInspectionOnStoppedMachine = true;

        protected ImporterBase(SQLTransactConnection sqlConnection,
            DBMetaProvider dbMetaProvider, RefTableUnits refTableUnits, RefTableDirections refTableDirections,
            MessageWriter messageWriter, StoreInspection2DBOperation parentOperation,
            IFloatDataArrayFileManager waveDataManager)
        {
            m_WaveDataManager = waveDataManager;

            m_VibroGroups.Add(UnitGroups.Vibration, 0);
            m_VibroGroups.Add(UnitGroups.Acceleration, 0);
            m_VibroGroups.Add(UnitGroups.Velocity, 0);

            m_MetaProvider = dbMetaProvider;
            m_dbConnection = sqlConnection;
            m_dbImportContext = dbMetaProvider;
            m_dbDataFinder = dbMetaProvider;
            m_dbImportLogger = dbMetaProvider;

            m_RefTableUnits = refTableUnits;
            // The notation is read once here, so a later change of notation is not reflected in
            // this array.
            m_ParamFromVibroGroupUnits = m_RefTableUnits.GetUnits(m_RefTableUnits.GetCurrentNotation(), UnitGroups.ParamFromVibroGroup);
            m_RefTableDirections = refTableDirections;

            m_Result = new StoreInspectionResult();
            m_MWriter = messageWriter;
            m_ThisOperation = parentOperation;

            // If the settings table has no row, the query returns 1, so the default is true.
            // Otherwise ExecuteScalar returns the first column of the first row, and
            // Convert.ToBoolean maps 0 to false and any other number to true.
            using (var sqlCommand = m_dbConnection.CreateCommand(
                @"IF NOT EXISTS(SELECT WRITE_STOP_MACHINE_INSP FROM TDB_WRITE_DATA_SETTINGS)
                SELECT 1 AS WRITE_STOP_MACHINE_INSP
                ELSE SELECT WRITE_STOP_MACHINE_INSP FROM TDB_WRITE_DATA_SETTINGS"))
            {
                m_WriteInspectionOnStoppedMachine = Convert.ToBoolean(sqlCommand.ExecuteScalar());
            }
        }

        public bool WriteInspectionOnStoppedMachine
        {
            get
            {
                return m_WriteInspectionOnStoppedMachine;
            }
        }

        public StoreInspectionResult GetImportResults()
        {
            // Flags are only raised, never cleared. A flag already true in the result stays true,
            // and a false one takes the writer's current flag.
            if (m_Result.ErrorExists == false)
                m_Result.ErrorExists = m_MWriter.WasErrors;
            if (m_Result.WarningsExists == false)
                m_Result.WarningsExists = m_MWriter.WasWarnings;
            return m_Result;
        }

        /// <summary>
        /// Returns the source unit if it already belongs to the current notation. Otherwise it
        /// returns the first convertible unit in that notation that is also in a vibration group.
        /// Returns UnitTypes.Undefined when none is found.
        /// </summary>
        protected UnitTypes FindUnitTypeVibro(UnitTypes srcUnitType)
        {
            CalcNotations curNotation = m_RefTableUnits.GetCurrentNotation();
            UnitTypes resultUnitType = UnitTypes.Undefined;

            if (m_RefTableUnits.IsUnitNotation(curNotation, srcUnitType) == false)
            {
                List<UnitTypes> idsCandidateMeasuredUnits;
                m_RefTableUnits.ListOfConvertableUnits(srcUnitType, out idsCandidateMeasuredUnits);
                // Candidates are tried in list order. The first one in the current notation that
                // belongs to the Vibration, Acceleration or Velocity group wins; for example, a
                // candidate only in another group is skipped.
                for (int i = 0; i < idsCandidateMeasuredUnits.Count; i++)
                {
                    if (m_RefTableUnits.IsUnitNotation(curNotation, idsCandidateMeasuredUnits[i]))
                    {
                        var refTableUnitGroup = m_RefTableUnits.GetUnitGroups(idsCandidateMeasuredUnits[i]);
                        foreach (var item in refTableUnitGroup)
                        {
                            if (m_VibroGroups.ContainsKey(item.GroupId))
                            {
                                resultUnitType = idsCandidateMeasuredUnits[i];
                                return resultUnitType;
                            }
                        }
                    }
                }
            }
            else
            {
                resultUnitType = srcUnitType;
            }

            return resultUnitType;
        }

        /// <summary>
        /// Like FindUnitTypeVibro but without the group check: it returns the source unit if it is
        /// in the current notation, otherwise the first convertible unit that is, or Undefined if
        /// none is.
        /// </summary>
        protected UnitTypes FindUnitType(UnitTypes srcUnitType)
        {
            CalcNotations curNotation = m_RefTableUnits.GetCurrentNotation();
            UnitTypes resultUnitType = UnitTypes.Undefined;

            if (m_RefTableUnits.IsUnitNotation(curNotation, srcUnitType) == false)
            {
                List<UnitTypes> idsCandidateMeasuredUnits;
                m_RefTableUnits.ListOfConvertableUnits(srcUnitType, out idsCandidateMeasuredUnits);
                for (int i = 0; i < idsCandidateMeasuredUnits.Count; i++)
                {
                    if (m_RefTableUnits.IsUnitNotation(curNotation, idsCandidateMeasuredUnits[i]))
                    {
                        resultUnitType = idsCandidateMeasuredUnits[i];
                        break;
                    }
                }
            }
            else
            {
                resultUnitType = srcUnitType;
            }
            return resultUnitType;
        }

        /// <summary>
        /// Only rpm and hz count as tacho units.
        /// </summary>
        protected bool IsTacho(UnitTypes candidateMeasuredUnits)
        {
            return candidateMeasuredUnits == UnitTypes.rpm || candidateMeasuredUnits == UnitTypes.hz;
        }

        protected void GetEventTimeRange(List<IVibroPointData> vibroPoints, out System.DateTime begin, out System.DateTime end)
        {
            // Begin starts at MaxValue and end at MinValue, so with an empty list they come back
            // inverted, with begin later than end.
            begin = System.DateTime.MaxValue;
            end = System.DateTime.MinValue;
            foreach (IVibroPointData vibroData in vibroPoints)
            {
                if (vibroData.MeasurementTime < begin)
                {
                    begin = vibroData.MeasurementTime;
                }
                if (vibroData.MeasurementTime > end)
                {
                    end = vibroData.MeasurementTime;
                }
            }
        }

        /// <summary>
        /// Equal units and code-typed values are returned unchanged. A nonzero status from
        /// ConvertUnitValue gives 0f; otherwise the converted value is returned.
        /// </summary>
        protected float ScalarConvertUnits(float Value, UnitTypes srcUnit, UnitTypes dstUnit, ValueTypes vType)
        {
            if (srcUnit == dstUnit)
            {
                return Value;
            }
            else if (vType == ValueTypes.vtCode)
                return Value;

            float result;
            int intRes;
            if ((intRes = FunctionCallWrapper.ConvertUnitValue(Value, (int)srcUnit, (int)dstUnit, out result)) != 0)
            {
                return 0f;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Conversion happens in place in the given array. If either unit belongs to
        /// ParamFromVibroGroup, this returns true without touching the values. Equal units also
        /// skip the call, and only a nonzero status from ConvertUnitArray returns false.
        /// </summary>
        protected bool VectorConvertUnits(float[] values, UnitTypes srcUnit, UnitTypes dstUnit)
        {
            if (Array.Exists(m_ParamFromVibroGroupUnits, item => item.UnitID == srcUnit || item.UnitID == dstUnit))
            {
                return true;
            }

            if (srcUnit != dstUnit)
            {
                if (FunctionCallWrapper.ConvertUnitArray(values, values.Length, (int)srcUnit, (int)dstUnit, null, false) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Groups points by MachineID with keys in ascending order, keeping input order inside each
        /// list; it returns false only when the input array is empty.
        /// </summary>
        protected bool SeparatePoints4Machines(IVibroPointData[] vibroPoints,
            out SortedDictionary<System.UInt32, List<IVibroPointData>> machines2Points)
        {
            machines2Points = new SortedDictionary<uint, List<IVibroPointData>>();
            List<IVibroPointData> pointDataList;
            foreach (IVibroPointData vibroData in vibroPoints)
            {
                if (machines2Points.TryGetValue(vibroData.MachineID, out pointDataList) == false)
                {
                    pointDataList = new List<IVibroPointData>();
                    pointDataList.Add(vibroData);
                    machines2Points.Add(vibroData.MachineID, pointDataList);
                }
                else
                {
                    pointDataList.Add(vibroData);
                }
            }

            return machines2Points.Count > 0;
        }

        /// <summary>
        /// The first channel with a given identifier creates the entry. Later channels with the
        /// same identifier pass their time, value and unit to that entry's setters and set its
        /// validity to vdt_Unknown. Returns false only for an empty input list.
        /// </summary>
        protected bool AverageTachoChannels(List<IParameterChannelData> tachoChannels,
            out SortedDictionary<Guid, AveragedTachoChannelData> groupedTachoChannels)
        {
            groupedTachoChannels = new SortedDictionary<Guid, AveragedTachoChannelData>();
            AveragedTachoChannelData averagedTachoChannelData;
            foreach (IParameterChannelData tachoChannel in tachoChannels)
            {
                if (groupedTachoChannels.TryGetValue(tachoChannel.Properties.Identifier, out averagedTachoChannelData) == false)
                {
                    averagedTachoChannelData = new AveragedTachoChannelData(tachoChannel);
                    groupedTachoChannels.Add(tachoChannel.Properties.Identifier, averagedTachoChannelData);
                }
                else
                {
                    averagedTachoChannelData.MeasureTime = tachoChannel.MeasurementTime;
                    averagedTachoChannelData.Value = tachoChannel.FloatValue;
                    averagedTachoChannelData.Units = tachoChannel.Properties.UnitType;
                    averagedTachoChannelData.Validity = ValidityDataTypes.vdt_Unknown;
                }
            }

            return groupedTachoChannels.Count > 0;
        }

        /// <summary>
        /// Every validity value except vdt_Execute counts as valid.
        /// </summary>
        protected bool CheckValidity(ValidityDataTypes validity)
        {
            return validity != ValidityDataTypes.vdt_Execute;
        }
    }
}
