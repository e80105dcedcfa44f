/*
 * Adds a machine to a workshop in one database transaction: DoExecute inserts the machine row with
 * a fresh identifier, then copies the machine model's element settings and linked online device
 * models into TELEMENTS and TONLINE_DEVICES rows for that machine. Both helpers use the shared
 * connection and the transaction in m_Transaction, so they only work inside DoExecute, and only
 * after the machine row exists, because the device step reads that row back. On failure the
 * transaction is rolled back, the exception is reported and rethrown, and the identifier is
 * cleared. GetResult returns the identifier and whether it was set.
 */
using System;
using System.Data.SqlClient;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDESrv
{
	/// <summary>
	/// Creates a machine in a workshop from a machine model, then copies the model's elements and
	/// online device models into it. The three steps run in one transaction.
	/// </summary>
	internal sealed class AddMachineOperation : BaseOperation
	{
        #region members
        private readonly Guid m_MachineModelId;
        private readonly Guid m_ShopId;
        /// <summary>
        /// This is the caller's machine object, and DoExecute writes the generated identifier into
        /// it, so afterwards the caller sees either the new id or Guid.Empty.
        /// </summary>
        private readonly MachineDO m_Machine;
        /// <summary>
        /// DoExecute opens this and shares it with both helpers so their commands join the same
        /// transaction; it is disposed and reset to null when DoExecute ends, on success or
        /// failure.
        /// </summary>
        private SqlTransaction m_Transaction;

        #endregion members

        #region constructor

        public AddMachineOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
                                    Guid machineModelId, Guid shopId, MachineDO machine) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddMachineOperation");

            m_MachineModelId = machineModelId;
            m_ShopId = shopId;
            m_Machine = machine;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }
        #endregion constructor

        #region operations

        public override void DoExecute()
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    // создадим новую машину
                    cmd.Connection = m_SQLConnection;
                    // The transaction starts before any command so that the machine insert and
                    // both helper inserts commit or roll back together.
                    m_Transaction = m_SQLConnection.BeginTransaction();
                    cmd.Transaction = m_Transaction;
                    // The next short id is the table maximum plus one, or 1 for an empty table;
                    // two machines added at the same time can read the same maximum.
                    cmd.CommandText = @"
                        DECLARE @NEW_SHORT_MACHINE_ID INT
                        SELECT @NEW_SHORT_MACHINE_ID = ISNULL(MAX(SHORT_MACHINE_ID)+1, 1) FROM TMACHINES
                        
                        INSERT INTO TMACHINES
                            (MACHINE_ID, NAME, SERIAL_NUMBER, NUMBER, ORDER_ID,
                            MACHINE_MODEL_SETTING_ID, SHOP_ID, COMMENT, SHORT_MACHINE_ID, IS_SEND_MAIL)
                        VALUES(@ID, @NAME, @SERIAL_NUMBER, @NUMBER, @ORDER_ID,
                            @MACHINE_MODEL_ID, @SHOP_ID, @COMMENT, @NEW_SHORT_MACHINE_ID, @IS_SEND_MAIL)";

                    // Zero means no command timeout.
                    cmd.CommandTimeout = 0;

                    // A new identifier is generated on every call, overwriting any the caller set.
                    // It becomes MACHINE_ID for the machine, its elements and its devices.
                    m_Machine.Properties.Identifier = Guid.NewGuid();
                    cmd.Parameters.AddWithValue("@ID", m_Machine.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@NAME", m_Machine.Properties.Name);
                    cmd.Parameters.AddWithValue("@SERIAL_NUMBER", m_Machine.Properties.SerialNumber);
                    cmd.Parameters.AddWithValue("@NUMBER", m_Machine.Properties.Number);
                    cmd.Parameters.AddWithValue("@ORDER_ID", m_Machine.Properties.OrderNumer);
                    cmd.Parameters.AddWithValue("@MACHINE_MODEL_ID", m_MachineModelId);
                    cmd.Parameters.AddWithValue("@SHOP_ID", m_ShopId);
                    cmd.Parameters.AddWithValue("@COMMENT", m_Machine.Properties.Comments);
                    cmd.Parameters.AddWithValue("@IS_SEND_MAIL", m_Machine.IsSendMail);
                    cmd.ExecuteNonQuery();

                    // создадим все элементы в ней
                    CreateElementsInMachine(m_MachineModelId, m_Machine.Properties.Identifier);

                    // создадим все линии в ней на основании их моделей
                    CreateOnlineDevicesInMachine(m_MachineModelId, m_Machine.Properties.Identifier);

                    // Commit is reached only after both helpers succeed; if either throws, control
                    // goes to the catch and nothing is kept.
                    m_Transaction.Commit();
                }
                catch (Exception ex)
                {
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    // m_Transaction is null when BeginTransaction itself failed, and its
                    // Connection is null once the transaction has already completed, so Rollback
                    // is called only on a live transaction.
                    if (m_Transaction != null && m_Transaction.Connection != null)
                        m_Transaction.Rollback();
                    // Cleared so GetResult returns false; rows written by earlier steps are
                    // rolled back.
                    m_Machine.Properties.Identifier = Guid.Empty;
                    // Rethrown after reporting so the caller still sees the failure with its
                    // original stack.
                    throw;
                }
                finally
                {
                    // Runs on success and failure alike; nulling the field keeps the helpers from
                    // picking up a disposed transaction later.
                    if (m_Transaction != null)
                    {
                        m_Transaction.Dispose();
                        m_Transaction = null;
                    }
                }
            }
        }


        /// <summary>
        /// Result holds the identifier even when it is Guid.Empty; the return value alone tells
        /// whether a machine was created.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Machine.Properties.Identifier;
            return m_Machine.Properties.Identifier != Guid.Empty;
        }
        
        #endregion operations

        #region helpers
        /// <summary>
        /// Creates one TELEMENTS row per element of the machine model, with empty serial number and
        /// comment.
        /// </summary>
        private void CreateElementsInMachine(Guid machineModelId, Guid machineId)
        {
            using (SqlCommand cmd = m_SQLConnection.CreateCommand())
            {
                // сгенерим все элементы
                cmd.CommandTimeout = 0;
                cmd.Transaction = m_Transaction;
                // One element row is created per TELEMENT_MODEL_IN_MM_SETTINGS row of the model; a
                // model with no such rows yields no elements and no error.
                cmd.CommandText = @"  
                        INSERT INTO TELEMENTS
                            (ELEMENT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_ID, SERIAL_NUMBER, COMMENT )
                        SELECT
                            NEWID(), ELEMENT_MODEL_IN_MM_SETTING_ID, @MACHINE_ID, '', ''
                        FROM
                            TELEMENT_MODEL_IN_MM_SETTINGS 
                        WHERE 
                            MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_ID";

                cmd.Parameters.AddWithValue("@MACHINE_ID", machineId);
                cmd.Parameters.AddWithValue("@MACHINE_MODEL_ID", machineModelId);

                cmd.ExecuteNonQuery();
            }
        }

        private void CreateOnlineDevicesInMachine(Guid machineModelId, Guid machineId)
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                // сгенерим все линии связи на основании их моделей
                // для приборов цеховой создадутся устройства с логическими номерами как агрегаты
                cmd.Connection = m_SQLConnection;
                cmd.Transaction = m_Transaction;
                cmd.CommandTimeout = 0;
                // Devices get port 1, speed 115200 and empty serial number and address as
                // defaults.
                cmd.CommandText = @"
                    DECLARE @MAX_ONLINE_DEVICE_NUMBER_IN_WORKSHOP INT
                    SELECT
                        @MAX_ONLINE_DEVICE_NUMBER_IN_WORKSHOP = ISNULL(MAX(OD.LOGICAL_NUMBER), 0)
                    FROM TMACHINES M
                    INNER JOIN TSHOPS S ON S.SHOP_ID = M.SHOP_ID
                    INNER JOIN TMACHINES M2 ON M2.SHOP_ID = S.SHOP_ID
                    INNER JOIN TONLINE_DEVICES OD ON OD.MACHINE_ID = M2.MACHINE_ID
                    WHERE M.MACHINE_ID = @MACHINE_ID

                    DECLARE @MACHINE_NUMBER INT
                    SELECT @MACHINE_NUMBER = NUMBER FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID

                    INSERT INTO TONLINE_DEVICES (
                        ONLINE_DEVICE_ID, SERIAL_NUMBER, PORT, SPEED,ADDRESS, ONLINE_DEVICE_MODEL_ID, MACHINE_ID,
                        LOGICAL_NUMBER)

                    SELECT  
                        NEWID(), '', 1, 115200, '', ODM.ONLINE_DEVICE_MODEL_ID, @MACHINE_ID,
                        CASE ODM.DEVICE_TYPE_ID WHEN 13
                            THEN
                                --Для прибора цеховой системы логический номер равен номеру агрегата
                                @MACHINE_NUMBER
                            ELSE
                                -- Для обычного прибора - нумерация в пределах цеха
                                (ROW_NUMBER() OVER(ORDER BY ODM.ORDER_NUMBER)) + @MAX_ONLINE_DEVICE_NUMBER_IN_WORKSHOP
                        END
                    FROM
                        TONLINE_DEVICE_MODELS ODM,
                        TONL_DEV_MODEL_MM_SETTING_LINKS ODMSL
                    WHERE 
                        ODM.ONLINE_DEVICE_MODEL_ID = ODMSL.ONLINE_DEVICE_MODEL_ID AND 
                        ODMSL.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_ID";

                cmd.Parameters.AddWithValue("@MACHINE_ID", machineId);
                cmd.Parameters.AddWithValue("@MACHINE_MODEL_ID", machineModelId);

                // Example: with a workshop maximum logical number of 7, machine NUMBER 5, and
                // linked models A, B, C in ORDER_NUMBER order where B has device type 13, the
                // result is A = 8, B = 5, C = 10. ROW_NUMBER counts every linked model, type 13
                // included, so B still uses up number 9. A workshop with no devices has maximum 0,
                // so numbering starts at 1.
                cmd.ExecuteNonQuery();
            }
        }
        #endregion helpers
    }
}
