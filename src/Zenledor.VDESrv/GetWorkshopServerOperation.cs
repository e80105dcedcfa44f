/*
 * Looks up the periphery server record of one workshop by its identifier and returns the server's
 * identifier and address. DoExecute reads at most the first matching row of TSHOP_SERVERS into a
 * WorkShopServerDO. GetResult returns that object and reports success only when a row was found.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс, представляющий операцию получения сервера(ов) переферии для участка.
    /// </summary>
    internal class GetWorkshopServerOperation : BaseOperation
    {
        private readonly Guid m_WorkShopID;
        /// <summary>
        /// Stays null when no row matches or the query fails, and GetResult reports false in that
        /// case.
        /// </summary>
        private WorkShopServerDO m_WorkshopServer;

        #region Конструкторы / Деструкторы
        /// <summary>
        /// Конструктор класса операции "Получение сервера участка"
        /// </summary>
        /// <param name="parentOperation">Ссылка на вызывающую (родительскую) операцию.</param>
        /// <param name="contextObject">объект типа Plant.</param>
        /// <param name="workshopID">идентификатор участка.</param>
        public GetWorkshopServerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid workshopID)
            : base(parentOperation, contextObject)
        {
			// доступ к структуре
			m_OperationAction = OperationActionType.StructRead;
			// требуемый доступ
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
			m_CurrentHandler.Rights = ReqRights.S;
		   
            // SQL операция !!!
            m_UseSQL = true;

	        m_OperationName = ResourceLoaderStr.GetString("GetWorkshopServerOperation");
            m_WorkShopID = workshopID;
        }
        #endregion
        #region Methods DoExecute
        /// <summary>
        /// Метод - реализация действий выполняемой операции
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // Only the first row read is used. If several servers belong to the shop, which
                // one comes first is up to the server, since no ORDER BY is given.
                cmd = new SqlCommand("SELECT * FROM TSHOP_SERVERS(NOLOCK) WHERE SHOP_ID = @SHOP_ID", m_SQLConnection);
                cmd.Parameters.AddWithValue("@SHOP_ID", m_WorkShopID);

                reader = cmd.ExecuteReader();

                if (reader != null && reader.Read())
                {
                    m_WorkshopServer = new WorkShopServerDO();

                    m_WorkshopServer.Properties.Identifier = (Guid)reader["SHOP_SERVER_ID"];
                    // ToString on a DBNull address yields an empty string, while a DBNull
                    // SHOP_SERVER_ID makes the cast above throw.
                    m_WorkshopServer.Properties.Address = reader["ADDRESS"].ToString();
                }
            }
            catch (Exception ex)
            {
                // Cleared so that a failure after the object was created does not leave a partly
                // filled server for GetResult.
                m_WorkshopServer = null;
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw; // оборачивать в VDSrvException не требуется 
            }
            finally
            {
                // The reader is closed before the command is disposed. Both are null-checked
                // because either may not exist yet when an exception occurs.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (cmd != null)
                    cmd.Dispose();
            }

        }

        public override bool GetResult(out object Result)
        {
            Result = m_WorkshopServer;

            return m_WorkshopServer != null;
        }
        #endregion
    }


}
