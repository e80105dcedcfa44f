/*
 * Sets up and removes the rolling bearings catalog database on the local SQL Server, and records
 * the outcome in the VDEServer event log and in the Setup registry key. InstallRBCatalog reads the
 * catalog file path from the registry and recreates the VDERBCatalog database. It then imports
 * that preset file, plus the user bearings archive if one exists. UninstallRBCatalog first exports
 * user bearings to that same archive, then drops the database. Install can therefore restore them
 * later. Both methods capture any exception instead of throwing, close their connection, and end
 * in ExecuteFinalActions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.ServiceProcess;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Principal;
using System.Diagnostics.Eventing.Reader;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.VDESrv;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Zenledor.VDESrv
{
    internal static class RBCatalogInstaller
    {
        /// <summary>
        /// Registry value under the Setup key that holds the full path of the catalog preset file
        /// read by GetRBCatalogFileName.
        /// </summary>
        private const string m_regKeyRBCatalogPath = "RBCatalogPath";
        /// <summary>
        /// Registry value under the Setup key that holds the message of the last failed install or
        /// uninstall; it is removed after a successful run.
        /// </summary>
        private const string m_regKeyRBCatalogError = "RBCatalogError";

        /// <summary>
        /// The instance's logins, from VDESrv.exe.config beside this library: the installer runs in
        /// the install tool's process, whose own settings file does not hold them.
        /// </summary>
        private static System.Configuration.ConnectionStringSettingsCollection ConnectionStrings
        {
            get { return System.Configuration.ConfigurationManager.OpenExeConfiguration(Path.Combine(Path.GetDirectoryName(typeof(RBCatalogInstaller).Assembly.Location), "VDESrv.exe")).ConnectionStrings.ConnectionStrings; }
        }
        
        /// <summary>
        /// Connects through the VDESqlServer login to create the database, then through the
        /// VDERBCatalog login to fill it. An empty registry path and a missing file both end up as
        /// a captured exception, not as a thrown one.
        /// </summary>
        public static void InstallRBCatalog()
        {
            Exception exception = null;
            SqlConnection connection = null;
            try
            {
                string rbCatalogFileName = GetRBCatalogFileName();
                if (!String.IsNullOrEmpty(rbCatalogFileName))
                {
                    if (File.Exists(rbCatalogFileName))
                    {
                        connection = new SqlConnection(ConnectionStrings["VDESqlServer"].ConnectionString);
                        connection.Open();
                        
                        DbCommand dropCmd = connection.CreateCommand();
                        // Any failure of this drop is ignored, for example when the database does
                        // not exist yet on a first install; only the CREATE below must succeed.
                        dropCmd.CommandText = String.Format("DROP DATABASE {0}", "VDERBCatalog");
                        try
                        {
                            dropCmd.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                        }
                        
                        DbCommand createCmd = connection.CreateCommand();
                        createCmd.CommandText = String.Format("CREATE DATABASE {0}", "VDERBCatalog");
                        createCmd.ExecuteNonQuery();

                        DbCommand cmd = connection.CreateCommand();
                        // Stops SQL Server from closing the new database when its last connection
                        // ends.
                        cmd.CommandText = String.Format("ALTER DATABASE {0} SET AUTO_CLOSE OFF", "VDERBCatalog");
                        cmd.ExecuteNonQuery();

                        Zenledor.RBDatabaseProcessor.RBDatabaseProcessor rbDatabase = new Zenledor.RBDatabaseProcessor.RBDatabaseProcessor(
                            SqlClientFactory.Instance, ConnectionStrings["VDERBCatalog"].ConnectionString);
                        rbDatabase.ImportDbPreset(rbCatalogFileName);
                        
                        // Restores the user bearings that UninstallRBCatalog saved to
                        // UserRollingBearings.zip in the DBCatalog folder; with no folder or no
                        // archive, only the preset is loaded.
                        if (!String.IsNullOrEmpty(CommonConstants.DBCatalog))
                        {
                            string zipFileName = CommonConstants.DBCatalog + "\\UserRollingBearings.zip";
                            if (File.Exists(zipFileName))
                            {
                                rbDatabase.ImportDbUserFile(zipFileName);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(String.Format("Rolling Bearings Catalog file '{0}' does not exist", rbCatalogFileName));
                    }
                }
                else
                {
                    throw new Exception("Rolling Bearings Catalog file name is not defined in the Registry");
                }
            }
            catch (Exception ex)
            {
                // Not rethrown: callers learn of the failure only through the event log and the
                // RBCatalogError registry value.
                exception = ex;
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }

                ExecuteFinalActions(exception);
            }
        }
        
        /// <summary>
        /// Export runs before the drop, so a failed export leaves the database in place. Unlike the
        /// drop in InstallRBCatalog, this drop is not guarded, so a missing database is recorded as
        /// an error.
        /// </summary>
        public static void UninstallRBCatalog()
        {
            Exception exception = null;
            SqlConnection connection = null;
            try
            {
                ExportUserBearings();

                connection = new SqlConnection(ConnectionStrings["VDESqlServer"].ConnectionString);
                connection.Open();

                DbCommand dropCmd = connection.CreateCommand();
                dropCmd.CommandText = String.Format("DROP DATABASE {0}", "VDERBCatalog");
                dropCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                exception = ex;
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }

                ExecuteFinalActions(exception);
            }
        }

        /// <summary>
        /// Returns an empty string when the Setup key is absent or the value is missing or not a
        /// string; InstallRBCatalog treats that as an undefined path.
        /// </summary>
        private static string GetRBCatalogFileName()
        {
            string rbCatalogFileName = String.Empty;
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Zenledor\\VD-Expert\\Setup");
            if (regKey == null)
            {
                return rbCatalogFileName;
            }
            
            object buf = regKey.GetValue(m_regKeyRBCatalogPath);
            if (buf is String)
            {
                rbCatalogFileName = buf as String;
            }
            
            regKey.Close();
            return rbCatalogFileName;
        }

        /// <summary>
        /// Writes user bearings from the existing catalog database to the archive that
        /// InstallRBCatalog later imports. An old archive is deleted first. When DBCatalog is
        /// empty, nothing is exported.
        /// </summary>
        private static void ExportUserBearings()
        {
            Zenledor.RBDatabaseProcessor.RBDatabaseProcessor rbDatabase = new Zenledor.RBDatabaseProcessor.RBDatabaseProcessor(
                SqlClientFactory.Instance, ConnectionStrings["VDERBCatalog"].ConnectionString);
            if (!String.IsNullOrEmpty(CommonConstants.DBCatalog))
            {
                string zipFileName = CommonConstants.DBCatalog + "\\UserRollingBearings.zip";
                if (File.Exists(zipFileName))
                {
                    File.Delete(zipFileName);
                }
                rbDatabase.ExportDbUserFile(zipFileName);
            }
            rbDatabase.Dispose();
        }

        /// <summary>
        /// Called from both finally blocks with the captured exception, or null on success. Logs a
        /// failure as a Fatal record, then resets RBCatalogError so the registry shows only this
        /// run's result.
        /// </summary>
        private static void ExecuteFinalActions(Exception exception)
        {
            IVDEventLog rbCatalogLog = VDEventLogsProvider.EventLogs.OpenLog("VDEServer");
            
            if (exception != null)
            {
                string stackTrace = exception.StackTrace;
                Exception innerEx = exception.InnerException;
                // Each inner trace is put in front of the text built so far, so for outer O with
                // inner I1 and I1's inner I2, the result reads I2, then I1, then O.
                while (innerEx != null)
                {
                    if (!String.IsNullOrEmpty(innerEx.StackTrace))
                    {
                        stackTrace = String.Format("Inner exception stack trace --->\n{0}\nEnd of inner exception stack trace.\n{1}", innerEx.StackTrace, stackTrace);
                    }
                    innerEx = innerEx.InnerException;
                }
                VDEventLogRecord rec = new VDEventLogRecord(DateTime.Now, "", "RBCatalogInstaller", MessageType.Fatal, -1,
                    exception.Source, exception.Message, "", "", stackTrace);
                rbCatalogLog.Write(rec);
            }

            // The key is opened writable for the delete and set below; without the key, only the
            // event log gets the error.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Zenledor\\VD-Expert\\Setup", true);
            if (regKey == null)
            {
                return;
            }

            // The false argument makes the delete pass silently when the value is absent.
            regKey.DeleteValue(m_regKeyRBCatalogError, false);
            if (exception != null)
            {
                regKey.SetValue(m_regKeyRBCatalogError, exception.Message);
            }

            regKey.Close();
        }
    }
}
