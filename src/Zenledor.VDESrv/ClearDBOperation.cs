/*
 * Clears a measurement database in a fixed order: it deletes machine events, removes long-signal
 * points that have no measurements, and empties the optional APF, ORT and bump-test point link
 * tables. It then switches the connection to master and shrinks the database. After the SQL work
 * it deletes the Trends, Waves, BlackBox, DeviceAPF and BumpTest folders under the catalog path
 * and clears the in-memory wave cache. Every statement runs as its own command on one connection
 * opened for m_DBName, with no timeout and no transaction, and failures are logged and rethrown
 * wrapped in VDSrvException.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Removes stored measurement data from the named database, shrinks the database, and deletes
    /// its data folders on disk. It opens its own connection to m_DBName rather than the
    /// operation's shared one.
    /// </summary>
    internal sealed class ClearDBOperation : BaseOperation
    {
        /// <summary>
        /// Runs only when both long-signal tables exist. It collects the long-signal points that
        /// have no measurements and deletes their whole settings chain, matched by the IDs kept in
        /// #TEMP.
        /// </summary>
        private const string deleteNoMeasuresLSPoints = @"
            IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TLONG_SIGNAL_SETTINGS')
                AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TLSPOINT_MACHINE_LINKS')
            BEGIN
                CREATE TABLE #TEMP
                (
                    MACHINE_ID UNIQUEIDENTIFIER,
                    POINT_ID UNIQUEIDENTIFIER,
	                POINT_SETTING_ID UNIQUEIDENTIFIER,
	                CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
	                PARAMETER_SETTING_ID UNIQUEIDENTIFIER
                )

                INSERT INTO #TEMP (MACHINE_ID, 
                                   POINT_ID,
				                   POINT_SETTING_ID,
				                   CHANNEL_SETTING_ID,
				                   PARAMETER_SETTING_ID)

                SELECT 
	                LSPML.MACHINE_ID, 
	                PT.POINT_ID,
	                PTS.POINT_SETTING_ID,
	                CHS.CHANNEL_SETTING_ID,
	                PS.PARAMETER_SETTING_ID	
                FROM
	                TLONG_SIGNAL_SETTINGS LSS
		                JOIN TPARAMETER_SETTINGS PS ON LSS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TMODEL_PLANT_PARAMETER_LINKS MPPL ON PS.PARAMETER_SETTING_ID=MPPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CHPL ON PS.PARAMETER_SETTING_ID=CHPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CHS ON CHPL.CHANNEL_SETTING_ID=CHS.CHANNEL_SETTING_ID
		                LEFT OUTER JOIN TPARENT_CHANNEL_PARAMETER_LINKS PCHPL ON PS.PARAMETER_SETTING_ID=PCHPL.PARAMETER_SETTING_ID AND 
														                 PCHPL.CHANNEL_SETTING_ID=CHS.CHANNEL_SETTING_ID
		                JOIN TPOINT_SETTINGS PTS ON CHS.POINT_SETTING_ID=PTS.POINT_SETTING_ID
		                JOIN TPOINT PT ON PTS.POINT_SETTING_ID=PT.POINT_SETTING_ID
		                JOIN TLSPOINT_MACHINE_LINKS LSPML ON PT.POINT_ID=LSPML.POINT_ID
                WHERE
	                PT.POINT_ID NOT IN
	                (SELECT POINT_ID FROM TMEASUREMENTS)

                DELETE TLONG_SIGNAL_SETTINGS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
                DELETE TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
                DELETE TMODEL_PLANT_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
                DELETE TCHANNEL_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
                DELETE TPARENT_CHANNEL_PARAMETER_LINKS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM #TEMP)
                DELETE TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID IN (SELECT CHANNEL_SETTING_ID FROM #TEMP)
                DELETE TPOINT_SETTINGS WHERE POINT_SETTING_ID IN (SELECT POINT_SETTING_ID FROM #TEMP)
                DELETE TPOINT WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)
                DELETE TLSPOINT_MACHINE_LINKS WHERE POINT_ID IN (SELECT POINT_ID FROM #TEMP)

                DROP TABLE #TEMP
            END";

        /// <summary>
        /// These IF EXISTS guards let one operation work on databases that do not have the optional
        /// point tables.
        /// </summary>
        private const string queryClearAPFPoints = @"
            IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TAPFPOINT_MACHINE_LINKS')
                DELETE FROM TAPFPOINT_MACHINE_LINKS";

        /// <summary>
        /// Same single-statement pattern as the APF query; on a database without this table the
        /// batch runs and changes nothing.
        /// </summary>
        private const string queryClearORTPoints = @"
            IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TORTPOINT_MACHINE_LINKS')
                DELETE FROM TORTPOINT_MACHINE_LINKS";

        /// <summary>
        /// The last of the optional link-table clears, each run as a separate command so one
        /// missing table never affects the others.
        /// </summary>
        private const string queryClearBumpTestPoints = @"
            IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'TBUMPTESTPOINT_MACHINE_LINKS')
                DELETE FROM TBUMPTESTPOINT_MACHINE_LINKS";        
        
        /// <summary>
        /// One name serves three purposes: the connection target, the quoted name inside DBCC
        /// SHRINKDATABASE, and a path segment under DBCatalog for the folder deletes.
        /// </summary>
        private readonly string m_DBName;

        /// <summary>
        /// parentOperation and contextObject go to the base class; DoExecute later reads DBCatalog
        /// from m_ContextObject to build the folder paths.
        /// </summary>
        public ClearDBOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            string DBName)
            : base(parentOperation, contextObject)
        {
            // The operation name is loaded from resources and reused as the source field of every
            // log message written by DoExecute.
            m_OperationName = ResourceLoaderStr.GetString("ClearDBOperation");

            m_DBName = DBName;

            // Marks the operation as a data write and, through m_CurrentHandler, requests a write
            // block and W rights before execution.
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
        }

        public override void DoExecute()
        {
            // All commands start as null so the finally block can tell which ones were created
            // before a failure and dispose only those.
            SqlConnection nc = null;
            SqlCommand metaDataDeleteComm = null;
            SqlCommand noMeasuresLSPointsDeleteComm = null;
            SqlCommand dbShrinkComm = null;
            SqlCommand apfPointsDeleteComm = null;
            SqlCommand ortPointsDeleteComm = null;
            SqlCommand bumpTestPointsDeleteComm = null;   

            try
            {
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("ClearDBOperationStarted"),
                    m_DBName), String.Empty, String.Empty, m_OperationName, MessageType.Information);

                // The connection is owned by this method: it is opened here for m_DBName and
                // closed and disposed in the finally block.
                nc = this.m_ContextSQL.SQLConnect(m_DBName);

                // The statement has no WHERE clause, so every row of TMACHINE_EVENTS is removed.
                metaDataDeleteComm = new SqlCommand(
                    "DELETE FROM TMACHINE_EVENTS"
                    , nc);

                // In ADO.NET a CommandTimeout of 0 means no limit, so long deletes on large tables
                // wait until they finish instead of failing.
                metaDataDeleteComm.CommandTimeout = 0;
                metaDataDeleteComm.ExecuteNonQuery();

                // #TEMP is a session temporary table that the batch creates and drops itself, so
                // each run starts without one.
                noMeasuresLSPointsDeleteComm = new SqlCommand(deleteNoMeasuresLSPoints, nc);

                noMeasuresLSPointsDeleteComm.CommandTimeout = 0;
                noMeasuresLSPointsDeleteComm.ExecuteNonQuery();

                // These three clears run after the long-signal cleanup and do not depend on one
                // another; a failure in any of them skips everything after it.
                apfPointsDeleteComm = new SqlCommand(queryClearAPFPoints, nc);
                apfPointsDeleteComm.CommandTimeout = 0;
                apfPointsDeleteComm.ExecuteNonQuery();

                ortPointsDeleteComm = new SqlCommand(queryClearORTPoints, nc);
                ortPointsDeleteComm.CommandTimeout = 0;
                ortPointsDeleteComm.ExecuteNonQuery();

                bumpTestPointsDeleteComm = new SqlCommand(queryClearBumpTestPoints, nc);
                bumpTestPointsDeleteComm.CommandTimeout = 0;
                bumpTestPointsDeleteComm.ExecuteNonQuery();

                //нужно установить текущей базой данных - master иначе будет ошибка
                nc.ChangeDatabase("master");

                // The name is written into a quoted literal, so single quotes are doubled to keep
                // the statement valid. 10 is the percentage of free space to leave after the
                // shrink.
                string query = String.Format("DBCC SHRINKDATABASE('{0}', 10)",
                    m_DBName == null ? null : m_DBName.Replace("'", "''"));
                // This runs on the same connection, which now points at master, and it also has no
                // timeout because shrinking can take long.
                dbShrinkComm = new SqlCommand(query, nc);
                dbShrinkComm.CommandTimeout = 0;
                dbShrinkComm.ExecuteNonQuery();

                // Data folders live under DBCatalog\<DBName>\. A folder that is missing is
                // skipped, and one that exists is deleted with everything inside it.
                string workDir = m_ContextObject.DBCatalog + "\\" + m_DBName + @"\Trends\";
                
                // For example, with DBCatalog "D:\Data" and m_DBName "Plant1", workDir here is
                // "D:\Data\Plant1\Trends\".
                if (System.IO.Directory.Exists(workDir))
                {
                    // With recursive set to true, files and subfolders are removed too; a locked
                    // file makes the call throw, and the folders after it stay in place.
                    System.IO.Directory.Delete(workDir, true);
                }

                // The same variable is reused for each folder, and each step rebuilds the full
                // path from DBCatalog and m_DBName.
                workDir = m_ContextObject.DBCatalog + "\\" + m_DBName + @"\Waves\";
                if (System.IO.Directory.Exists(workDir))
                {
                    System.IO.Directory.Delete(workDir, true);
                }

                workDir = m_ContextObject.DBCatalog + "\\" + m_DBName + @"\BlackBox\";
                if (System.IO.Directory.Exists(workDir))
                {
                    System.IO.Directory.Delete(workDir, true);
                }

                workDir = m_ContextObject.DBCatalog + "\\" + m_DBName + @"\DeviceAPF\";
                if (System.IO.Directory.Exists(workDir))
                {
                    System.IO.Directory.Delete(workDir, true);
                }
                // The BumpTest folder is deleted last, right before the wave cache is cleared.
                workDir = m_ContextObject.DBCatalog + "\\" + m_DBName + @"\BumpTest\";
                if (System.IO.Directory.Exists(workDir))
                {
                    System.IO.Directory.Delete(workDir, true);
                }

                // The in-memory wave cache is cleared only after the files are gone, so it does
                // not keep serving deleted data.
                m_ContextDataManage.WavesDataManager.ClearAll();

                // The finished message is reached only when every SQL step and folder delete
                // completed without throwing.
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("ClearDBOperationFinished"),
                   m_DBName), String.Empty, String.Empty, m_OperationName, MessageType.Information);
            }
            catch (Exception rEx)
            {
                // Work finished before the failure is not rolled back: the commands run without a
                // transaction and the folder deletes are permanent.
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("ClearDBOperationFinishedWithErrors"),
                   m_DBName), String.Empty, String.Empty, m_OperationName, MessageType.Information);
                // The original exception is wrapped, so callers receive a VDSrvException whatever
                // the underlying failure was.
                VDSrvException exc = new VDSrvException(rEx);
                throw exc;
            }
            finally
            {
                // Each command is disposed on its own behind a null check; the order does not
                // matter because the commands share nothing but the connection.
                if (metaDataDeleteComm != null)
                {
                    metaDataDeleteComm.Dispose();
                }
                if (noMeasuresLSPointsDeleteComm != null)
                {
                    noMeasuresLSPointsDeleteComm.Dispose();
                }
                if (dbShrinkComm != null)
                {
                    dbShrinkComm.Dispose();
                }
                if (apfPointsDeleteComm != null)
                {
                    apfPointsDeleteComm.Dispose();
                }
                if (ortPointsDeleteComm != null)
                {
                    ortPointsDeleteComm.Dispose();
                }
                if (bumpTestPointsDeleteComm != null)
                {
                    bumpTestPointsDeleteComm.Dispose();
                }

                // If the failure came after ChangeDatabase, the connection being closed here
                // points at master rather than m_DBName.
                if (nc != null)
                {
                    nc.Close();
                    nc.Dispose();
                }
            }
        }

        /// <summary>
        /// This operation produces no result object; it always returns true with Result set to
        /// null, without checking whether DoExecute ran or succeeded.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = null;
            return true;
        }
    }
}
