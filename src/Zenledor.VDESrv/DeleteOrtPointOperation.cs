/*
 * Removes an ORT point from under a machine. A single SQL batch inside a transaction deletes the
 * point's parameter settings and its machine link, then renumbers the machine's remaining ORT
 * points. After the commit, DeleteWavesFromFiles.DeleteWaves runs, and any failure is reported
 * through VDException.Report and rethrown.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Удаление ORT-точки.
	/// </summary>
	internal class DeleteORTPointOperation : BaseOperation
	{
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
		/// <summary>
		/// Конструктор операции.
		/// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">Объект контекста.</param>
        /// <param name="machineID">ID агрегата (на который ссылается ORT-точка).</param>
        /// <param name="pointID">ID ORT-точки.</param>
		public DeleteORTPointOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            Guid machineID, Guid pointID) : base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("DeleteORTPointOperation");
            m_MachineID = machineID;
            m_PointID = pointID;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
			m_UseSQL = true;
		}

		/// <summary>
		/// Непосредственное выполнение операции.
		/// </summary>
		public override void DoExecute()
		{
            try
            {
                // All three statements of the batch commit or roll back together.
                using (SqlTransaction transaction = m_SQLConnection.BeginTransaction())
                {
                    try
                    {
                        // The point's number is read first because the renumbering needs it. After
                        // the link row is gone, every remaining ORT point of the machine with a
                        // higher number moves down by one: deleting number 2 from points 1–4 turns
                        // 3 into 2 and 4 into 3. If the point is not found, @pntnum stays NULL,
                        // the comparison is never true and nothing is renumbered.
                        using (SqlCommand command = new SqlCommand(@"
                            DECLARE @pntnum AS INT

                            SELECT  @pntnum = POINT_NUMBER 
                            FROM TPOINT 
                            WHERE POINT_ID=@PointID

                            -- УДАЛЕНИЕ ВСЕХ КОНТРОЛЬНЫХ ПАРАМЕТРОВ ПОД ТОЧКОЙ ВНЕ МАРШРУТА
                            DELETE FROM TPARAMETER_SETTINGS
                            WHERE PARAMETER_SETTING_ID IN
                            (
                                SELECT CPL.PARAMETER_SETTING_ID FROM
                                TPOINT P
                                INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                WHERE P.POINT_ID = @POINTID
                            )

                            -- УДАЛЕНИЕ ССЫЛКИ НА ТОЧКУ ВНЕ МАРШРУТА ПОД АГРЕГАТОМ
                            DELETE FROM 
                                TORTPOINT_MACHINE_LINKS
                            WHERE 
                                MACHINE_ID=@MachineID AND
                                POINT_ID=@PointID

                            -- ПЕРЕНУМЕРАЦИЯ ТОЧЕК ВНЕ МАРШРУТА
                            UPDATE TPOINT
                            SET POINT_NUMBER = POINT_NUMBER-1
                            WHERE
	                            POINT_NUMBER > @pntnum AND
	                            POINT_ID IN
		                            (
			                            SELECT 
				                            POINT_ID
			                            FROM 
				                            TORTPOINT_MACHINE_LINKS
			                            WHERE
				                            MACHINE_ID=@MachineID
                                    )", m_SQLConnection))
                        {
                            // Zero disables the timeout for the whole batch.
                            command.CommandTimeout = 0;
                            command.Parameters.Add(new SqlParameter("MachineID", m_MachineID));
                            command.Parameters.Add(new SqlParameter("PointID", m_PointID));
                            // Required because the connection has a pending transaction; SqlClient
                            // refuses to run a command on it without that transaction set.
                            command.Transaction = transaction;

                            command.ExecuteNonQuery();
                            transaction.Commit();
                        }
                    }
                    catch
                    {
                        // Any failure in the batch or the commit is undone before the exception is
                        // passed on.
                        transaction.Rollback();
                        throw;
                    }
                }

                // Runs after the commit and outside the transaction, so a failure here leaves the
                // database changes in place.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager,
                    m_CurrentHandler, m_ContextObject);
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
		}
    }
}
