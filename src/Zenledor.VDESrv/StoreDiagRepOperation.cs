/*
 * Imports one diagnostic report file into the SQL database for the workshop the file names.
 * DoOperation opens the file and rejects it unless its depth is a whole number of sample periods,
 * with at least two samples. It then resolves the shop id from the file's company, system and
 * workshop codes and loads the machine numbers known for that shop. Inside a single transaction it
 * writes a report header, one row per known machine, and the regime and state samples where a
 * value starts, changes or ends. Every outcome, success or error, reaches Complete from the
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Zenledor.VDEFacade;
using Zenledor.Astd2DataFiles;
using System.ComponentModel;
using System.IO;
using System.Data;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Long-running write operation that runs through the BaseOperation machinery; the constructor
    /// only configures it, and DoOperation does the import.
    /// </summary>
    class StoreDiagRepOperation : BaseOperation
    {

        #region Constants
        private const string CheckCmdText = @"
            set @SHOP_ID = (select SHOP_ID from TSHOPS s
                            inner join TPLANTS p on p.PLANT_ID = s.PLANT_ID and p.CODE = @plant_code
                            inner join TORGANIZATIONS o on o.ORGANIZATION_ID = p.ORGANIZATION_ID and o.code = @org_code
                            where s.CODE = @shop_code);

            if (@SHOP_ID is NULL)
            begin
                set @SHOP_ID = (select TOP 1 SHOP_ID from TSHOPS s
                                inner join TPLANTS p on p.PLANT_ID = s.PLANT_ID
                                inner join TORGANIZATIONS o on o.ORGANIZATION_ID = p.ORGANIZATION_ID and o.code = @plant_code
                                where s.CODE = @shop_code);
            end

            --select count(*) from tmachines where machine_id in (@@machineIdList);";
        private const string InsertShopReportCmdText = @"
            INSERT INTO [dbo].[TSHOP_REPORT]
                       ([REPORT_ID]
                       ,[SHOP_ID]
                       ,[DATETIME_FROM]
                       ,[DATETIME_TO]
                       ,[DATETIME_UPDATE])
                 VALUES
                       (@REPORT_ID
                       ,@SHOP_ID
                       ,@DATETIME_FROM
                       ,@DATETIME_TO
                       ,@DATETIME_UPDATE)";
        /// <summary>
        /// Lists the machine numbers registered for the shop. The file's machines are checked
        /// against this list, and unlisted ones are skipped.
        /// </summary>
        private const string CheckMachineExists = @"select NUMBER from TMACHINES where SHOP_ID = @SHOP_ID order by NUMBER;";
        /// <summary>
        /// Maps the file's machine number to MACHINE_ID and returns it through the output
        /// parameter. The recommendation id is replaced by NULL when it is not present in
        /// TRECOMENDATIONS. A missing machine raises a severity 15 error, which reaches the client
        /// as a SqlException and rolls the import back.
        /// </summary>
        private const string InsertShopReportMachineCmdText = @"
            set @MACHINE_ID = (select MACHINE_ID from TMACHINES where SHOP_ID = @SHOP_ID and NUMBER = @NUMBER);
            set @RECOMENDATION_ID = (select RECOMENDATION_ID from TRECOMENDATIONS where RECOMENDATION_ID = @RECOMENDATION_ID);

            if (@MACHINE_ID IS NOT NULL)
            BEGIN
                INSERT INTO [dbo].[TSHOP_REPORT_MACHINE]
                           ([REPORT_ID]
                           ,[MACHINE_ID]
                           ,[ALARM]
                           ,[WARNING]
                           ,[RUNHOURS]
                           ,[RECOMENDATION_ID])
                     VALUES
                           (@REPORT_ID
                           ,@MACHINE_ID
                           ,@ALARM
                           ,@WARNING
                           ,@RUNHOURS
                           ,@RECOMENDATION_ID)
            END
            ELSE
            BEGIN
                declare @msg nvarchar(2500);
                set @msg = 'Machine #' + cast(@NUMBER as nvarchar) + ' (workshop_id = ' + cast(@SHOP_ID as nvarchar(36)) + ') not found';
                RAISERROR (@msg, 15, 1)
            END";
        /// <summary>
        /// Inserts a regime point only if none exists yet for this machine and timestamp, in any
        /// report. Overlapping reports therefore keep the first stored value instead of failing.
        /// </summary>
        private const string InsertShopReportMachineRegimeCmdText = @"
            if ( (SELECT COUNT(*) FROM [dbo].[TSHOP_REPORT_MACHINE_REGIME] WHERE [MACHINE_ID] = @MACHINE_ID AND [DATETIME] = @DATETIME) = 0)
            BEGIN
                INSERT INTO [dbo].[TSHOP_REPORT_MACHINE_REGIME]
                           ([REPORT_ID]
                           ,[MACHINE_ID]
                           ,[DATETIME]
                           ,[REGIME_ID])
                     VALUES
                           (@REPORT_ID
                           ,@MACHINE_ID
                           ,@DATETIME
                           ,@REGIME_ID)
            END";
        /// <summary>
        /// Same guarded insert as the regime command, applied to machine states.
        /// </summary>
        private const string InsertShopReportMachineStateCmdText = @"
            if ( (SELECT COUNT(*) FROM [dbo].[TSHOP_REPORT_MACHINE_STATE] WHERE [MACHINE_ID] = @MACHINE_ID AND [DATETIME] = @DATETIME) = 0)
            BEGIN
                INSERT INTO [dbo].[TSHOP_REPORT_MACHINE_STATE]
                           ([REPORT_ID]
                           ,[MACHINE_ID]
                           ,[DATETIME]
                           ,[STATE_ID])
                     VALUES
                           (@REPORT_ID
                           ,@MACHINE_ID
                           ,@DATETIME
                           ,@STATE_ID)
            END";
        #endregion //Constants

        #region Fields
        /// <summary>
        /// Set at the start of DoOperation and used for every progress report and for the final
        /// Complete call.
        /// </summary>
        private AsyncOperation m_Operation;
        /// <summary>
        /// Full path passed to the file reader; the short name derived from it is used only in user
        /// messages.
        /// </summary>
        private readonly string m_FileName;
        private readonly string m_ShortFileName;
        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Configures the operation as a data write that requests a write block and W rights, and
        /// marks it as using SQL.
        /// </summary>
        public StoreDiagRepOperation ( BaseOperation parentOperation, IDCObject_MainProperties contextObject, string fileName )
            : base (parentOperation, contextObject)
        {
            m_FileName = fileName;
            m_ShortFileName = new FileInfo(m_FileName).Name;
            m_OperationName = m_ActivityName = ResourceLoaderStr.GetString("OpImportDiagRepName");
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Returns nothing directly: the result reaches the caller through Complete, with error
        /// left null on success or set to the mapped exception on failure.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;

            Exception error = null;
            SqlTransaction transaction = null;
            SqlCommand cmdCheck = null;
            SqlCommand cmdInsertShopReport = null;
            SqlCommand cmdInsertReportMachine = null;
            SqlCommand cmdInsertMachineRegime = null;
            SqlCommand cmdInsertMachineState = null;
            // Created before the try block so the finally block can always close it, even when
            // Open throws.
            Astd2DiagReportFile file = new Astd2DiagReportFile();

            #region Check parameters
            try
            {
                Guid workShopId;
                // One new id per import, shared by the header and by every machine, regime and
                // state row.
                Guid reportId = Guid.NewGuid();
                UInt32 recCount;

                #region Check file
                file.Open(m_FileName);
                // Sample count is Depth / Period. For example, depth 3600 and period 60 give 60
                // records. A zero period yields 0, which the next check rejects before the modulus
                // can divide by zero.
                recCount = (UInt32)((file.Period != 0) ? (Int32)(file.Depth / file.Period) : 0);
                // Rejects fewer than two samples or a depth that is not a multiple of the period.
                // For example, depth 3650 with period 60 leaves 50 and fails, and depth 60 with
                // period 60 gives a single sample and also fails.
                if (recCount < 2 || (file.Depth % file.Period) != 0)
                {
                    throw new VDException(m_OperationName, MessageType.Error, -1, m_OperationName, ResourceLoaderStr.GetString("OpImportDiagRepWrongData"), ReportType.User);
                }
                #endregion

                #region Check context
                cmdCheck = m_SQLConnection.CreateCommand();
                // A timeout of 0 lets the command run without a time limit; every command in this
                // method is set the same way.
                cmdCheck.CommandTimeout = 0;
                cmdCheck.CommandText = CheckCmdText;
                cmdCheck.Parameters.Add("@SHOP_ID", SqlDbType.UniqueIdentifier);
                cmdCheck.Parameters["@SHOP_ID"].Direction = ParameterDirection.Output;
                cmdCheck.Parameters.AddWithValue("@ORG_CODE", (int)file.SysId.CompanyCode);
                cmdCheck.Parameters.AddWithValue("@PLANT_CODE", (int)file.SysId.SystemCode);
                cmdCheck.Parameters.AddWithValue("@SHOP_CODE", (int)file.SysId.WorkShopCode);
                cmdCheck.ExecuteNonQuery();

                // A NULL output means neither lookup found the shop. The thrown warning goes to
                // the catch block and is passed on through Complete.
                if (cmdCheck.Parameters["@SHOP_ID"].Value != DBNull.Value)
                {
                    workShopId = (Guid)cmdCheck.Parameters["@SHOP_ID"].Value;
                }
                else
                {
                    throw new VDException(m_OperationName, MessageType.Warning, -1, m_OperationName,
                            string.Format(ResourceLoaderStr.GetString("OpImportDiagRepShopNotFound"), file.SysId.WorkShopCode, file.SysId.SystemCode, file.SysId.CompanyCode),
                            ReportType.User);
                }

                // Disposed here because the variable is reassigned to the machine-list command
                // below; the finally block disposes only that second command.
                cmdCheck.Dispose();
                #endregion

                #region Check machines
                List<Int32> existsMachines = new List<int>();
                cmdCheck = m_SQLConnection.CreateCommand();
                cmdCheck.Parameters.AddWithValue("@SHOP_ID", workShopId);
                cmdCheck.CommandText = CheckMachineExists;
                // The reader is closed before any other command runs on the same connection and
                // before the transaction starts.
                SqlDataReader reader = cmdCheck.ExecuteReader();
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        existsMachines.Add(reader.GetInt32(0));
                    }
                    reader.Close();
                }

                // Collects file machine numbers the shop does not know. For example, missing 3 and
                // 7 build "3, 7, ", and the trailing ", " is removed for the message.
                String machList = String.Empty;
                foreach (IDiagReportMachine machine in file.ReportMachines)
                {
                    machList += existsMachines.Contains(machine.MachineId) ? "" : machine.MachineId + ", ";
                }
                // Missing machines produce only a hidden-detail warning; the import continues and
                // the loop below skips them.
                if (machList != String.Empty)
                {
                    String msgText = string.Format(ResourceLoaderStr.GetString("OpImportDiagRepMachineNotFound"), machList.Remove(machList.Length - 2), 
                            file.SysId.WorkShopCode, file.SysId.SystemCode, file.SysId.CompanyCode);
                    VDSrvException msg = new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_CurrentHandler.CurrentClientHandler.DBName,
                        m_OperationName, MessageType.Warning, -1, m_OperationName, msgText, ReportType.User);
                    msg.DetailType = DetailType.Hide;
                    VDException.Report(msg);
                }
                #endregion
                #endregion //Check parameters

                #region Import data
                // The transaction starts only after all checks, so earlier failures have nothing
                // to roll back. Every insert below is bound to it.
                transaction = m_SQLConnection.BeginTransaction();

                #region future Command init
                cmdInsertShopReport = m_SQLConnection.CreateCommand();
                cmdInsertShopReport.CommandTimeout = 0;
                cmdInsertShopReport.Transaction = transaction;
                //CMD: cmdInsertShopReport
                cmdInsertShopReport.CommandText = InsertShopReportCmdText;
                cmdInsertShopReport.Parameters.AddWithValue("@REPORT_ID", reportId);
                cmdInsertShopReport.Parameters.AddWithValue("@SHOP_ID", workShopId);
                cmdInsertShopReport.Parameters.AddWithValue("@DATETIME_FROM", file.DateTimeFrom.ToUniversalTime());
                // The end time is the timestamp of the last sample, not the end of the depth. For
                // example, depth 3600 and period 60 give From + 3540 s.
                cmdInsertShopReport.Parameters.AddWithValue("@DATETIME_TO", file.DateTimeFrom.AddSeconds(file.Depth - file.Period).ToUniversalTime());
                cmdInsertShopReport.Parameters.AddWithValue("@DATETIME_UPDATE", DateTime.Now);
                cmdInsertShopReport.ExecuteNonQuery();

                //CMD: cmdInsertReportMachine
                cmdInsertReportMachine = m_SQLConnection.CreateCommand();
                cmdInsertReportMachine.CommandTimeout = 0;
                cmdInsertReportMachine.Transaction = transaction;
                cmdInsertReportMachine.CommandText = InsertShopReportMachineCmdText;
                cmdInsertReportMachine.Parameters.AddWithValue("@REPORT_ID", reportId);
                cmdInsertReportMachine.Parameters.AddWithValue("@SHOP_ID", workShopId);
                // Filled by the SQL batch on each execute, then read back to key that machine's
                // regime and state rows.
                cmdInsertReportMachine.Parameters.Add("@MACHINE_ID", SqlDbType.UniqueIdentifier);
                cmdInsertReportMachine.Parameters["@MACHINE_ID"].Direction = ParameterDirection.Output;
                cmdInsertReportMachine.Parameters.Add("@ALARM", SqlDbType.Bit);
                cmdInsertReportMachine.Parameters.Add("@WARNING", SqlDbType.Bit);
                cmdInsertReportMachine.Parameters.Add("@RUNHOURS", SqlDbType.Int);
                cmdInsertReportMachine.Parameters.Add("@RECOMENDATION_ID", SqlDbType.Int);
                // Carries the machine number from the file, which the batch uses to look up
                // MACHINE_ID within the shop.
                cmdInsertReportMachine.Parameters.Add("@NUMBER", SqlDbType.Int);

                //CMD: cmdInsertMachineState
                cmdInsertMachineState = m_SQLConnection.CreateCommand();
                cmdInsertMachineState.CommandTimeout = 0;
                cmdInsertMachineState.Transaction = transaction;
                cmdInsertMachineState.CommandText = InsertShopReportMachineStateCmdText;
                cmdInsertMachineState.Parameters.AddWithValue("@REPORT_ID", reportId);
                cmdInsertMachineState.Parameters.Add("@MACHINE_ID", SqlDbType.UniqueIdentifier);
                cmdInsertMachineState.Parameters.Add("@DATETIME", SqlDbType.DateTime);
                cmdInsertMachineState.Parameters.Add("@STATE_ID", SqlDbType.Int);

                //CMD: cmdInsertMachineRegime
                cmdInsertMachineRegime = m_SQLConnection.CreateCommand();
                cmdInsertMachineRegime.CommandTimeout = 0;
                cmdInsertMachineRegime.Transaction = transaction;
                cmdInsertMachineRegime.CommandText = InsertShopReportMachineRegimeCmdText;
                cmdInsertMachineRegime.Parameters.AddWithValue("@REPORT_ID", reportId);
                cmdInsertMachineRegime.Parameters.Add("@MACHINE_ID", SqlDbType.UniqueIdentifier);
                cmdInsertMachineRegime.Parameters.Add("@DATETIME", SqlDbType.DateTime);
                cmdInsertMachineRegime.Parameters.Add("@REGIME_ID", SqlDbType.Int);

                #endregion //future Command init

                // Iterates by index so the progress percentage can be derived from the machine's
                // position.
                for (int iMach = 0; iMach < file.ReportMachines.Length; iMach++)
                {
                    IDiagReportMachine machine = file.ReportMachines[iMach];
                    if (existsMachines.Contains(machine.MachineId))
                    {
                        // Copies only the first recCount samples, so extra trailing values in the
                        // machine's arrays are ignored.
                        sbyte[] States = new sbyte[recCount];
                        Buffer.BlockCopy(machine.States, 0, States, 0, (int)recCount * sizeof(sbyte));
                        sbyte[] Regimes = new sbyte[recCount];
                        Buffer.BlockCopy(machine.Regimes, 0, Regimes, 0, (int)recCount * sizeof(sbyte));

                        cmdInsertReportMachine.Parameters["@NUMBER"].Value = machine.MachineId;
                        cmdInsertReportMachine.Parameters["@ALARM"].Value = machine.Alarm;
                        cmdInsertReportMachine.Parameters["@WARNING"].Value = machine.Warning;
                        cmdInsertReportMachine.Parameters["@RUNHOURS"].Value = machine.RunHours;
                        cmdInsertReportMachine.Parameters["@RECOMENDATION_ID"].Value = machine.RecomID;
                        // Fails with a SqlException if the machine was removed since the check,
                        // which aborts and rolls back the whole import.
                        cmdInsertReportMachine.ExecuteNonQuery();

                        Guid machineId = (Guid)cmdInsertReportMachine.Parameters["@MACHINE_ID"].Value;

                        // Starting at -1 does not matter, because the first sample is always
                        // written through the i == 0 condition.
                        int prevRegimeValue = -1;
                        int prevStateValue = -1;

                        // Stores only change points plus the first and last sample. For example,
                        // regimes 2,2,2,5,5 at period 60 write 2 at 0 s, 5 at 180 s and 5 at 240
                        // s. Each timestamp is From + i * Period, converted to UTC.
                        for (int i = 0; i < recCount; i++)
                        {
                            if (i == 0 || i == (recCount - 1) || prevRegimeValue != machine.Regimes[i])
                            {
                                DateTime time = file.DateTimeFrom.AddSeconds(i * file.Period).ToUniversalTime();
                                cmdInsertMachineRegime.Parameters["@MACHINE_ID"].Value = machineId;
                                cmdInsertMachineRegime.Parameters["@DATETIME"].Value = time;
                                // Records the written value so the next sample is compared against
                                // the last stored regime.
                                cmdInsertMachineRegime.Parameters["@REGIME_ID"].Value = prevRegimeValue = Regimes[i];
                                cmdInsertMachineRegime.ExecuteNonQuery();
                            }

                            if (i == 0 || i == (recCount - 1) || prevStateValue != machine.States[i])
                            {
                                DateTime time = file.DateTimeFrom.AddSeconds(i * file.Period).ToUniversalTime();
                                cmdInsertMachineState.Parameters["@MACHINE_ID"].Value = machineId;
                                cmdInsertMachineState.Parameters["@DATETIME"].Value = time;
                                // Same bookkeeping for states, tracked independently of regimes,
                                // so the two series can have different change points.
                                cmdInsertMachineState.Parameters["@STATE_ID"].Value = prevStateValue = States[i];
                                cmdInsertMachineState.ExecuteNonQuery();
                            }
                        }
                        // Integer percentage taken before this machine is counted. For example, 4
                        // machines report 0, 25, 50 and 75, and the finally block sends 100.
                        SendProgress(iMach * 100 / file.ReportMachines.Length, m_Operation, m_OperationName);
                    }
                }

                // All rows become visible together; any earlier exception leaves nothing behind
                // after the rollback in the catch block.
                transaction.Commit();

                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("OpImportDiagRep_Complete"), m_ShortFileName), "", "", "", MessageType.Info);
                #endregion //Import data
            }
            catch (Exception ex)
            {
                // The exception is classified once here, and the branches below pick the message
                // the user sees.
                SqlException sqle = ex as SqlException;
                Astd2DiagRepFileException arfe = ex as Astd2DiagRepFileException;

                // A rollback failure is only reported, so the original exception stays the one
                // passed to Complete.
                if (transaction != null)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception rollbackEx)
                    {
                        VDException.Report(rollbackEx);
                    }
                }
                if (sqle != null)
                {
                    switch (sqle.Number)
                    {
                        // Unique index and unique key violations mean this shop and time range
                        // were already imported, so they are reported as a warning with the shop
                        // and the period.
                        case 2601:
                        case 2627:
                            {
                                error = new VDException(sqle, m_OperationName, MessageType.Warning, -1, String.Empty, 
                                        String.Format(ResourceLoaderStr.GetString("OpImportDiagRepDupReport"), file.SysId.WorkShopName, file.SysId.WorkShopCode, file.DateTimeFrom.ToUniversalTime(), file.DateTimeFrom.AddSeconds(file.Depth - file.Period).ToUniversalTime()), 
                                        String.Empty, String.Empty, ReportType.User, DetailType.Hide);
                                break;
                            }
                        default:
                            {
                                // Any other SQL error is passed on unchanged.
                                error = sqle;
                                break;
                            }
                    }
                }
                else if(arfe != null)
                {
                    // File format errors are wrapped with the short file name appended to their
                    // message.
                    error = new VDException(arfe, m_OperationName, MessageType.Error, -1, String.Empty, String.Format("{0} '{1}'", arfe.Message, m_ShortFileName), String.Empty, String.Empty, ReportType.User, DetailType.Hide);
                }
                else
                {
                    // Covers the wrong-data, shop-not-found and other VDException cases: their
                    // detail view is hidden before they are passed on.
                    if (ex is VDException)
                        (ex as VDException).DetailType = VDEFacade.DetailType.Hide;
                    error = ex;
                }
            }
            finally
            {
                // Only commands that were actually created are disposed, because an early failure
                // leaves the later ones null.
                if (cmdCheck != null)
                {
                    cmdCheck.Dispose();
                }
                if (cmdInsertShopReport != null)
                {
                    cmdInsertShopReport.Dispose();
                }
                if (cmdInsertReportMachine != null)
                {
                    cmdInsertReportMachine.Dispose();
                }
                if (cmdInsertMachineRegime != null)
                {
                    cmdInsertMachineRegime.Dispose();
                }
                if (cmdInsertMachineState != null)
                {
                    cmdInsertMachineState.Dispose();
                }
                try
                {
                    // A failure to close the file is reported separately so it does not replace
                    // the import result.
                    file.Close();
                }
                catch (Exception ex)
                {
                    VDException.Report(ex);
                }
                // Runs on every path, so the caller always sees 100 % progress followed by
                // completion with either null or the error.
                SendProgress(100, m_Operation, m_OperationName);
                Complete(error, m_Operation);
            }
        }

        #endregion //Methods
    }
}
