/*
 * Builds a pair of gearing lists for each point setting of one element placed in one machine: one
 * list from machine-level settings, one from element model settings. DoExecute calls
 * GetElementGearings, which queries the element model gearings of the machine's points. It then
 * calls GetMachineGearings, which returns an empty dictionary, and merges both results into
 * m_Result keyed by point setting ID. In every pair the Key holds the machine list and the Value
 * the element list, so with the empty machine source each Key is null. GetResult returns the
 * merged dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Data;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Получение типовых настроек передач агрегата
    /// </summary>
    internal sealed class GetMachineGearingsOperation : BaseOperation
    {
        #region Переменные

        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;
        /// <summary>
        /// Point setting ID → (machine-level gearings, element-level gearings); a side is null when
        /// only the other source has that ID.
        /// </summary>
        private readonly Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> m_Result =
            new Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>>();

        #endregion

        #region Конструктор

        /// <summary>
        /// Sets operation name, structure-read action, block state and SQL use, and keeps both IDs
        /// for the query.
        /// </summary>
        public GetMachineGearingsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID, Guid machineElementID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("GetMachineGearingsOperation");
            this.m_OperationAction = OperationActionType.StructRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            this.m_CurrentHandler.Rights = ReqRights.S;
            this.m_UseSQL = true;
            this.m_MachineID = machineID;
            this.m_MachineElementID = machineElementID;
        }

        #endregion

        #region Вспомогательные функции

        /// <summary>
        /// Получает модельные настройки передач точек элемента.
        /// </summary>
        /// <param name="result">Результат выполнения</param>
        private void GetElementGearings(out Dictionary<Guid, List<GearingDO>> result)
        {
            result = new Dictionary<Guid, List<GearingDO>>();
            SqlCommand sqlCmd = null;
            SqlDataReader dataReader = null;

            try
            {
                // Guid.Empty marks that no row has been read yet.
                Guid prevPointSettingID = Guid.Empty;
                List<GearingDO> gearings = new List<GearingDO>();

                // The query follows machine → element-in-machine setting → point links → point →
                // point setting, then the gearing links. Rows are sorted by POINT_NUMBER, not by
                // POINT_SETTING_ID, so the grouping below relies on rows of one point setting
                // sorting next to each other. A setting that reappears after another makes
                // result.Add throw ArgumentException.
                sqlCmd = new SqlCommand(@"
                SELECT 
                    PS.POINT_SETTING_ID, 
                    GS.GEARING_NAME, GS.TEETH_NUMBER, 
                    RS.ROTATION_NUMBER 
                FROM TMACHINES M
                    -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                    INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    --НАСТРОЙКИ ЗУБЧАТОГО ЗАЦЕПЛЕНИЯ НА ЭЛЕМЕНТЕ
                    JOIN TEM_POINT_GEARING_SETTINGS_LINKS EM_GS ON EM_GS.POINT_SETTING_ID = PS.POINT_SETTING_ID 
                    JOIN TGEARINGS_SETTINGS GS ON GS.GEARING_SETTING_ID = EM_GS.GEARING_SETTING_ID 
                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_GS.ROTATION_SETTING_ID
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID
                ORDER BY P.POINT_NUMBER", m_SQLConnection);

                // 0 removes the command time limit.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                sqlCmd.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", m_MachineElementID);
                dataReader = sqlCmd.ExecuteReader();

                while (dataReader.Read())
                {
                    Guid pointSettingID = (Guid)dataReader["POINT_SETTING_ID"];

                    // Same grouping as the element operations: a change of ID stores the finished
                    // list under the previous ID and starts a new list.
                    if (Guid.Empty == prevPointSettingID)
                        prevPointSettingID = pointSettingID;
                    else if (prevPointSettingID != pointSettingID)
                    {
                        result.Add(prevPointSettingID, gearings);

                        prevPointSettingID = pointSettingID;
                        gearings = new List<GearingDO>();
                    }

                    GearingDO newGear = new GearingDO();
                    ((Description)newGear.Properties).Name = (string)dataReader["GEARING_NAME"];
                    newGear.Properties.TeethNumber = (int)dataReader["TEETH_NUMBER"];
                    if (!(dataReader["ROTATION_NUMBER"] is DBNull))
                        newGear.RotationNumber = (int)dataReader["ROTATION_NUMBER"];
                    gearings.Add(newGear);
                }

                // Stores the final group; nothing is added when the query returned no rows.
                if (Guid.Empty != prevPointSettingID && !result.ContainsKey(prevPointSettingID))
                    result.Add(prevPointSettingID, gearings); // последняя точка
            }
            catch (Exception ex)
            {
                // An error here is reported and wrapped, then reported a second time by
                // DoExecute's catch before it propagates.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                if (sqlCmd != null)
                {
                    sqlCmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Возвращает пустой набор настроек передач точек агрегата
        /// </summary>
        /// <param name="result">Результат выполнения</param>
        private void GetMachineGearings(out Dictionary<Guid, List<GearingDO>> result)
        {
            // Always empty, so the second loop in DoExecute adds nothing.
            result = new Dictionary<Guid, List<GearingDO>>();
        }

        #endregion

        #region BaseOperation implementation

        public override void DoExecute()
        {
            try
            {
                Dictionary<Guid, List<GearingDO>> elementSettings;
                Dictionary<Guid, List<GearingDO>> machineSettings;
                GetElementGearings(out elementSettings);
                GetMachineGearings(out machineSettings);
                List<GearingDO> mms, ems;
                KeyValuePair<List<GearingDO>, List<GearingDO>> kvp;

                // First pass covers every element point setting. Here mms holds the element list
                // and ems the machine list for the same ID, or null.
                foreach (Guid id in elementSettings.Keys)
                {
                    mms = elementSettings[id];
                    ems = null;
                    if (machineSettings.ContainsKey(id))
                        ems = machineSettings[id];

                    // Key = machine list, Value = element list; for example, element settings
                    // {A→[g1]} give A→(null, [g1]).
                    kvp = new KeyValuePair<List<GearingDO>, List<GearingDO>>(ems, mms);
                    this.m_Result.Add(id, kvp);
                }

                List<GearingDO> mms2, ems2;
                KeyValuePair<List<GearingDO>, List<GearingDO>> kvp2;

                // Second pass adds point settings found only at machine level, again with Key =
                // machine list and Value = element list or null. IDs added in the first pass are
                // skipped, and for a shared ID both passes would build the same pair.
                foreach (Guid id in machineSettings.Keys)
                {
                    mms2 = machineSettings[id];
                    ems2 = null;
                    if (elementSettings.ContainsKey(id))
                        ems2 = elementSettings[id];

                    kvp2 = new KeyValuePair<List<GearingDO>, List<GearingDO>>(mms2, ems2);

                    if (!this.m_Result.ContainsKey(id))
                        this.m_Result.Add(id, kvp2);
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // A bare throw rethrows the original exception with its stack trace, without the
                // wrapping used in GetElementGearings.
                throw;
            }
        }

        /// <summary>
        /// Returns the merged dictionary itself and always reports success.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = this.m_Result;
            return true;
        }

        #endregion
    }
}
