/*
 * Reports which kinds of additional recorded data exist for one machine and measurement point. A
 * single SQL batch checks for five kinds of machine event. DoExecute runs that batch on the
 * inherited connection and copies the five 0/1 columns of its single row into the result object.
 * GetResult then hands that object back to the caller.
 */
using System;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    internal sealed class GetPointExistingAdditionalDataOperation : BaseOperation
    {
        /// <summary>
        /// Every flag starts at 0 and becomes 1 only when an EXISTS finds a matching event row
        /// joined to a measurement. The OR clause on POINT_ID lets one fixed literal value match
        /// measurements of every point on the machine. DEVICE_APF accepts either of two event
        /// types. The final SELECT of variables returns exactly one row, even when nothing matches.
        /// </summary>
        private const string m_QueryGetDataExisting = @"
            DECLARE @TREND24 INT
            DECLARE @BLACKBOX INT
            DECLARE @DEVICE_APF INT
            DECLARE @LONG_SIGNAL INT
            DECLARE @BUMP_TEST INT
            SET @TREND24 = 0
            SET @BLACKBOX = 0
            SET @DEVICE_APF = 0
            SET @LONG_SIGNAL = 0
            SET @BUMP_TEST = 0


            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND ME.TYPE_EVENT_ID = 6 --ВЫПОЛНЕНО СОХРАНЕНИЕ СУТОЧНОГО ТРЕНДА ПАРАМЕТРОВ АГРЕГАТА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @TREND24 = 1
            END

            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND ME.TYPE_EVENT_ID = 7 --ВЫПОЛНЕНА ЗАПИСЬ ВЫБЕГА АГРЕГАТА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @BLACKBOX = 1
            END

            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND ME.TYPE_EVENT_ID = 7 --ВЫПОЛНЕНА ЗАПИСЬ ВЫБЕГА АГРЕГАТА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @BLACKBOX = 1
            END

            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND ME.TYPE_EVENT_ID = 10 --ВЫПОЛНЕНА ЗАПИСЬ ДЛИННОГО СИГНАЛА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @LONG_SIGNAL = 1
            END

            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND (ME.TYPE_EVENT_ID = 11 or ME.TYPE_EVENT_ID = 12) --РАЗГОН\ВЫБЕГ ИЗ ПОРТАТИВНОГО ПРИБОРА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @DEVICE_APF = 1
            END

            IF EXISTS(
	            SELECT *
	            FROM TMACHINE_EVENTS ME
	            INNER JOIN TMEASUREMENTS MS ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	            WHERE
		            ME.MACHINE_ID = @MACHINE_ID
		            AND ME.TYPE_EVENT_ID = 13 --ВЫПОЛНЕНА ЗАПИСЬ УДАРНОГО ТЕСТА
		            AND (MS.POINT_ID = @POINT_ID OR @POINT_ID = '00000000-0000-0000-0000-000000000000')
            )
            BEGIN
	            SET @BUMP_TEST = 1
            END

            SELECT @TREND24 AS TREND24, @BLACKBOX as BLACKBOX, @LONG_SIGNAL as LONG_SIGNAL, @DEVICE_APF as DEVICE_APF, @BUMP_TEST as BUMP_TEST";

        private readonly Guid m_MachineID;

        private readonly Guid m_PointID;

        /// <summary>
        /// Created once per operation, so GetResult returns this same instance whether or not
        /// DoExecute filled it.
        /// </summary>
        private readonly PointExistingAdditionalDataTypes m_Result = new PointExistingAdditionalDataTypes();

        public GetPointExistingAdditionalDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            :base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPointExistingAdditionalDataOperation");

            m_MachineID = machineID;
            m_PointID = pointID;

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            // DoExecute builds its command on m_SQLConnection, so this operation is marked as
            // using SQL.
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                command = new SqlCommand(m_QueryGetDataExisting, m_SQLConnection);
                // A timeout of 0 lets the batch of EXISTS scans run without an ADO.NET time limit.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@POINT_ID", m_PointID);

                reader = command.ExecuteReader();

                // No row leaves m_Result with the flags it was constructed with, and the method
                // ends without error.
                if (!reader.Read())
                    return;

                // Columns are read by name, so the order of the SELECT list does not matter.
                // Convert.ToBoolean maps the INT flags 1 to true and 0 to false, so TREND24 = 1
                // sets HaveFastTrendData.
                m_Result.HaveBlackBoxData = Convert.ToBoolean(reader["BLACKBOX"]);
                m_Result.HaveDeviceApfData = Convert.ToBoolean(reader["DEVICE_APF"]);
                m_Result.HaveFastTrendData = Convert.ToBoolean(reader["TREND24"]);
                m_Result.HaveLongSignalData = Convert.ToBoolean(reader["LONG_SIGNAL"]);
                m_Result.HaveBumpTestData = Convert.ToBoolean(reader["BUMP_TEST"]);
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names before it is wrapped,
                // so callers see only VDSrvException while the original is still passed inside it.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new VDSrvException(ex);
            }
            finally
            {
                // The reader is closed before the command is disposed. Both are null-checked
                // because either constructor call may have thrown before assignment.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                    command.Dispose();
            }

        }

        /// <summary>
        /// Always reports success and returns m_Result itself, not a copy.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }

    }
}
