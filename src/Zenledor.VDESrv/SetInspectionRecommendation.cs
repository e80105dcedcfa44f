/*
 * Inserts or updates one recommendation attached to an inspection event, keyed by the
 * recommendation-event ID. When that ID is absent, a row is inserted linking it to the event. When
 * it exists, only the recommendation, priority and comment are updated, and the row's event link
 * stays as it was.
 */
namespace Zenledor.VDESrv
{
	using System;
	using System.Data.SqlClient;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDEFacade;

	internal sealed class SetInspectionRecommendation : BaseOperation
	{
		/// <summary>
		/// The existence test and the write run in one batch, so a repeated call with the same key
		/// updates the row rather than inserting a second one.
		/// </summary>
		private const string m_QuerySetRecomandation = @"
        IF NOT EXISTS(SELECT * FROM TMACHINE_EVENT_RECOMMENDATIONS WHERE MACHINE_EVENT_RECOMMENDATION_ID = @MACHINE_EVENT_RECOMMENDATION_ID)
        BEGIN
            INSERT INTO TMACHINE_EVENT_RECOMMENDATIONS(MACHINE_EVENT_RECOMMENDATION_ID, MACHINE_EVENT_ID,
                RECOMMENDATION_ID, PRIORITY, COMMENT)
            VALUES (@MACHINE_EVENT_RECOMMENDATION_ID, @EVENT_ID, @RECOMMENDATION_ID, @PRIORITY, @COMMENT)
        END
        ELSE BEGIN
            UPDATE TMACHINE_EVENT_RECOMMENDATIONS
            SET
                RECOMMENDATION_ID = @RECOMMENDATION_ID,
                PRIORITY = @PRIORITY,
                COMMENT = @COMMENT
            WHERE MACHINE_EVENT_RECOMMENDATION_ID = @MACHINE_EVENT_RECOMMENDATION_ID
        END";

		/// <summary>
		/// The event this recommendation is linked to; it is used only when a new row is inserted.
		/// </summary>
		private readonly Guid m_EventID;
		private readonly InspectionRecommendationDO m_Recommendation;

		public SetInspectionRecommendation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
			Guid eventID, InspectionRecommendationDO recomendation)
			:base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("SetInspectionRecommendationOperation");
			m_OperationAction = OperationActionType.DataWrite;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
			m_CurrentHandler.Rights = ReqRights.W;
			m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
			m_UseSQL = true;
			m_EventID = eventID;
			m_Recommendation = recomendation;
		}

		/// <summary>
		/// Exceptions from the command reach the caller without a VDException report; only the
		/// command is disposed.
		/// </summary>
		public override void DoExecute()
		{
			SqlCommand cmd = null;
			try
			{
				cmd = new SqlCommand(m_QuerySetRecomandation, m_SQLConnection);
				cmd.CommandTimeout = 0;
				cmd.Parameters.AddWithValue("@EVENT_ID", m_EventID);
				// RecommendationEventID is the row key; reusing an existing one updates that row
				// in place.
				cmd.Parameters.AddWithValue("@MACHINE_EVENT_RECOMMENDATION_ID", m_Recommendation.RecommendationEventID);
				cmd.Parameters.AddWithValue("@RECOMMENDATION_ID", m_Recommendation.RecommendationID);
				cmd.Parameters.AddWithValue("@COMMENT", m_Recommendation.Comment);
				cmd.Parameters.AddWithValue("@PRIORITY", m_Recommendation.Priority);
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		public override bool GetResult(out Object Result)
		{
			// There is no result object, and this operation reports false from GetResult.
			Result = null;
			return false;
		}
	}
}
