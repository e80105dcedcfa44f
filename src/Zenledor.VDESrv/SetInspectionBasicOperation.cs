/*
 * Toggles which inspection event is the basic one for its machine. The SQL finds the event's
 * machine, clears IS_BASIC on all of that machine's events, and then sets it on the given event
 * unless that event was already basic. Calling it for the current basic event therefore leaves the
 * machine with no basic event.
 */
namespace Zenledor.VDESrv
{
	using System;
	using System.Data.SqlClient;
	using Zenledor.VDEFacade;

	internal sealed class SetInspectionBasicOperation : BaseOperation
	{
		public SetInspectionBasicOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid eventID)
			:base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("OpSetInspectionBasicOperation");
			m_OperationAction = OperationActionType.DataWrite;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			m_CurrentHandler.Rights = ReqRights.W;
			m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
			m_UseSQL = true;
			m_eventID = eventID;
		}

		public override void DoExecute()
		{
			SqlCommand cmd = null;
			try
			{
				cmd = new SqlCommand(m_SetEventBasic, m_SQLConnection);
				// A timeout of 0 lets SqlCommand wait without limit.
				cmd.CommandTimeout = 0;
				cmd.Parameters.AddWithValue("@EVENT_ID", m_eventID);
				
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				// The error is reported with the client and database names, then rethrown with its
				// original stack.
				VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		public override bool GetResult(out Object Result)
		{
			// No result data is produced; success is always reported.
			Result = null;
			return true;
		}
		private readonly Guid m_eventID;
		/// <summary>
		/// Traces: if OLD equals EVENT, the condition is false and every event ends at 0. If OLD is
		/// NULL, the IS NULL test makes it true, so EVENT becomes basic. If OLD is a different
		/// event, EVENT replaces it.
		/// </summary>
		private const string m_SetEventBasic = @"DECLARE @MACHINE_ID UNIQUEIDENTIFIER
            SELECT @MACHINE_ID = MACHINE_ID FROM TMACHINE_EVENTS WHERE MACHINE_EVENT_ID = @EVENT_ID
            DECLARE @OLD_EVENT_ID UNIQUEIDENTIFIER
            SELECT @OLD_EVENT_ID = MACHINE_EVENT_ID FROM TMACHINE_EVENTS WHERE IS_BASIC = 1 AND @MACHINE_ID = MACHINE_ID

            UPDATE TMACHINE_EVENTS SET IS_BASIC = 0 WHERE MACHINE_ID = @MACHINE_ID
            IF @EVENT_ID <> @OLD_EVENT_ID or @OLD_EVENT_ID IS NULL
                UPDATE TMACHINE_EVENTS SET IS_BASIC = 1 WHERE MACHINE_EVENT_ID = @EVENT_ID";
	}
}
