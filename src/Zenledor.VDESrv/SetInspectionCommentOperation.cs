/*
 * Overwrites the comment of one inspection event, selected by its ID, with a single parameterised
 * UPDATE. If no row has that ID, nothing changes and no error is raised.
 */
namespace Zenledor.VDESrv
{
	using System;
	using System.Data.SqlClient;
	using Zenledor.VDEFacade;

	internal sealed class SetInspectionCommentOperation : BaseOperation
	{
		public SetInspectionCommentOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid eventID, string comment)
			:base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("OpSetInspectionCommentOperation");
			m_OperationAction = OperationActionType.DataWrite;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			m_CurrentHandler.Rights = ReqRights.W;
			m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
			m_UseSQL = true;
			m_EventID = eventID;
			m_Comment = comment;
		}

		public override void DoExecute()
		{
			SqlCommand cmd = null;
			try
			{
				cmd = new SqlCommand(m_SetEventBasic, m_SQLConnection);
				// 0 means no command timeout.
				cmd.CommandTimeout = 0;
				cmd.Parameters.AddWithValue("@EVENT_ID", m_EventID);
				// The comment is passed as a parameter, never spliced into the SQL text.
				cmd.Parameters.AddWithValue("@COMMENT", m_Comment);
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				// Reported with the client and database names, then rethrown unchanged.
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
			// There is nothing to return; success is always reported.
			Result = null;
			return true;
		}

		private readonly Guid m_EventID;
		private readonly  string m_Comment;
		/// <summary>
		/// Only the COMMENT column of the matching event row is touched.
		/// </summary>
		private const string m_SetEventBasic = @"UPDATE TMACHINE_EVENTS
            SET COMMENT = @COMMENT WHERE MACHINE_EVENT_ID = @EVENT_ID";
	}
}
