/*
 * Fills caller-supplied export caches, one per measurement ID, from a single prepared query. For
 * each ID the query returns one or more rows: the measurement's wave data and machine event are
 * repeated in every row, and each row may also carry one joined tacho measurement, its speed value
 * and matching synchronisation data. GetCacheItem builds the item from the first row, then adds
 * deduplicated sync data and one speed per tacho point from every row. Two dictionaries are reused
 * and cleared for each ID. A speed whose unit cannot be converted to RPM throws VDSrvException,
 * and items added before that stay in the caller's collection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VdeMath;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// For rotation and syncro wave exporting
    /// </summary>
    public class RotationCache
    {
        /// <summary>
        /// Tacho point number; GetCacheItem uses it as the key, so each cache item holds at most
        /// one speed per point.
        /// </summary>
        public int PointNumber;
        /// <summary>
        /// Speed converted by GetCacheItem, which also sets UnitType to RPM; the None default
        /// remains only on instances built elsewhere.
        /// </summary>
        public float Value;
        public UnitTypes UnitType = UnitTypes.None;
    }

    /// <summary>
    /// For exporting syncro waves
    /// </summary>
    public class SyncroCache
    {
        public Guid SyncDataID = Guid.Empty;
        /// <summary>
        /// Taken from the TIME_PRECISION column of the sync data row.
        /// </summary>
        public UInt32 Resolution;
        /// <summary>
        /// Zero when the joined row has no tacho point number.
        /// </summary>
        public Int32 TachoPointNumber;
        /// <summary>
        /// Raw SYNC_DATA bytes converted by CommonRoutines.ConvertToUInt32Array.
        /// </summary>
        public UInt32[] SyncData;
    }

    /// <summary>
    /// For curve and spectrum exports
    /// </summary>
    public class MachineEventCache
    {
        /// <summary>
        /// Built from the first row of a measurement's result; later rows do not change it.
        /// </summary>
        public Guid MachineEventID = Guid.Empty;
        public DateTime EventTime;
        public Guid MachineID = Guid.Empty;
    }

    /// <summary>
    /// For exporting 
    /// </summary>
    public class DataIDCacheItem
    {
        /// <summary>
        /// Shared event details; holds the event ID, time and machine ID of the measurement.
        /// </summary>
        public MachineEventCache MachineEvent;
        public Guid MeasurementID = Guid.Empty;
        public Guid DataID = Guid.Empty;
        public Guid PointID = Guid.Empty;
        public Guid ChannelID = Guid.Empty;
        public Guid ParameterID = Guid.Empty;
        public SignalTypes SignalType = SignalTypes.None;
        /// <summary>
        /// Both lists start empty; GetCacheItem keeps SyncData unique by SyncDataID and fills
        /// RotationData only after all rows of the measurement are read.
        /// </summary>
        public List<SyncroCache> SyncData = new List<SyncroCache>();
        public List<RotationCache> RotationData = new List<RotationCache>();
    }

    internal static class DataIDCache
    {
        /// <summary>
        /// Ordinals of the export query's columns; the order must match its SELECT list exactly.
        /// </summary>
        private enum ChackIdsIndexes
        {
            MeasurementID,
            DataID,
            MachineEventID,
            MachineID,
            PointID,
            ChannelID,
            ParameterID,
            EventTime,
            SignalType,
            SyncDataID,
            SyncData,
            TimePrecision,
            TachoPointNumber,
            Value,
            UnitTypeID,
            IndividualFreq
        }

        /// <summary>
        /// Adds one cache item per measurement ID that has wave data; the rows pair that
        /// measurement with the tacho measurements (signal type 5) of its machine event, plus their
        /// speed values and synchronisation data.
        /// </summary>
        public static void GetCacheItem(IEnumerable<Guid> ids, SqlConnection connection, RefTableUnits tunits, ICollection<DataIDCacheItem> items)
        {
            // MS2 rows are tacho measurements (signal type 5) with their point and parameter
            // value; the right outer join keeps the requested measurement MS even when no tacho
            // measurement joins, leaving the tacho columns NULL. A tacho measurement of the same
            // event joins only if it is linked to this measurement or has no link at all, and
            // INDIVIDUAL_FREQ is 1 exactly when it has a link. The inner join on TWAVE_DATA means
            // a measurement without wave data returns no rows.
            const string sCheckId = @"
SELECT
    MS.MEASUREMENT_ID,
	WD.WAVE_DATA_ID, ME.MACHINE_EVENT_ID, ME.MACHINE_ID,
    MS.POINT_ID, MS.CHANNEL_SETTING_ID, MS.PARAMETER_SETTING_ID,
    ME.EVENT_TIME, PS.SIGNAL_TYPE_ID, SD.SYNC_DATA_ID,
    SD.SYNC_DATA,
    SD.TIME_PRECISION,
	P.POINT_NUMBER AS TACHO_POINT_NUMBER,
	PV.VALUE,
	PS2.UNIT_TYPE_ID,
    CASE
        WHEN VTL.TACHO_MEAS_ID IS NULL THEN 0
        ELSE 1
    END AS INDIVIDUAL_FREQ

FROM TMEASUREMENTS MS2
INNER JOIN TPARAMETER_SETTINGS PS2 ON
    PS2.PARAMETER_SETTING_ID = MS2.PARAMETER_SETTING_ID	AND	PS2.SIGNAL_TYPE_ID = 5
INNER JOIN TPOINT P ON P.POINT_ID = MS2.POINT_ID
INNER JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = MS2.MEASUREMENT_ID
LEFT OUTER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.TACHO_MEAS_ID = MS2.MEASUREMENT_ID
RIGHT OUTER JOIN TMEASUREMENTS MS ON
    MS.MACHINE_EVENT_ID = MS2.MACHINE_EVENT_ID AND
    (MS.MEASUREMENT_ID = VTL.VIBRO_MEAS_ID OR VTL.TACHO_MEAS_ID IS NULL)
INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = MS.MACHINE_EVENT_ID 
INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = MS.PARAMETER_SETTING_ID
INNER JOIN TWAVE_DATA WD ON WD.MEASUREMENT_ID = MS.MEASUREMENT_ID 
LEFT OUTER JOIN TSYNC_DATA SD ON
    SD.WAVE_DATA_ID = WD.WAVE_DATA_ID AND MS2.POINT_ID = SD.TACHO_POINT_ID

WHERE MS.MEASUREMENT_ID = @MEASUREMENT_ID";

            // Reset to null at the start of each ID, so it tells whether that ID produced any row.
            DataIDCacheItem cacheItem = null;

            using (SqlCommand query = new SqlCommand(sCheckId, connection))
            {
                // Zero disables the client-side timeout, so a slow query is never cut off by the
                // client.
                query.CommandTimeout = 0;

                // The parameter is added and the command prepared once; only its value changes for
                // each ID.
                query.Parameters.Add("@MEASUREMENT_ID", System.Data.SqlDbType.UniqueIdentifier);
                query.Prepare();
                // Per-measurement state keyed by tacho point number; cleared before each ID.
                Dictionary<Int32, RotationCache> rotations = new Dictionary<int, RotationCache>();
                // Used as a set: the values are null and only the keys matter, marking points
                // whose speed came from an individually linked tacho row.
                Dictionary<Int32, object> syncro = new Dictionary<int, object>();
                foreach (System.Guid id in ids)
                {
                    query.Parameters[0].Value = id;

                    using (SqlDataReader reader = query.ExecuteReader())
                    {
                        cacheItem = null;
                        rotations.Clear();
                        syncro.Clear();

                        // A measurement with no rows leaves cacheItem null, and no item is added
                        // for it.
                        while (reader.Read())
                        {
                            Guid currentMeasurementID = reader.GetGuid((int)ChackIdsIndexes.MeasurementID);
                            Guid machineEventId = reader.GetGuid((int)ChackIdsIndexes.MachineEventID);
                            // The WHERE clause fixes MS, so measurement, wave data and event
                            // columns are the same in every row and only the first is used.
                            if (cacheItem == null)
                            {
                                MachineEventCache machineEvent = new MachineEventCache();
                                machineEvent.MachineEventID = machineEventId;
                                machineEvent.EventTime = reader.GetDateTime((int)ChackIdsIndexes.EventTime);
                                machineEvent.MachineID = reader.GetGuid((int)ChackIdsIndexes.MachineID); 

                                cacheItem = new DataIDCacheItem();
                                cacheItem.MachineEvent = machineEvent;
                                cacheItem.MeasurementID = currentMeasurementID;   
                                cacheItem.MachineEvent.MachineEventID = reader.GetGuid((int)ChackIdsIndexes.MachineEventID);
                                cacheItem.DataID = reader.GetGuid((int)ChackIdsIndexes.DataID);
                                cacheItem.MachineEvent.MachineID = reader.GetGuid((int)ChackIdsIndexes.MachineID);
                                cacheItem.PointID = reader.GetGuid((int)ChackIdsIndexes.PointID);
                                cacheItem.ChannelID = reader.GetGuid((int)ChackIdsIndexes.ChannelID);
                                cacheItem.ParameterID = reader.GetGuid((int)ChackIdsIndexes.ParameterID);
                                // SIGNAL_TYPE_ID is read as an integer and cast directly to the
                                // enum.
                                cacheItem.SignalType = (SignalTypes)reader.GetInt32((int)ChackIdsIndexes.SignalType);
                                cacheItem.MachineEvent.EventTime = reader.GetDateTime((int)ChackIdsIndexes.EventTime);
                            }

                            // SYNC_DATA is NULL when no sync row matched both the wave data and
                            // the tacho point.
                            if (!reader.IsDBNull((int)ChackIdsIndexes.SyncData))
                            {
                                SyncroCache syncroCache = new SyncroCache();
                                // TIME_PRECISION is read with GetInt32 and cast, so a negative
                                // stored value would wrap to a large unsigned number.
                                syncroCache.Resolution = (uint)reader.GetInt32((int)ChackIdsIndexes.TimePrecision);
                                syncroCache.TachoPointNumber = reader.IsDBNull((int)ChackIdsIndexes.TachoPointNumber) ? 0 : reader.GetInt32((int)ChackIdsIndexes.TachoPointNumber);
                                syncroCache.SyncDataID = reader.GetGuid((int)ChackIdsIndexes.SyncDataID);
                                syncroCache.SyncData = CommonRoutines.ConvertToUInt32Array(reader.GetSqlBinary((int)ChackIdsIndexes.SyncData).Value); 

                                // The same sync data row can come back once per joined speed
                                // value, so it is added only once by ID.
                                bool needToInsert = true;
                                // Linear scan by ID over the sync entries already collected for
                                // this measurement.
                                foreach (var syncItem in cacheItem.SyncData)
                                {
                                    if (syncroCache.SyncDataID == syncItem.SyncDataID)
                                    {
                                        needToInsert = false;
                                        break;
                                    }
                                }

                                if (needToInsert)
                                {
                                    cacheItem.SyncData.Add(syncroCache);
                                }
                            }

                            // A NULL tacho point number means the outer join found no tacho
                            // measurement for this row, so it carries no speed.
                            if (!reader.IsDBNull((int) ChackIdsIndexes.TachoPointNumber))
                            {
                                UnitTypes fromUnit = UnitTypes.RPM;
                                // The RPM initialiser is always overwritten by the UNIT_TYPE_ID of
                                // the tacho parameter setting.
                                fromUnit = (UnitTypes) reader.GetInt32((int) ChackIdsIndexes.UnitTypeID);
                                float fromValue = reader.GetFloat((int) ChackIdsIndexes.Value);
                                float toValue = fromValue;
                                // Speed is always stored in RPM; other units are converted, and
                                // anything that cannot be converted stops the whole export.
                                if (fromUnit != UnitTypes.RPM)
                                {
                                    bool isConvertable = tunits.IsUnitsConvertable(
                                        fromUnit,
                                        UnitTypes.RPM);

                                    if (isConvertable == false)
                                    {
                                        throw new VDSrvException(new Exception("IsUnitsConvertable = false"));
                                    }

                                    // The converted value comes back through the out argument, and
                                    // a nonzero return means failure.
                                    int result = FunctionCallWrapper.ConvertUnitValue(
                                        fromValue,
                                        (int) fromUnit,
                                        (int) UnitTypes.RPM,
                                        out toValue);

                                    if (result != 0)
                                    {
                                        // A failed conversion raises the same exception and
                                        // message as a non-convertible unit pair.
                                        throw new VDSrvException(new Exception("IsUnitsConvertable = false"));
                                    }
                                }

                                var cache = new RotationCache();
                                cache.PointNumber = reader.GetInt32((int) ChackIdsIndexes.TachoPointNumber);
                                cache.Value = toValue;
                                cache.UnitType = UnitTypes.RPM;

                                // Example for point 3: an unlinked row at 1200 RPM is stored
                                // first; a later linked row at 1180 RPM replaces it and marks
                                // point 3 in syncro; any further row for point 3 is then skipped.
                                bool isIndividualFreq = reader.GetInt32((int)ChackIdsIndexes.IndividualFreq) != 0;

                                // A second row for a point already seen is skipped, so the first
                                // speed wins, unless the later row is individually linked and no
                                // individually linked speed has been taken for that point yet.
                                if (rotations.ContainsKey(cache.PointNumber) && 
                                    (syncro.ContainsKey(cache.PointNumber) ||
                                    isIndividualFreq == false))
                                {
                                    continue;
                                }

                                rotations[cache.PointNumber] = cache;
                                if (isIndividualFreq)
                                {
                                    syncro[cache.PointNumber] = null;
                                }
                            }
                        }

                        // No row was read for this ID, so nothing is added for it.
                        if (cacheItem == null)
                        {
                            continue;
                        }

                        // One rotation entry per tacho point number, copied only after every row
                        // has been read.
                        foreach (var cache in rotations.Values)
                        {
                            cacheItem.RotationData.Add(cache);
                        }
                                                
                        // Items are added in the order of the ids sequence.
                        items.Add(cacheItem);
                    }
                }
            }
        }
    }
}
