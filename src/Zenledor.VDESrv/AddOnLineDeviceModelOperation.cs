/*
 * Creates a new online device model in the database, links it to one machine model setting and
 * adds a default device row to each machine using that setting, all inside one SQL transaction.
 * The constructor records the target setting and the model data and marks the operation as a
 * structure write. DoExecute runs the inserts in order and either commits or rolls back, and
 * GetResult then reports the generated model identifier. The model's Identifier property is the
 * shared state: DoExecute assigns it, resets it to Guid.Empty on failure, and GetResult reads it
 * to signal success.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal sealed class AddOnLineDeviceModelOperation : BaseOperation
    {
        private readonly OnLineDeviceModelDO m_DeviceModel;
        private readonly Guid m_MachineModelId;

        /// <summary>
        /// The constructor only stores its inputs and sets how the operation blocks the structure
        /// and which rights it requests; no database work happens until DoExecute.
        /// </summary>
        public AddOnLineDeviceModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelId, OnLineDeviceModelDO deviceModel) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddOnLineDeviceOperation");
            m_MachineModelId = machineModelId;
            m_DeviceModel = deviceModel;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        #region Methods

        public override void DoExecute()
        {
            // The commands and the transaction start as null so that the catch and finally blocks
            // can tell which of them were actually created before a failure.
            SqlTransaction transaction = null;
            SqlCommand command = null;
            SqlCommand linkComand = null;
            try
            {
                // BeginTransaction needs m_SQLConnection to be open already; if it throws,
                // transaction stays null and the catch block skips Rollback.
                transaction = m_SQLConnection.BeginTransaction();
                #region DeviceModel insert

                command = new SqlCommand(
                    @"
                    INSERT INTO 
                        TONLINE_DEVICE_MODELS(ONLINE_DEVICE_MODEL_ID, DEVICE_TYPE_ID,
                            NAME, COMMENT,
                            VERSION, MANUFACTURER,
                            ORDER_NUMBER)
                    VALUES
                        (
                            @ID, @DEVICE_TYPE, 
                            @NAME, @COMMENT, 
                            @VERSION, @MANUFACTURER, 
                            @ORDER_NUMBER
                        )",
                    m_SQLConnection, transaction);
                // A timeout of zero means this command has no time limit.
                command.CommandTimeout = 0;

                // The fresh Guid is written back into the model object itself, so the caller's
                // object and GetResult both see the new key, and the link insert and the device
                // inserts reuse it.
                m_DeviceModel.Properties.Identifier = Guid.NewGuid();
                command.Parameters.AddWithValue("@ID", m_DeviceModel.Properties.Identifier);
                command.Parameters.AddWithValue("@DEVICE_TYPE", m_DeviceModel.Properties.DeviceType);
                command.Parameters.AddWithValue("@NAME", m_DeviceModel.Properties.Name);
                command.Parameters.AddWithValue("@COMMENT", m_DeviceModel.Properties.Comments);
                command.Parameters.AddWithValue("@VERSION", m_DeviceModel.Properties.Version);
                command.Parameters.AddWithValue("@MANUFACTURER", m_DeviceModel.Properties.Manufacturer);
                command.Parameters.AddWithValue("@ORDER_NUMBER", m_DeviceModel.Properties.OrderNumer);

                command.ExecuteNonQuery();
                #endregion

                #region Link device model to mm setting
                // The link row must be inserted before AddNewOnlineDeviceToMachines runs, because
                // its cursor finds machines only through this link table; without the link, no
                // device rows would be created.
                linkComand = new SqlCommand(
                    @"
                    INSERT INTO 
                        TONL_DEV_MODEL_MM_SETTING_LINKS (MACHINE_MODEL_SETTING_ID, ONLINE_DEVICE_MODEL_ID)
                    VALUES
                        (@MACHINE_MODEL_ID, @DEVICE_ID)",
                    m_SQLConnection, transaction);
                linkComand.CommandTimeout = 0;
                
                linkComand.Parameters.AddWithValue("@MACHINE_MODEL_ID", m_MachineModelId);
                linkComand.Parameters.AddWithValue("@DEVICE_ID", m_DeviceModel.Properties.Identifier);
                linkComand.ExecuteNonQuery();

                #endregion

                // This runs on the same connection and transaction, so its inserts roll back
                // together with the model and the link if anything fails.
                AddNewOnlineDeviceToMachines(m_DeviceModel.Properties.Identifier, transaction);

                transaction.Commit();
            }
            catch (Exception e)
            {
                if (transaction != null)
                    transaction.Rollback();

                // The error is reported and then rethrown, and the identifier is reset to
                // Guid.Empty so that GetResult returns false for a failed run.
                VDEFacade.VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_DeviceModel.Properties.Identifier = Guid.Empty;
                throw;
            }
            finally
            {
                if (command != null)
                    command.Dispose();
                if (linkComand != null)
                    linkComand.Dispose();
            }
        }

        /// <summary>
        /// Result always receives the identifier, which is Guid.Empty after a failure; the return
        /// value is true only when a non-empty identifier was set.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_DeviceModel.Properties.Identifier;
            return m_DeviceModel.Properties.Identifier != Guid.Empty;
        }

        #endregion

        /// <summary>
        /// One SQL batch first reads the device type of the model just inserted, using 0 if the row
        /// is missing. It then walks each machine whose machine model setting links to this model,
        /// ordered by ORDER_ID, and inserts one device row per machine with an empty serial number
        /// and address, port 1 and speed 115200. For device type 13 the logical number is the
        /// machine number. Otherwise it is one above the highest logical number among the devices
        /// of all machines in that machine's shop, or 1 if the shop has no devices.
        /// </summary>
        private void AddNewOnlineDeviceToMachines(Guid deviceModelId, SqlTransaction transaction)
        {
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(@"
                DECLARE @MACHINE_NUMBER INT
                DECLARE @MACHINE_ID UNIQUEIDENTIFIER
                DECLARE @MAX_LOGICAL_NUMBER INT
                DECLARE @DEVICE_TYPE INT

                --определяем тип добавляемого прибора
                SELECT @DEVICE_TYPE = ISNULL(MAX(DEVICE_TYPE_ID), 0)
                FROM TONLINE_DEVICE_MODELS
                WHERE ONLINE_DEVICE_MODEL_ID=@DEVICE_MODEL_ID
                
                --Получаем список всех агрегатов у которых есть прибор добавленный в модель агрегата
                DECLARE MACHINES_CURSOR CURSOR FOR
                    SELECT M.MACHINE_ID, M.NUMBER 
                    FROM TMACHINE_MODEL_SETTINGS MMS
                        INNER JOIN TONL_DEV_MODEL_MM_SETTING_LINKS L ON L.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
                        INNER JOIN TMACHINES M ON M.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
                    WHERE
                        L.ONLINE_DEVICE_MODEL_ID = @DEVICE_MODEL_ID
                    ORDER BY M.ORDER_ID

                OPEN MACHINES_CURSOR
                FETCH NEXT FROM MACHINES_CURSOR INTO @MACHINE_ID, @MACHINE_NUMBER
      
                WHILE @@FETCH_STATUS = 0
                BEGIN
                    --вычисляем наибольший логический номер среди всех приборов агрегатов цеха текущего агрегата
                	SELECT @MAX_LOGICAL_NUMBER = ISNULL(MAX(OD.LOGICAL_NUMBER), 0)
                    FROM TONLINE_DEVICES OD
                    WHERE OD.ONLINE_DEVICE_ID IN 
                		(
                			SELECT DEVICES.ONLINE_DEVICE_ID
                            FROM TMACHINES CURRENT_MACHINE
                		        INNER JOIN TSHOPS SHOP ON SHOP.SHOP_ID = CURRENT_MACHINE.SHOP_ID
                                INNER JOIN TMACHINES SHOP_MACHINES ON SHOP_MACHINES.SHOP_ID = SHOP.SHOP_ID
                                INNER JOIN TONLINE_DEVICES DEVICES ON DEVICES.MACHINE_ID = SHOP_MACHINES.MACHINE_ID
                            WHERE CURRENT_MACHINE.MACHINE_ID = @MACHINE_ID 
                		)

                    --добавляем прибор в текущий агрегат, (отражаем изменение его модели)
                	INSERT INTO TONLINE_DEVICES (ONLINE_DEVICE_ID, 
                                                 SERIAL_NUMBER, 
                                                 PORT, 
                                                 SPEED, 
                                                 ADDRESS, 
                                                 ONLINE_DEVICE_MODEL_ID,
                                                 MACHINE_ID,
                                                 LOGICAL_NUMBER)
                	VALUES(NEWID(), 
                           '', 
                           1, 
                           115200,
                           '', 
                           @DEVICE_MODEL_ID, 
                           @MACHINE_ID, 
                           --если 'прибор цеховой системы', то его номер равен номеру агрегата, иначе номер прибора
                           --равен следующему после наибольшего из имеющихся номеров приборов в цехе
                           CASE @DEVICE_TYPE WHEN 13 THEN @MACHINE_NUMBER ELSE @MAX_LOGICAL_NUMBER + 1 END)
                
                	FETCH NEXT FROM MACHINES_CURSOR INTO @MACHINE_ID, @MACHINE_NUMBER
                END

                CLOSE MACHINES_CURSOR
                DEALLOCATE MACHINES_CURSOR", m_SQLConnection, transaction);

                // For example, two machines in one shop whose existing devices have logical
                // numbers 3 and 7 get 8 and 9. The maximum is recomputed on each cursor step, so
                // it already includes the row inserted for the previous machine.
                command.Parameters.AddWithValue("@DEVICE_MODEL_ID", deviceModelId);
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
    }
}
