/*
 * For one machine and one measurement point, reads the two channels in sync group 1 and a tacho
 * channel, using one of three SQL batches held as constants. Each public method runs its batch
 * with the stored connection, machine ID and point ID, fills a DataTable and copies the single
 * result row into out parameters. Every batch first resolves the point setting and element model.
 * It stops without a result set when no bearing link exists, then takes the first two matching
 * channels by channel number through a cursor, and then looks up the tacho channel. The methods
 * differ only in what they report: IDs, IDs plus a device channel number, or point numbers and
 * direction types.
 */
namespace Zenledor.VDESrv {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Zenledor.DomainObjects;

    /// <summary>   
    /// Получает конфигурацию сдвигов фаз для ДВ ППВ 
    /// </summary>
    sealed class GetShaftCLConfig
    {
        #region Fields

        private const string m_GetCLConfigArcTrend =
            @"
            DECLARE @EM_BS_BEARING_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ELEMENT_MODEL_IN_MM_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @POINT_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER

            DECLARE @CHANNEL1_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL2_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL1_AVERAGE_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL2_AVERAGE_ID UNIQUEIDENTIFIER
            DECLARE @AVERAGE_UNIT_TYPE_ID INT
            DECLARE @TACHO_CHANNEL_ID UNIQUEIDENTIFIER
            DECLARE @TACHO_UNIT_TYPE_ID INT
            
            SELECT
                @POINT_SETTING_ID = P.POINT_SETTING_ID,
                @ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            FROM TMACHINES M
            -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
            INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
            INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
            WHERE
                M.MACHINE_ID = @MACHINE_ID AND
                P.POINT_ID = @POINT_ID
            	
            SELECT 
                @EM_BS_BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID,
                @ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
            FROM
                TPOINT_SETTINGS(NOLOCK) PNTS
                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID
                LEFT JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
            WHERE
                PNTS.POINT_SETTING_ID = @POINT_SETTING_ID

            IF @EM_BS_BEARING_SETTING_ID IS NULL
                RETURN

            DECLARE INFO_CURSOR CURSOR FOR
                SELECT
                    CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID
                FROM
                    TPOINT P
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PCPL.PARAMETER_SETTING_ID
                WHERE
                    P.POINT_ID = @POINT_ID AND
                    CS.SYNCRO_GROUP_ID = 1 AND
                    PS.VALUE_TYPE_ID = 4 AND -- СРЕДНЕЕ
                    PS.UNIT_TYPE_ID IN (103, 113)
                ORDER BY
                    CS.CHANNEL_NUMBER

            OPEN INFO_CURSOR

            FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL1_ID, @CHANNEL1_AVERAGE_ID, @AVERAGE_UNIT_TYPE_ID
            IF @@FETCH_STATUS = 0
                FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL2_ID, @CHANNEL2_AVERAGE_ID, @AVERAGE_UNIT_TYPE_ID
            CLOSE INFO_CURSOR
            DEALLOCATE INFO_CURSOR

            SELECT
                @TACHO_CHANNEL_ID = RFL.CHANNEL_SETTING_ID,
                @TACHO_UNIT_TYPE_ID = PS.UNIT_TYPE_ID
            FROM TROTATION_FREQUENCY_LINKS RFL
            JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            WHERE 
                RFL.ELEMENT_MODEL_IN_MM_SETTING_ID = @ELEMENT_MODEL_IN_MM_SETTING_ID AND
                RFL.ROTATION_SETTING_ID = @ROTATION_SETTING_ID

            IF
                @CHANNEL1_ID IS NULL OR @CHANNEL2_ID IS NULL OR
                @CHANNEL1_AVERAGE_ID IS NULL OR @CHANNEL2_AVERAGE_ID IS NULL --OR
                --@TACHO_CHANNEL_ID IS NULL
                    RETURN

            SELECT
                @CHANNEL1_ID AS CHANNEL1_ID, @CHANNEL2_ID AS CHANNEL2_ID,
                @CHANNEL1_AVERAGE_ID AS CHANNEL1_AVERAGE_ID, @CHANNEL2_AVERAGE_ID AS CHANNEL2_AVERAGE_ID,
                @AVERAGE_UNIT_TYPE_ID AS AVERAGE_UNIT_TYPE_ID,
                ISNULL(@TACHO_CHANNEL_ID, '00000000-0000-0000-0000-000000000000') AS TACHO_CHANNEL_ID,
                ISNULL(@TACHO_UNIT_TYPE_ID, -1) AS TACHO_UNIT_TYPE_ID";

        /// <summary>
        /// Follows the same steps as the arc-trend batch, plus a LEFT JOIN to
        /// TONL_DEV_TACHO_CH_LINKS that adds the tacho's device channel number. The LEFT JOIN keeps
        /// the tacho row when no device link exists, and ISNULL then returns -1 for
        /// DEVICE_CHANNEL_NUMBER. If the tacho query matches several rows, the assigning SELECT
        /// leaves the variables holding values from one of them.
        /// </summary>
        private const string m_GetCLConfig32 =
            @"
            DECLARE @EM_BS_BEARING_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ELEMENT_MODEL_IN_MM_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @POINT_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER

            DECLARE @CHANNEL1_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL2_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL1_AVERAGE_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL2_AVERAGE_ID UNIQUEIDENTIFIER
            DECLARE @AVERAGE_UNIT_TYPE_ID INT
            DECLARE @TACHO_CHANNEL_ID UNIQUEIDENTIFIER
            DECLARE @TACHO_UNIT_TYPE_ID INT
            DECLARE @DEVICE_CHANNEL_NUMBER INT

            SELECT
                @POINT_SETTING_ID = P.POINT_SETTING_ID,
                @ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            FROM TMACHINES M
            -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
            INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
            INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
            WHERE
                M.MACHINE_ID = @MACHINE_ID AND
                P.POINT_ID = @POINT_ID
            	
            SELECT 
                @EM_BS_BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID,
                @ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
            FROM
                TPOINT_SETTINGS(NOLOCK) PNTS
                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID
                LEFT JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
            WHERE
                PNTS.POINT_SETTING_ID = @POINT_SETTING_ID

            IF @EM_BS_BEARING_SETTING_ID IS NULL
                RETURN

            DECLARE INFO_CURSOR CURSOR FOR
                SELECT
                    CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID
                FROM
                    TPOINT P
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PCPL.PARAMETER_SETTING_ID
                WHERE
                    P.POINT_ID = @POINT_ID AND
                    CS.SYNCRO_GROUP_ID = 1 AND
                    PS.VALUE_TYPE_ID = 4 AND -- СРЕДНЕЕ
                    PS.UNIT_TYPE_ID IN (103, 113)
                ORDER BY
                    CS.CHANNEL_NUMBER

            OPEN INFO_CURSOR

            FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL1_ID, @CHANNEL1_AVERAGE_ID, @AVERAGE_UNIT_TYPE_ID
            IF @@FETCH_STATUS = 0
                FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL2_ID, @CHANNEL2_AVERAGE_ID, @AVERAGE_UNIT_TYPE_ID
            CLOSE INFO_CURSOR
            DEALLOCATE INFO_CURSOR

            SELECT
                @TACHO_CHANNEL_ID = RFL.CHANNEL_SETTING_ID,
                @DEVICE_CHANNEL_NUMBER = DTC.CHANNEL_NUMBER,
                @TACHO_UNIT_TYPE_ID = PS.UNIT_TYPE_ID
            FROM TROTATION_FREQUENCY_LINKS RFL
            JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            LEFT JOIN TONL_DEV_TACHO_CH_LINKS DTC ON DTC.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
            WHERE 
                RFL.ELEMENT_MODEL_IN_MM_SETTING_ID = @ELEMENT_MODEL_IN_MM_SETTING_ID AND
                RFL.ROTATION_SETTING_ID = @ROTATION_SETTING_ID

            IF
                @CHANNEL1_ID IS NULL OR @CHANNEL2_ID IS NULL OR
                @CHANNEL1_AVERAGE_ID IS NULL OR @CHANNEL2_AVERAGE_ID IS NULL --OR
                --@TACHO_CHANNEL_ID IS NULL
                    RETURN

            SELECT
                @CHANNEL1_ID AS CHANNEL1_ID, @CHANNEL2_ID AS CHANNEL2_ID,
                @CHANNEL1_AVERAGE_ID AS CHANNEL1_AVERAGE_ID, @CHANNEL2_AVERAGE_ID AS CHANNEL2_AVERAGE_ID,
                @AVERAGE_UNIT_TYPE_ID AS AVERAGE_UNIT_TYPE_ID,
                ISNULL(@TACHO_CHANNEL_ID, '00000000-0000-0000-0000-000000000000') AS TACHO_CHANNEL_ID,
                ISNULL(@TACHO_UNIT_TYPE_ID, -1) AS TACHO_UNIT_TYPE_ID,
	            ISNULL(@DEVICE_CHANNEL_NUMBER, -1) AS DEVICE_CHANNEL_NUMBER";

        private const string m_GetCLConfig64 =
            @"
            DECLARE @EM_BS_BEARING_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ELEMENT_MODEL_IN_MM_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @POINT_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER

            DECLARE @CHANNEL1_POINT_NUMBER INT
            DECLARE @CHANNEL2_POINT_NUMBER INT
            DECLARE @CHANNEL1_DIRECTION_TYPE_ID INT
            DECLARE @CHANNEL2_DIRECTION_TYPE_ID INT
            DECLARE @AVERAGE_UNIT_TYPE_ID INT
            DECLARE @TACHO_UNIT_TYPE_ID INT
            DECLARE @NUMBER_TACHO_CHANNEL INT

            SELECT
                @POINT_SETTING_ID = P.POINT_SETTING_ID,
                @ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            FROM TMACHINES M
            -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
            INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
            INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
            INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
            WHERE
                M.MACHINE_ID = @MACHINE_ID AND
                P.POINT_ID = @POINT_ID
            	
            SELECT 
                @EM_BS_BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID,
                @ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
            FROM
                TPOINT_SETTINGS(NOLOCK) PNTS
                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID
                LEFT JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
            WHERE
                PNTS.POINT_SETTING_ID = @POINT_SETTING_ID

            IF @EM_BS_BEARING_SETTING_ID IS NULL
                RETURN

            DECLARE INFO_CURSOR CURSOR FOR
                SELECT
                    P.POINT_NUMBER, CS.DIRECTION_TYPE_ID, PS.UNIT_TYPE_ID
                FROM
                    TPOINT P
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PCPL.PARAMETER_SETTING_ID
                WHERE
                    P.POINT_ID = @POINT_ID AND
                    CS.SYNCRO_GROUP_ID = 1 AND
                    PS.VALUE_TYPE_ID = 4 AND -- СРЕДНЕЕ
                    PS.UNIT_TYPE_ID IN (103, 113)
                ORDER BY
                    CS.CHANNEL_NUMBER

            OPEN INFO_CURSOR

            FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL1_POINT_NUMBER, @CHANNEL1_DIRECTION_TYPE_ID, @AVERAGE_UNIT_TYPE_ID
            IF @@FETCH_STATUS = 0
                FETCH NEXT FROM INFO_CURSOR INTO @CHANNEL2_POINT_NUMBER, @CHANNEL2_DIRECTION_TYPE_ID, @AVERAGE_UNIT_TYPE_ID
            CLOSE INFO_CURSOR
            DEALLOCATE INFO_CURSOR

            SELECT
                @NUMBER_TACHO_CHANNEL = P.POINT_NUMBER,
                @TACHO_UNIT_TYPE_ID = PS.UNIT_TYPE_ID
            FROM TROTATION_FREQUENCY_LINKS RFL
            JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
            INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
            INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = CS.POINT_SETTING_ID
            INNER JOIN TPOINT P ON P.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
            WHERE 
                RFL.ELEMENT_MODEL_IN_MM_SETTING_ID = @ELEMENT_MODEL_IN_MM_SETTING_ID AND
                RFL.ROTATION_SETTING_ID = @ROTATION_SETTING_ID

            IF
                @CHANNEL1_POINT_NUMBER IS NULL OR @CHANNEL2_POINT_NUMBER IS NULL OR
                @CHANNEL1_DIRECTION_TYPE_ID IS NULL OR @CHANNEL2_DIRECTION_TYPE_ID IS NULL
                    RETURN

            SELECT
                @CHANNEL1_POINT_NUMBER AS CHANNEL1_POINT_NUMBER, @CHANNEL2_POINT_NUMBER AS CHANNEL2_POINT_NUMBER,
                @CHANNEL1_DIRECTION_TYPE_ID AS CHANNEL1_DIRECTION_TYPE_ID, @CHANNEL2_DIRECTION_TYPE_ID AS CHANNEL2_DIRECTION_TYPE_ID,
                @AVERAGE_UNIT_TYPE_ID AS AVERAGE_UNIT_TYPE_ID,
                ISNULL(@TACHO_UNIT_TYPE_ID, -1) AS TACHO_UNIT_TYPE_ID,
                ISNULL(@NUMBER_TACHO_CHANNEL, -1) AS NUMBER_TACHO_CHANNEL
            ";

        /// <summary>
        /// Connection shared by all three queries. It is not opened here; SqlDataAdapter.Fill opens
        /// a closed connection for the call and returns it to its former state.
        /// </summary>
        private readonly SqlConnection m_Connection;
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only stores its arguments. No query runs until one of the Get methods is called, and
        /// each call runs its batch anew.
        /// </summary>
        public GetShaftCLConfig(SqlConnection connection, Guid machineID, Guid pointID)
        {
            m_Connection = connection;
            m_MachineID = machineID;
            m_PointID = pointID;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Reports the two channel IDs, their average parameter IDs, the average unit type, and the
        /// tacho channel with its unit type. Every out is set to a default first, so the early
        /// return on an empty table still assigns each out parameter, as C# requires.
        /// </summary>
        public void GetConfigArcTrend(
            out bool configOk,
            out Guid channel1ID,
            out Guid channel2ID,
            out Guid channel1AverageID,
            out Guid channel2AverageID,
            out UnitTypes averageUnitType,
            out Guid tachoChannelID,
            out UnitTypes tachoValueType)
        {
            channel1AverageID = Guid.Empty;
            channel2AverageID = Guid.Empty;
            averageUnitType = UnitTypes.Undefined;
            channel1ID = Guid.Empty;
            channel2ID = Guid.Empty;
            tachoChannelID = Guid.Empty;
            tachoValueType = UnitTypes.Undefined;
            configOk = false;

            // Command, adapter and table are disposed at the end of the call; the values handed
            // out are Guid structs, enums and ints, so none of them refers back to the table.
            using (SqlCommand cmd = new SqlCommand(m_GetCLConfigArcTrend, m_Connection))
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd))
            using (DataTable table = new DataTable())
            {
                // Zero removes the command timeout, so a slow batch blocks the caller until the
                // server finishes.
                cmd.CommandTimeout = 0;

                // AddWithValue infers the parameter type from the Guid values; the batch uses
                // @POINT_ID both in the point lookup and in the channel cursor.
                cmd.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                cmd.Parameters.AddWithValue("@POINT_ID", this.m_PointID);

                // Fill runs the whole batch; only the final SELECT produces a result set, because
                // every earlier SELECT just assigns variables.
                dataAdapter.Fill(table);
                
                // When the batch ends at a RETURN, no result set exists, so the table has no rows
                // and the caller gets the defaults with configOk false.
                if (table.Rows.Count == 0)
                {
                    return;
                }

                // The batch reaches its final SELECT only after checking the four channel values
                // for NULL, so these casts read non-null Guids from the single row.
                channel1ID = (Guid)table.Rows[0]["CHANNEL1_ID"];
                channel2ID = (Guid)table.Rows[0]["CHANNEL2_ID"];
                channel1AverageID = (Guid)table.Rows[0]["CHANNEL1_AVERAGE_ID"];
                channel2AverageID = (Guid)table.Rows[0]["CHANNEL2_AVERAGE_ID"];
                averageUnitType = (UnitTypes)table.Rows[0]["AVERAGE_UNIT_TYPE_ID"];
                // The tacho columns are not part of that check. With no rotation frequency link
                // the batch still returns a row, these two fields carry the ISNULL defaults, and
                // configOk still becomes true.
                tachoChannelID = (Guid)table.Rows[0]["TACHO_CHANNEL_ID"];
                tachoValueType = (UnitTypes)table.Rows[0]["TACHO_UNIT_TYPE_ID"];
                configOk = true;
            }
        }

        /// <summary>
        /// Works like GetConfigArcTrend, with the tacho's device channel number added;
        /// deviceChannelNumber is -1 both by default and when the tacho has no device link.
        /// </summary>
        public void GetConfig32(
            out bool configOk,
            out Guid channel1ID,
            out Guid channel2ID,
            out Guid channel1AverageID,
            out Guid channel2AverageID,
            out UnitTypes averageUnitType,
            out Guid tachoChannelID,
            out UnitTypes tachoValueType,
            out int deviceChannelNumber)
        {
            channel1AverageID = Guid.Empty;
            channel2AverageID = Guid.Empty;
            averageUnitType = UnitTypes.Undefined;
            channel1ID = Guid.Empty;
            channel2ID = Guid.Empty;
            tachoChannelID = Guid.Empty;
            tachoValueType = UnitTypes.Undefined;
            deviceChannelNumber = -1;
            configOk = false;

            using (SqlCommand cmd = new SqlCommand(m_GetCLConfig32, m_Connection))
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd))
            using (DataTable table = new DataTable())
            {
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                cmd.Parameters.AddWithValue("@POINT_ID", this.m_PointID);

                dataAdapter.Fill(table);
                // An empty table may mean a point outside the machine, no bearing link, or fewer
                // than two matching channels; the caller cannot tell these cases apart.
                if (table.Rows.Count == 0)
                {
                    return;
                }

                channel1ID = (Guid)table.Rows[0]["CHANNEL1_ID"];
                channel2ID = (Guid)table.Rows[0]["CHANNEL2_ID"];
                channel1AverageID = (Guid)table.Rows[0]["CHANNEL1_AVERAGE_ID"];
                channel2AverageID = (Guid)table.Rows[0]["CHANNEL2_AVERAGE_ID"];
                averageUnitType = (UnitTypes)table.Rows[0]["AVERAGE_UNIT_TYPE_ID"];
                tachoChannelID = (Guid)table.Rows[0]["TACHO_CHANNEL_ID"];
                tachoValueType = (UnitTypes)table.Rows[0]["TACHO_UNIT_TYPE_ID"];
                // DEVICE_CHANNEL_NUMBER is wrapped in ISNULL with -1 in SQL, so the int unboxing
                // always sees a number, even without a device link.
                deviceChannelNumber = (int)table.Rows[0]["DEVICE_CHANNEL_NUMBER"];
                configOk = true;
            }
        }

        /// <summary>
        /// Returns the two channels' point numbers and direction types and the tacho's point number
        /// instead of IDs; numeric outs that are never read stay at -1.
        /// </summary>
        public void GetConfig64(
            out bool configOk,
            out int channel1NumberPoint,
            out int channel2NumberPoint,
            out int channel1DirectionType,
            out int channel2DirectionType,
            out UnitTypes averageUnitType,
            out UnitTypes tachoValueType,
            out int numberTachoChannel)
        {
            channel1NumberPoint = -1;
            channel2NumberPoint = -1;
            channel1DirectionType = -1;
            channel2DirectionType = -1;
            averageUnitType = UnitTypes.Undefined;
            tachoValueType = UnitTypes.Undefined;
            numberTachoChannel = -1;
            configOk = false;

            using (SqlCommand cmd = new SqlCommand(m_GetCLConfig64, m_Connection))
            using (SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd))
            using (DataTable table = new DataTable())
            {
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                cmd.Parameters.AddWithValue("@POINT_ID", this.m_PointID);

                dataAdapter.Fill(table);
                if (table.Rows.Count == 0)
                {
                    return;
                }

                // Values arrive in CHANNEL_NUMBER order from the cursor, so channel1 is the
                // channel with the lower number of the first two matching rows.
                channel1NumberPoint = (int)table.Rows[0]["CHANNEL1_POINT_NUMBER"];
                channel2NumberPoint = (int)table.Rows[0]["CHANNEL2_POINT_NUMBER"];
                channel1DirectionType = (int)table.Rows[0]["CHANNEL1_DIRECTION_TYPE_ID"];
                channel2DirectionType = (int)table.Rows[0]["CHANNEL2_DIRECTION_TYPE_ID"];
                averageUnitType = (UnitTypes)table.Rows[0]["AVERAGE_UNIT_TYPE_ID"];
                tachoValueType = (UnitTypes)table.Rows[0]["TACHO_UNIT_TYPE_ID"];
                // NUMBER_TACHO_CHANNEL and TACHO_UNIT_TYPE_ID are -1 when no rotation frequency
                // channel is linked, yet configOk is still set to true below.
                numberTachoChannel = (int)table.Rows[0]["NUMBER_TACHO_CHANNEL"];
                configOk = true;
            }
        }

        #endregion Methods
    }
}
