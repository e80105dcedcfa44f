/*
 * Deletes one data-collection server row from TSHOP_SERVERS by its ID over m_SQLConnection. Errors
 * are reported through VDException.Report and rethrown, and GetResult always returns true with a
 * null result.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс обрабатываюший операцию удаления серверов для сбора данных
    /// </summary>
    class DeleteWorkshopServerOperation : BaseOperation
    {
        #region Поля

        private readonly Guid m_WorkshopServerID;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">Контекст</param>
        /// <param name="workshopServerId">Идентификатор удаляемого сервера</param>
        public DeleteWorkshopServerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            Guid workshopServerId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteWorkShopOperation");
            m_WorkshopServerID = workshopServerId;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        #endregion //Конструкторы

        #region Методы

        /// <summary>
        /// Метод выполнения операции
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand command = null;
            try
            {
                // The ID is bound as a parameter; if no row matches, the statement affects zero
                // rows and raises no error.
                command = new SqlCommand("DELETE FROM dbo.TSHOP_SERVERS WHERE SHOP_SERVER_ID = @SHOP_SERVER_ID",
                    m_SQLConnection);
                command.Parameters.AddWithValue("@SHOP_SERVER_ID", m_WorkshopServerID);

                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (command != null)
                    command.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            // The operation produces no value; success is signalled only by DoExecute not
            // throwing.
            Result = null;
            return true;
        }
        #endregion //Методы
    }
}
