/*
 * Writes the slide-bearing settings of one measuring point straight through the base operation's
 * m_SQLConnection. The constructor stores the three ids and the properties, and sets up the
 * handler as a structural write. DoExecute then runs one of two SQL batches, chosen by whether the
 * properties are null. Both batches find the point from the machine, the element and the point
 * setting, and then find its settings row through the link table. One batch inserts or updates
 * that row, and the other deletes it with its link. Errors are reported, wrapped and rethrown, and
 * the command is disposed on every path.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Sets or clears the slide-bearing settings of one measuring point. Non-null properties insert
	/// or update the settings row, while null properties delete it.
	/// </summary>
	internal sealed class SetMachineSlideBearingsOperation : BaseOperation
	{
		#region Private members

        /// <summary>
        /// Together with the two ids below, this selects one point, and all three go unchanged into
        /// whichever batch runs.
        /// </summary>
        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;
        private readonly Guid m_PointSettingID;
        /// <summary>
        /// A null value here picks the clearing batch in DoExecute instead of the insert-or-update
        /// batch.
        /// </summary>
        private readonly SlideBearingProperties m_SlideBearingProperties;

		#endregion

		#region Constructor

        public SetMachineSlideBearingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid machineID, Guid machineElementID, Guid pointSettingID, SlideBearingProperties slideBearingProperties)

            : base (parentOperation, contextObject)
        {
            // The setup matches the rolling-bearing operation: a structural write that needs
            // rights E and asks the handler to block the structure while it runs.
            m_OperationName = ResourceLoaderStr.GetString("SetMachineSlideBearingsOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
            m_MachineID = machineID;
            m_MachineElementID = machineElementID;
            m_PointSettingID = pointSettingID;
            m_SlideBearingProperties = slideBearingProperties;
        }

		#endregion

		#region Access methods
		/// <summary>
		/// Runs on the plain connection without an explicit transaction. Each command is one batch,
		/// and its statements run without a shared transaction.
		/// </summary>
		public override void DoExecute()
        {
            // Declared outside the try so the finally block can dispose whichever of the two
            // commands was built.
            SqlCommand sqlCommand = null;
            try
            {
                // The null check alone decides between writing and clearing, so callers clear a
                // point's settings by passing null properties.
                if (m_SlideBearingProperties != null)
                {
                    // The point lookup is the same join as in the rolling-bearing operation. If no
                    // point matches, @POINT_ID is NULL, no link is found, and a new settings row
                    // is created and linked to a NULL point.
                    sqlCommand = new SqlCommand(
@"DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER
                DECLARE @POINT_ID UNIQUEIDENTIFIER

                SELECT @POINT_ID = P.POINT_ID
                FROM TMACHINES M
	                INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID 
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                P.POINT_SETTING_ID = @POINT_SETTING_ID AND 
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID

                SELECT @BEARING_SETTING_ID = BEARING_SETTING_ID
                FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS
                WHERE
                    MACHINE_ID = @MACHINE_ID AND
                    POINT_ID = @POINT_ID

                IF @BEARING_SETTING_ID IS NULL
                BEGIN
	                -- ДОБАВЛЕНИЕ СВОЙСТВ ПОДШИПНИКА
	                SET @BEARING_SETTING_ID = NEWID()

                    INSERT INTO TBEARING_SETTINGS (BEARING_SETTING_ID, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES)
                    VALUES (@BEARING_SETTING_ID, @CLEARANCE, @TRNS_REF_VALUE_1, @TRNS_REF_VALUE_2, @INVERSE_TRNS_VALUES)
                	
                    INSERT INTO TMACHINE_POINT_BEARING_SETTINGS_LINKS (BEARING_SETTING_ID, MACHINE_ID, POINT_ID)
                    VALUES (@BEARING_SETTING_ID, @MACHINE_ID, @POINT_ID)
                END
                ELSE BEGIN
	                -- ОБНОВЛЕНИЕ СВОЙСТВ ПОДШИПНИКА
	                UPDATE TBEARING_SETTINGS
	                SET
		                GAP = @CLEARANCE,
		                TRANSDUCER_VALUE1 = @TRNS_REF_VALUE_1,
		                TRANSDUCER_VALUE2 = @TRNS_REF_VALUE_2,
                        INVERSE_TRNS_VALUES = @INVERSE_TRNS_VALUES
	                WHERE
		                BEARING_SETTING_ID = @BEARING_SETTING_ID
                END",
            m_SQLConnection);
                    // A timeout of 0 lets the batch run with no time limit.
                    sqlCommand.CommandTimeout = 0;

                    // Only the three ids take part in the point and link lookup. The remaining
                    // parameters feed just the INSERT or UPDATE.
                    sqlCommand.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                    sqlCommand.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", m_MachineElementID);
                    sqlCommand.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointSettingID);
                    // Clearance is written to the GAP column, and the two reference values go to
                    // TRANSDUCER_VALUE1 and TRANSDUCER_VALUE2.
                    sqlCommand.Parameters.AddWithValue("@CLEARANCE", m_SlideBearingProperties.Clearance);
                    sqlCommand.Parameters.AddWithValue("@TRNS_REF_VALUE_1", m_SlideBearingProperties.TrnsRefValue1);
                    // On the update path all four columns are overwritten. A property left at its
                    // default therefore replaces the stored value and is not skipped.
                    sqlCommand.Parameters.AddWithValue("@TRNS_REF_VALUE_2", m_SlideBearingProperties.TrnsRefValue2);
                    // Stored in INVERSE_TRNS_VALUES. The true case means a smaller shaft distance
                    // gives a greater transducer value.
                    sqlCommand.Parameters.AddWithValue("@INVERSE_TRNS_VALUES", m_SlideBearingProperties.TheNearerShaftTheGreaterTrnsValue);

                    // If several link rows match the machine and point, the SELECT assignment
                    // keeps the value of only one row. Only that settings row is updated.
                    sqlCommand.ExecuteNonQuery();
                }
                else
                {
                    // The link row in TMACHINE_POINT_BEARING_SETTINGS_LINKS is deleted first,
                    // then the TBEARING_SETTINGS row.
                    sqlCommand = new SqlCommand(
@"
                DECLARE @POINT_ID UNIQUEIDENTIFIER
                DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER

                SELECT @POINT_ID = P.POINT_ID
                FROM TMACHINES M
	                INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON
                        MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON
                        EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON 
                        PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID 
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                P.POINT_SETTING_ID = @POINT_SETTING_ID AND 
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID

                SELECT @BEARING_SETTING_ID = BEARING_SETTING_ID
                FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS
                WHERE
                    MACHINE_ID = @MACHINE_ID AND
                    POINT_ID = @POINT_ID

                IF @BEARING_SETTING_ID IS NOT NULL
                BEGIN
                    DELETE FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS
                    WHERE BEARING_SETTING_ID = @BEARING_SETTING_ID

                    DELETE FROM  TBEARING_SETTINGS
                    WHERE BEARING_SETTING_ID = @BEARING_SETTING_ID
                END",
                        m_SQLConnection);
                    sqlCommand.CommandTimeout = 0;

                    // The delete batch reads no bearing values, so only the ids are bound.
                    sqlCommand.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                    sqlCommand.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", m_MachineElementID);
                    sqlCommand.Parameters.AddWithValue("@POINT_SETTING_ID", m_PointSettingID);

                    // If the point or its link is not found, @BEARING_SETTING_ID stays NULL and
                    // nothing is deleted. Clearing a point that has no settings succeeds and
                    // changes nothing.
                    sqlCommand.ExecuteNonQuery();
                }
            }
            catch (Exception exception)
            {
                // The report carries the client name and the database name, and it runs before the
                // wrapped exception leaves the method.
                VDException.Report(exception, m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_ContextObject.DBName);
                // The error is wrapped in a new Exception with the same message. Callers catching
                // a specific type must look at InnerException.
                throw new Exception(exception.Message, exception);
            }
            finally
            {
                // Only the command is disposed here. m_SQLConnection is not closed by this method.
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
            }
        }
        #endregion
    }
}
