/*
 * Runs one machine formula as a test and returns the adapter's script result. DoOperation builds a
 * FormulasAdapter in test mode on the operation's SQL connection and calculates the formula
 * against the adapter's LastInspectionGuid. CalculateMachineFormula polls the running script so a
 * stop request can cancel it. The adapter is finalized in every path that created it, and
 * GetResult reads ScriptResultInfo from that same adapter afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Threading;



namespace Zenledor.VDESrv
{

    /// <summary>
    /// Выполняет расчет формулы агрегата в режиме тестирования
    /// </summary>
    class CalcMachineFormulaTestOperation : BaseOperation
    {
        /// <summary>
        /// Passed to the adapter as the script's own time limit in milliseconds; at the 100 ms poll
        /// interval below, that is up to 600 cancellation checks per run.
        /// </summary>
        protected const int SCRIPT_TIMEOUT = 60000;
        protected const int SCRIPT_CHECK_CANCEL_INTERVAL = 100;

        readonly String m_FormulaText;
        readonly Guid m_MachineModelID;
        Zenledor.VDESrv.FormulasNS.FormulasAdapter m_FormulasAdapter;

        /// <summary>
        /// Инициализация для проверки формул в режиме тестирования 
        /// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">Объект данных</param>
        /// <param name="machineModelID">Идентификатор модели агрегата</param>
        /// <param name="formulaText">Текст формулы</param>
        public CalcMachineFormulaTestOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            Guid machineModelID, String formulaText)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("CalcMachineFormulaTestOperation");
            this.m_ActivityName = this.m_OperationName;

            // Test calculation only reads data, so it asks for a read lock and read rights.
            this.m_OperationAction = OperationActionType.DataRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            this.m_CurrentHandler.Rights = ReqRights.R;
            this.m_UseSQL = true;

            this.m_MachineModelID = machineModelID;
            this.m_FormulaText = formulaText;
        }



        #region BaseOperation members

        protected override void DoOperation(Int32 numberToCheck, System.ComponentModel.AsyncOperation asyncOp)
        {
            Exception firstError = null;

            try
            {
                SendProgress(0, asyncOp, this.m_ActivityName);
                // The adapter is kept in a field because GetResult reads its ScriptResultInfo
                // after DoOperation has finished.
                this.m_FormulasAdapter = new Zenledor.VDESrv.FormulasNS.FormulasAdapter();
                this.m_FormulasAdapter.InitializeTestMode(this.m_SQLConnection);
                // The formula is evaluated against the adapter's LastInspectionGuid as the event
                // ID.
                this.CalculateMachineFormula(this.m_FormulasAdapter.LastInspectionGuid, this.m_FormulaText);
                


                // Set only when the calculation returned without throwing.
                this.m_IsHaveResults = true;

                SendProgress(100, asyncOp, this.m_ActivityName);

            }
            catch (Exception exc)
            {
                firstError = exc;
                // The error is reported here and then handed to Complete in the finally block, not
                // rethrown.
                Zenledor.VDEFacade.VDException.Report(exc, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
            }
            finally
            {
                // Runs even when construction or initialization threw, so m_FormulasAdapter may
                // still be null here and is then skipped.
                if (this.m_FormulasAdapter != null)
                    this.m_FormulasAdapter._Finalize();
                this.Complete(firstError, asyncOp);
            }
        }


        public override Boolean GetResult(out Object Result)
        {
            // Returns whatever result the adapter holds, including after a cancelled run.
            Result = m_FormulasAdapter.ScriptResultInfo;
            return true;
        }


        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion

        /// <summary>
        /// Starts the script asynchronously, then waits in 100 ms slices so that IsStopped is
        /// checked between them.
        /// </summary>
        protected void CalculateMachineFormula(Guid machineEventID, String formulaText)
        {
            this.m_FormulasAdapter.BeginCalculateFormula(machineEventID, formulaText, SCRIPT_TIMEOUT);

            while (!this.m_FormulasAdapter.WaitForCalculation(SCRIPT_CHECK_CANCEL_INTERVAL))
            {
                if (this.IsStopped())
                {
                    // After cancelling, the loop exits without waiting; the wait for the script to
                    // stop happens below.
                    this.m_FormulasAdapter.CancelCalculateFormula("CalcInspectionDataOperation_ScriptInterruptReason_Cancel");
                    break;
                }
            }

            // When the script was interrupted (cancelled here or by the timeout), this waits
            // without limit for it to stop. The method therefore returns only after the
            // calculation has ended, and _Finalize in DoOperation follows it.
            if (this.m_FormulasAdapter.IsScriptExecutionInterrupted)
            {
                this.m_FormulasAdapter.WaitForCalculation(Timeout.Infinite);
            }
        }
    }
}
