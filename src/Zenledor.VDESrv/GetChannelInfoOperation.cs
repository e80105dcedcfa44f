/*
 * Looks up, for each requested channel setting ID, its point setting, its element model setting
 * and a channel type derived from the signal type, then resolves the concrete point ID. DoExecute
 * prepares one parameterised query and runs it once per channel. It closes each reader before
 * calling GetPointID because both use the same connection. GetPointID creates one of two prepared
 * commands on first use and caches it, and DisposeCommands releases both in DoExecute's outer
 * finally. Matched channels collect in m_Result, which GetResult returns as an array.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Domain_Objects = Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using DO = Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    #region GetChannelInfoOperation Class Definition

    internal class GetChannelInfoOperation : BaseOperation
    {
        #region Constructors and Destructors

        /// <summary>
        /// Marks this as a structure read that needs S rights and a struct-read block, and sets
        /// m_UseSQL. The three IDs are stored unchanged; GetPointID later uses the two model IDs to
        /// choose its query path.
        /// </summary>
        public GetChannelInfoOperation(BaseOperation parentOperation,
                                       IDCObject_MainProperties contextObject,
                                       Guid machineModelID,
                                       Guid elementInMMID,
                                       Guid[] channelID) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetChannelInfoOperation");
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_OperationAction = OperationActionType.StructRead;
            m_UseSQL = true;

            m_ChannelID = channelID;
            m_MachineModelD = machineModelID;
            m_ElementInMMID = elementInMMID;
        }

        #endregion

        #region Operation Members - Do

        /// <summary>
        /// Copies the collected channel infos into a new array; after a failed DoExecute m_Result
        /// is null.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result.ToArray();
            return true;
        }

        public override void DoExecute()
        {
            try
            {
                SqlCommand channelInfoCommand = null;
                SqlDataReader channelInfoReader = null;

                try
                {
                    // The select-list order must match ChannelInfoIndexes, which supplies the
                    // ordinals for GetGuid and GetInt32. The LEFT JOIN can leave the element model
                    // link missing, so ISNULL substitutes a fixed GUID in place of DBNull, which
                    // GetGuid would reject. Only rows whose parameter setting has one of the four
                    // listed signal type IDs qualify.
                    channelInfoCommand = new SqlCommand(@"
                    SELECT
                        CS.CHANNEL_SETTING_ID, CS.POINT_SETTING_ID,
                        ISNULL(PEL.ELEMENT_MODEL_SETTING_ID, '00000000-0000-0000-0000-000000000000'),
                        PS.SIGNAL_TYPE_ID
                    FROM TCHANNEL_SETTINGS CS
                    LEFT  JOIN TPOINT_EM_SETTINGS_LINKS PEL ON CS.POINT_SETTING_ID = PEL.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                    WHERE
                        (PS.SIGNAL_TYPE_ID = 1 OR PS.SIGNAL_TYPE_ID = 8 OR PS.SIGNAL_TYPE_ID = 5 OR PS.SIGNAL_TYPE_ID = 6)
                        AND CS.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID", m_SQLConnection);
                    // Zero disables the command timeout, so the query waits as long as the server
                    // needs.
                    channelInfoCommand.CommandTimeout = 0;
                    channelInfoCommand.Parameters.Add(new SqlParameter("CHANNEL_SETTING_ID", SqlDbType.UniqueIdentifier));
                    // Prepared once and reused for every channel; only the parameter value changes
                    // on each pass.
                    channelInfoCommand.Prepare();

                    // Channels with no qualifying row are skipped, so the result can be shorter
                    // than m_ChannelID and positions need not line up. For IDs [A, B, C] where B
                    // matches nothing, m_Result ends as [infoA, infoC].
                    for (int i = 0; i < m_ChannelID.Length; i++)
                    {
                        channelInfoCommand.Parameters["CHANNEL_SETTING_ID"].Value = m_ChannelID[i];

                        channelInfoReader = channelInfoCommand.ExecuteReader();
                        // Only the first row is used, even if the joins return several rows for
                        // one channel.
                        if (channelInfoReader.Read())
                        {
                            DO.ChannelInfoDO result = new DO.ChannelInfoDO();

                            result.ChannelID = channelInfoReader.GetGuid(Convert.ToInt32(ChannelInfoIndexes.ChannelSettingID));
                            result.ElementModelID = channelInfoReader.GetGuid(Convert.ToInt32(ChannelInfoIndexes.ElementModelSettingID));
                            result.ModelPointID = channelInfoReader.GetGuid(Convert.ToInt32(ChannelInfoIndexes.PointSettingID));

                            // The stored integer is cast straight to SignalTypes. The switch then
                            // maps Nothing and Velocity both to Velocity, Envelope and Temperature
                            // to their own types, and any other value to None.
                            Domain_Objects.SignalTypes currSignalType = (Domain_Objects.SignalTypes)channelInfoReader.GetInt32(Convert.ToInt32(ChannelInfoIndexes.SignalType));

                            switch (currSignalType)
                            {
                                case Domain_Objects.SignalTypes.Nothing:
                                case Domain_Objects.SignalTypes.Velocity:
                                    result.ChannelType = Domain_Objects.ChannelTypes.Velocity;
                                    break;
                                case Domain_Objects.SignalTypes.Envelope:
                                    result.ChannelType = Domain_Objects.ChannelTypes.Envelope;
                                    break;
                                case Domain_Objects.SignalTypes.Temperature:
                                    result.ChannelType = Domain_Objects.ChannelTypes.Temperature;
                                    break;
                                default:
                                    result.ChannelType = Domain_Objects.ChannelTypes.None;
                                    break;
                            }

                            // Closed before GetPointID runs another command on the same
                            // connection, since SqlClient allows only one open reader per
                            // connection unless multiple active result sets are enabled.
                            channelInfoReader.Close();

                            result.PointID = GetPointID(m_MachineModelD, m_ElementInMMID, result.ModelPointID);

                            m_Result.Add(result);
                        }
                        else
                        {
                            channelInfoReader.Close();
                        }
                    }
                }
                finally
                {
                    // Covers an exception thrown between ExecuteReader and the Close calls inside
                    // the loop.
                    if (channelInfoReader != null)
                    {
                        channelInfoReader.Close();
                    }
                    if (channelInfoCommand != null)
                    {
                        channelInfoCommand.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the error with the client and database names, discards the partial
                // result and rethrows the original exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
            finally
            {
                // Runs on success and failure alike, releasing the point-ID commands that
                // GetPointID cached across loop iterations.
                DisposeCommands();
            }
        }

        /// <summary>
        /// Returns Guid.Empty when no machine model is given or no point row matches. With
        /// elementInMMID empty it searches point links at machine-model level, and otherwise at
        /// element-in-machine-model level.
        /// </summary>
        private Guid GetPointID(Guid machineModelID, Guid elementInMMID, Guid pointSettingID)
        {
            if (machineModelID == Guid.Empty)
            {
                return Guid.Empty;
            }

            Guid Result = Guid.Empty;
            SqlCommand cmd;
            SqlDataReader pointReader = null;

            if (elementInMMID == Guid.Empty)
            {
                // Built and prepared only on the first call on this path, then reused for later
                // channels with new parameter values.
                if (m_GetPointIDMMCmd == null)
                {
                    m_GetPointIDMMCmd = new SqlCommand(@"
                    SELECT P.POINT_ID
                    FROM TPOINT_SETTINGS PS
                    INNER JOIN TPOINT P ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TPOINT_MM_SETTINGS_LINKS PML ON  PML.POINT_ID = P.POINT_ID 
                    WHERE
                        PS.POINT_SETTING_ID = @POINTSETTINGID
                        AND PML.MACHINE_MODEL_SETTING_ID = @ID", m_SQLConnection);
                    m_GetPointIDMMCmd.CommandTimeout = 0;
                    m_GetPointIDMMCmd.Parameters.Add(new SqlParameter("PointSEttingID", SqlDbType.UniqueIdentifier));
                    m_GetPointIDMMCmd.Parameters.Add(new SqlParameter("ID", SqlDbType.UniqueIdentifier));
                    m_GetPointIDMMCmd.Prepare();
                }
                cmd = m_GetPointIDMMCmd;

                cmd.Parameters["PointSEttingID"].Value = pointSettingID;
                cmd.Parameters["ID"].Value = machineModelID;
            }
            else
            {
                if (m_GettPointIDEMCmd == null)
                {
                    m_GettPointIDEMCmd = new SqlCommand(@"SELECT p.POINT_ID FROM
                                  TPOINT_SETTINGS ps
                                  INNER JOIN TPOINT p ON ps.POINT_SETTING_ID = p.POINT_SETTING_ID
                                  INNER JOIN TPOINT_ELEMENT_MM_LINKS pml ON  pml.POINT_ID = p.POINT_ID 
                                  WHERE ps.POINT_SETTING_ID = @PointSEttingID AND pml.ELEMENT_MODEL_IN_MM_SETTING_ID = @ID", m_SQLConnection);
                    m_GettPointIDEMCmd.CommandTimeout = 0;
                    m_GettPointIDEMCmd.Parameters.Add(new SqlParameter("PointSEttingID", SqlDbType.UniqueIdentifier));
                    m_GettPointIDEMCmd.Parameters.Add(new SqlParameter("ID", SqlDbType.UniqueIdentifier));
                    m_GettPointIDEMCmd.Prepare();
                }
                cmd = m_GettPointIDEMCmd;

                cmd.Parameters["PointSEttingID"].Value = pointSettingID;
                cmd.Parameters["ID"].Value = elementInMMID;
            }

            try
            {
                pointReader = cmd.ExecuteReader();

                // Takes only the first POINT_ID; its ordinal comes from PointIDIndexes.
                if (pointReader.Read())
                {
                    Result = pointReader.GetGuid(Convert.ToInt32(PointIDIndexes.PointID));
                }
            }
            finally
            {
                if (pointReader != null)
                {
                    pointReader.Close();
                }
            }

            return Result;
        }

        /// <summary>
        /// Sets each field to null after disposing it, so a later GetPointID call rebuilds the
        /// command instead of reusing a disposed one.
        /// </summary>
        private void DisposeCommands()
        {
            if (m_GetPointIDMMCmd != null)
            {
                m_GetPointIDMMCmd.Dispose();
                m_GetPointIDMMCmd = null;
            }
            if (m_GettPointIDEMCmd != null)
            {
                m_GettPointIDEMCmd.Dispose();
                m_GettPointIDEMCmd = null;
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Column ordinals of the channel query's select list; reordering either side without the
        /// other breaks the typed reads.
        /// </summary>
        private enum ChannelInfoIndexes : int
        {
            ChannelSettingID = 0,
            PointSettingID = 1,
            ElementModelSettingID = 2,
            SignalType = 3
        }

        private enum PointIDIndexes : int
        {
            PointID = 0
        }

        #endregion

        #region Class Member Declarations

        private readonly Guid m_MachineModelD = Guid.Empty;
        private readonly Guid m_ElementInMMID = Guid.Empty;
        private readonly Guid[] m_ChannelID;

        /// <summary>
        /// Filled in input order by DoExecute, with one entry per matched channel; set to null when
        /// DoExecute fails.
        /// </summary>
        private List<DO.ChannelInfoDO> m_Result = new List<DO.ChannelInfoDO>();
        private SqlCommand m_GetPointIDMMCmd;
        private SqlCommand m_GettPointIDEMCmd;

        #endregion
    };

    #endregion
}
