/*
 * Opens a connection to a local named SQL Server instance with credentials from the client checker
 * and returns it open, owned by the caller. For any database other than master it first attaches
 * the database from its .mdf file if sysdatabases does not list it yet, then switches the
 * connection to that database.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class SQLConnector
    {
        public static SqlConnection SQLConnect(string dbName)
        {
	        IClientChecker clientChecker = ClientCheckerProvider.GetInstance();
	        string sqlLogin;
	        string sqlPassword;
	        clientChecker.GetSQLServerAccessParameters(out sqlLogin, out sqlPassword);
            string strTemp = "Data Source=localhost\\VDE_SQL_SERVER;Initial Catalog=master; User ID=" + sqlLogin + ";Password=" + sqlPassword + ";Connect Timeout = 60";
  
           	SqlConnection connection = new SqlConnection(strTemp);
        	connection.Open();
            // ToUpper makes the check case-insensitive; master already exists on the server, so it
            // needs no attach.
            if (dbName.ToUpper() != "MASTER")
            {
                SqlCommand cmd = null;
                try
                {
                    // Example: dbName Plant1 gives <DBCatalog>\Plant1\Plant1.mdf.
                    string mdfPath = CommonConstants.DBCatalog + "\\" + dbName + "\\" + dbName + ".mdf";
                    // Single quotes are doubled inside string literals and closing brackets inside
                    // the bracketed name, so a name like O'Brien stays one literal.
                    cmd = new SqlCommand(string.Format(@"IF NOT EXISTS(SELECT NAME FROM SYSDATABASES WHERE NAME = N'{0}')
                                CREATE DATABASE [{1}] ON (FILENAME = '{2}') FOR ATTACH", dbName.Replace("'", "''"), dbName.Replace("]", "]]"), mdfPath.Replace("'", "''")), connection);
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                    connection.ChangeDatabase(dbName);
                }
                catch (SqlException ex)
                {
                    // Failures while attaching or switching are rethrown as a VDSrvException that
                    // names the database, using localized texts.
                    VDSrvException vdsrvEx = new VDSrvException(ex, "VDESrv.exe user", "",
                        ResourceLoaderStr.GetString("OpOpenDBName"), MessageType.ERROR, -1, "SQLConnect",
                        string.Format(ResourceLoaderStr.GetString("SQLConnectErrorMessage"), dbName),
                        string.Format(ResourceLoaderStr.GetString("SQLConnectErrorReason"), dbName),
                        ResourceLoaderStr.GetString("SQLConnectErrorRecomendation"), ReportType.REPORT_TO_SERVICE, 
                        DetailType.WITH_EXCEPTION_INFO);

                    throw vdsrvEx;
                }
                finally
                {
                    if (cmd != null)
                    {
                        cmd.Dispose();
                    }
                }
            }
	        return connection;
        }
    }
}
