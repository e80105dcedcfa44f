/*
 * Loads rotation values once per instance from the database for a list of machine events or
 * machines, and serves them grouped by machine event ID. The first call to either getter runs
 * LoadCache, which runs two queries in turn and fills two dictionaries. The first query takes
 * values of measurements whose parameter setting has SIGNAL_TYPE_ID 5, leaving out any measurement
 * listed as a TACHO_MEAS_ID in the vibro-to-tacho link table. LoadExtendedCache then loads exactly
 * those linked tacho measurements, each paired with its vibro measurement. Once m_CacheLoaded is
 * true, the getters read only the dictionaries, so any connection passed to later calls is not
 * used.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Zenledor.DomainObjects;
using System.Data;

namespace Zenledor.VDESrv
{
    class CacheForRotations
    {
        /// <summary>
        /// IDs that make up the WHERE filter of both queries. They are read as machine event IDs or
        /// as machine IDs, depending on m_IsMachineEventIDs.
        /// </summary>
        private readonly List<Guid> m_IdList;
        private readonly bool m_IsMachineEventIDs;
        /// <summary>
        /// Set only after both loads return, so an exception from either query leaves it false.
        /// </summary>
        private bool m_CacheLoaded = false;
        /// <summary>
        /// Rows from the first query, keyed by machine event ID. Each entry has
        /// VibroChannelSettingID set to Guid.Empty and VibroPointNumber set to -1.
        /// </summary>
        private readonly Dictionary<Guid, List<RotationIds>> m_RotationIds = new Dictionary<Guid, List<RotationIds>>();
        /// <summary>
        /// Rows from the extended query, keyed by machine event ID. Each entry carries the linked
        /// vibro channel setting and point number.
        /// </summary>
        private readonly Dictionary<Guid, List<RotationIds>> m_ExtendedRotationIds = new Dictionary<Guid, List<RotationIds>>();

        /// <summary>
        /// Stores the caller's list reference, not a copy. Changes the caller makes to the list
        /// before the first getter call are still seen by the queries.
        /// </summary>
        public CacheForRotations(List<Guid> Idlist, bool isMachineEventIDs)
        {
            m_IdList = Idlist;
            m_IsMachineEventIDs = isMachineEventIDs;
        }

        /// <summary>
        /// One cached row: the rotation channel setting, an optional linked vibro channel setting,
        /// the unit, the value and the vibro point number.
        /// </summary>
        public class RotationIds
        {
            public Guid ChannelSettingID;
            public Guid VibroChannelSettingID;
            public UnitTypes UnitType;
            public Single Value;        
            public int VibroPointNumber;
        }

        /// <summary>
        /// Runs the one-time load, then returns the cached list for eventID. An event with no rows
        /// gets a new empty list, while a found list is the cached instance itself, so changing it
        /// changes the cache.
        /// </summary>
        public List<RotationIds> GetRotationValues(SQLTransactConnection trsConnection, Guid eventID)
        {
            LoadCache(trsConnection);
            List<RotationIds> FoundRotationIds;
            if (m_RotationIds.TryGetValue(eventID, out FoundRotationIds))
                return FoundRotationIds;
            else
                return new List<RotationIds>();
        }

        /// <summary>
        /// Works like GetRotationValues but reads the extended dictionary.
        /// </summary>
        public List<RotationIds> GetExtendedRotationValues(SQLTransactConnection trsConnection, Guid eventID)
        {
            LoadCache(trsConnection);
            List<RotationIds> FoundRotationIds;
            if (m_ExtendedRotationIds.TryGetValue(eventID, out FoundRotationIds))
                return FoundRotationIds;
            else
                return new List<RotationIds>();
        }

        /// <summary>
        /// Column ordinals for the first query's SELECT list. They must stay in the same order as
        /// the columns in that SQL.
        /// </summary>
        enum SelectRotationDataIndexes : int
        {
            MachineEventID = 0,
            ChannelSettingID = 1,
            Value = 2,
            UnitTypeID = 3
        }

        /// <summary>
        /// Column ordinals for the extended query. TachoChannelID is CS.CHANNEL_SETTING_ID from the
        /// tacho measurement's point, and VibroChannelID is MS.CHANNEL_SETTING_ID of the vibro
        /// measurement.
        /// </summary>
        enum SelectExtendedRotationDataIndexes : int
        {
            MachineEventID = 0,
            TachoChannelID = 1,
            VibroChannelID = 2,
            Value = 3,
            UnitTypeID = 4,
            VibroPointNumber = 5
        }

        private void LoadCache(SQLTransactConnection trsConnection)
        {
            if (m_CacheLoaded)
                return;

            StringBuilder sqlEvents = new StringBuilder();// идентификаторы событий
            SqlDataReader TmpDataReader = null;
            SqlCommand cmd = null;

            // Joins one condition per ID with OR. For example, two IDs a and b in machine-event
            // mode give "ME.MACHINE_EVENT_ID = ('a') OR ME.MACHINE_EVENT_ID = ('b')".
            // ToString("D") writes each GUID in its hyphenated form.
            if (m_IdList.Count > 0)
            {
                for (int i = 0; i < m_IdList.Count; i++)
                {
                    if (i > 0)
                        sqlEvents.Append(" OR ");

                    string condStr = m_IsMachineEventIDs ?
                        String.Format("ME.MACHINE_EVENT_ID = ('{0}')", m_IdList[i].ToString("D")):
                        String.Format("ME.MACHINE_ID = ('{0}')", m_IdList[i].ToString("D"));
                     
                    sqlEvents.Append(condStr);
                }
            }
            else
                sqlEvents.Append("0 = 1");  // в запросе будет присутствовать заведомо ложное условие, т.к. sqlEvents должен быть заполнен

            // Извлечение служебных данных по сохраняемым событиям (агрегатам)
            string sql =
                @"
                SELECT
	               M.MACHINE_EVENT_ID, M.CHANNEL_SETTING_ID, PV.VALUE, PS.UNIT_TYPE_ID
                FROM
	               TPARAM_VALUES PV
		               JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
                       JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID
		               JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 5
                WHERE  (" + sqlEvents.ToString() + ") AND M.MEASUREMENT_ID NOT IN (SELECT TACHO_MEAS_ID FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS)";

            // The NOT IN subquery keeps linked tacho measurements out of this result, because
            // LoadExtendedCache loads them. This way a tacho measurement lands in only one of the
            // two dictionaries.
            try
            {
                cmd = trsConnection.CreateCommand(sql);

                TmpDataReader = cmd.ExecuteReader();
                while (TmpDataReader.Read())
                {
                    Guid MachineEventId = TmpDataReader.GetGuid((int)SelectRotationDataIndexes.MachineEventID);

                    RotationIds rotationIds = new RotationIds();
                    // Rows with a NULL channel setting are skipped, so an event whose rows are all
                    // NULL gets no entry. UnitTypeID and Value are read without a NULL check.
                    if (!TmpDataReader.IsDBNull((int)SelectRotationDataIndexes.ChannelSettingID))
                    {
                        rotationIds.ChannelSettingID = TmpDataReader.GetGuid((int)SelectRotationDataIndexes.ChannelSettingID);
                        rotationIds.UnitType = (UnitTypes)TmpDataReader.GetInt32((int)SelectRotationDataIndexes.UnitTypeID);
                        rotationIds.Value = TmpDataReader.GetFloat((int)SelectRotationDataIndexes.Value);
                        // These two values mark the entry as not linked to any vibro channel.
                        rotationIds.VibroChannelSettingID = Guid.Empty;
                        rotationIds.VibroPointNumber = -1;

                        List<RotationIds> FoundRotationIds;
                        // The first row for an event creates and registers its list; later rows
                        // for that event append to it.
                        if (!m_RotationIds.TryGetValue(MachineEventId, out FoundRotationIds))
                        {
                            FoundRotationIds = new List<RotationIds>();
                            m_RotationIds.Add(MachineEventId, FoundRotationIds);
                        }

                        FoundRotationIds.Add(rotationIds);
                    }
                }
            }
            finally
            {
                // Runs on success and on failure. On failure the exception still propagates, which
                // skips LoadExtendedCache and leaves m_CacheLoaded false.
                if (TmpDataReader != null)
                {
                    TmpDataReader.Close();
                    TmpDataReader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
            }

            // The extended load runs only after the first query has succeeded. The flag is set
            // only once both loads have finished.
            LoadExtendedCache(trsConnection);
            m_CacheLoaded = true;
        }

        // Извлечение служебных данных по сохраняемым событиям (агрегатам)
        private void LoadExtendedCache(SQLTransactConnection trsConnection)
        {
            // Builds the same OR filter as LoadCache, or "0 = 1" for an empty ID list, which
            // matches no rows.
            StringBuilder sqlEvents = new StringBuilder();// идентификаторы событий
            SqlDataReader TmpDataReader = null;
            SqlCommand cmd = null;

            if (m_IdList.Count > 0)
            {
                for (int i = 0; i < m_IdList.Count; i++)
                {
                    if (i > 0)
                        sqlEvents.Append(" OR ");

                    string condStr = m_IsMachineEventIDs ?
                            String.Format("ME.MACHINE_EVENT_ID = ('{0}')", m_IdList[i].ToString("D")) :
                            String.Format("ME.MACHINE_ID = ('{0}')", m_IdList[i].ToString("D"));

                    sqlEvents.Append(condStr);
                }
            }
            else
                sqlEvents.Append("0 = 1");  // в запросе будет присутствовать заведомо ложное условие, т.к. sqlEvents должен быть заполнен

            // Each vibro measurement MS is joined to its linked tacho measurement MS2 in the same
            // machine event. The value comes from the tacho measurement, the channel settings come
            // from the tacho point's point setting, and the point number comes from the vibro
            // point. DISTINCT drops repeated rows produced by the joins. Unlike the first query,
            // this one has no signal type filter.
            string sql = @"
                SELECT DISTINCT
                    MS.MACHINE_EVENT_ID, CS.CHANNEL_SETTING_ID, MS.CHANNEL_SETTING_ID, 
                    PV.VALUE, PS.UNIT_TYPE_ID, P2.POINT_NUMBER
                FROM
                    TMEASUREMENTS MS 
                    INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = MS.MACHINE_EVENT_ID 
                    INNER JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.VIBRO_MEAS_ID = MS.MEASUREMENT_ID 
                    INNER JOIN TMEASUREMENTS MS2 ON MS2.MACHINE_EVENT_ID = MS.MACHINE_EVENT_ID 
                        AND MS2.MEASUREMENT_ID = VTL.TACHO_MEAS_ID 
                    INNER JOIN TPOINT P ON P.POINT_ID = MS2.POINT_ID 
                    INNER JOIN TPOINT P2 ON P2.POINT_ID = MS.POINT_ID 
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = VTL.TACHO_MEAS_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON MS2.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE " + sqlEvents.ToString();

            try
            {
                cmd = trsConnection.CreateCommand(sql);

                TmpDataReader = cmd.ExecuteReader();
                while (TmpDataReader.Read())
                {
                    Guid MachineEventId = TmpDataReader.GetGuid((int) SelectExtendedRotationDataIndexes.MachineEventID);

                    RotationIds rotationIds = new RotationIds();
                    // No column is checked for NULL here. A NULL in any selected column makes the
                    // typed getter throw, which aborts the whole load.
                    rotationIds.ChannelSettingID = TmpDataReader.GetGuid((int) SelectExtendedRotationDataIndexes.TachoChannelID);
                    rotationIds.VibroChannelSettingID = TmpDataReader.GetGuid((int) SelectExtendedRotationDataIndexes.VibroChannelID);
                    rotationIds.UnitType = (UnitTypes) TmpDataReader.GetInt32((int) SelectExtendedRotationDataIndexes.UnitTypeID);
                    rotationIds.Value = TmpDataReader.GetFloat((int) SelectExtendedRotationDataIndexes.Value);
                    rotationIds.VibroPointNumber = TmpDataReader.GetInt32((int)SelectExtendedRotationDataIndexes.VibroPointNumber);

                    List<RotationIds> FoundRotationIds;
                    // Groups rows by machine event ID in the same way as the first load.
                    if (!m_ExtendedRotationIds.TryGetValue(MachineEventId, out FoundRotationIds))
                    {
                        FoundRotationIds = new List<RotationIds>();
                        m_ExtendedRotationIds.Add(MachineEventId, FoundRotationIds);
                    }

                    FoundRotationIds.Add(rotationIds);
                }
            }
            finally
            {
                // Closes the reader before disposing the command, on both success and failure.
                if (TmpDataReader != null)
                {
                    TmpDataReader.Close();
                    TmpDataReader.Dispose();
                }
                if (cmd != null)
                    cmd.Dispose();
            }
        }
    }
}
