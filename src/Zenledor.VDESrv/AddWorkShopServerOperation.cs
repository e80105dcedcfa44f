/*
 * Adds one server record to a workshop and refuses if that workshop already has a server. The
 * constructor rejects an empty workshop id, then sets the operation name, a StructWrite action, a
 * structure-write block request, E rights and SQL use. DoExecute counts the shop's rows in
 * TSHOP_SERVERS and inserts only when there are none, giving the server a new Guid that is written
 * into its Properties. GetResult hands back that Guid and returns true only when it is not
 * Guid.Empty. On any failure DoExecute resets the Guid to Guid.Empty before rethrowing, so
 * GetResult then reports false.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class AddWorkShopServerOperation : BaseOperation
    {
        /// <summary>
        /// Parent workshop id, used both in the duplicate check and as the inserted SHOP_ID; the
        /// constructor guarantees it is never Guid.Empty.
        /// </summary>
        private readonly Guid m_workshopID;
        /// <summary>
        /// The caller's server description; DoExecute writes the generated identifier into its
        /// Properties, and GetResult reads it back from there.
        /// </summary>
        private readonly WorkShopServerDO m_workshopServer;

        public AddWorkShopServerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid workshopId, WorkShopServerDO workshopServer)
            : base(parentOperation, contextObject)
        {
            
            m_OperationName = ResourceLoaderStr.GetString("AddWorkshopServerOperation");

            // The check runs from the constructor, so with an empty id no operation object is ever
            // created and DoExecute cannot run.
            if (workshopId == Guid.Empty)
            {
                throw new VDSrvException(
                                            m_CurrentHandler.CurrentClientHandler.ClientName,
                                            m_ContextObject.DBName,
                                            "AddWorkshopOperation",
                                            MessageType.MT_ERROR,
                                            -1,
                                            "AddWorkshopOperation",
                                            ResourceLoaderStr.GetString("ShopServerMustHaveParent"),
                                            ReportType.ClientMessage);
            };

            m_workshopID = workshopId;

            m_workshopServer = workshopServer;

            m_OperationAction = OperationActionType.StructWrite;

            // The block state and the E rights match the StructWrite action set above.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            SqlCommand selectCommand = null;

            try
            {
                selectCommand = m_SQLConnection.CreateCommand();
                // Enforces at most one server per shop by counting the existing rows for this
                // SHOP_ID.
                selectCommand.CommandText = "SELECT COUNT(*) FROM TSHOP_SERVERS WHERE SHOP_ID = @SHOP_ID";
                selectCommand.Parameters.AddWithValue("@SHOP_ID", m_workshopID);

                Int32 serversCount = Convert.ToInt32(selectCommand.ExecuteScalar());

                // Any existing row blocks the insert: a count of 1 already throws with the
                // ShopMustHaveOneServer message.
                if (serversCount != 0)
                {
                    throw new VDSrvException(
                                            m_CurrentHandler.CurrentClientHandler.ClientName,
                                            m_ContextObject.DBName,
                                            "AddWorkshopOperation",
                                            MessageType.MT_ERROR,
                                            -1,
                                            "AddWorkshopOperation",
                                            ResourceLoaderStr.GetString("ShopMustHaveOneServer"),
                                            ReportType.ClientMessage);
                }

                cmd = m_SQLConnection.CreateCommand();

                string sql =
                                @"INSERT INTO 
                        dbo.TSHOP_SERVERS(SHOP_SERVER_ID, ADDRESS, SHOP_ID)
                        VALUES(@SHOP_SERVER_ID, @ADDRESS, @SHOP_ID)";

                cmd.CommandText = sql;

                ((Description)m_workshopServer.Properties).Identifier = Guid.NewGuid();

                // The Guid is generated just before the insert and stored on the server's
                // Properties first, so the row key and the value GetResult returns are the same.
                cmd.Parameters.AddWithValue("@SHOP_SERVER_ID", ((Description)m_workshopServer.Properties).Identifier);
                cmd.Parameters.AddWithValue("@ADDRESS", m_workshopServer.Properties.Address);
                cmd.Parameters.AddWithValue("@SHOP_ID", m_workshopID);

                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // After reporting, the identifier is reset to Guid.Empty, so GetResult returns
                // false whether the count check, the insert or the identifier assignment failed.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

                ((Description)m_workshopServer.Properties).Identifier = Guid.Empty;

                throw;
            }
            finally
            {
                // Either command can still be null if an earlier step threw, hence the null checks
                // before Dispose.
                if (selectCommand != null)
                    selectCommand.Dispose();
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            // Before DoExecute has run, this is whatever identifier the caller's object already
            // carried.
            Result = ((Description)m_workshopServer.Properties).Identifier;

            return ((Description)m_workshopServer.Properties).Identifier != Guid.Empty;
        }
    }
}
