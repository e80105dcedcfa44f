/*
 * Checks the syntax of a formula with a VBScript executor and passes the resulting
 * ScriptResultInfo back through GetResult. DoExecute fills m_Result and GetResult only returns it,
 * so the result exists only after DoExecute has run.
 */
using System;

using Zenledor.VDECommon;
using Zenledor.VDEScripting;



namespace Zenledor.VDESrv
{
    /// <summary>
    /// Checks formula syntax only; no database is used and nothing is locked.
    /// </summary>
    class CheckFormulaSynaxOperation : BaseOperation
    {
        readonly String m_FormulaText;
        ScriptResultInfo m_Result;

        public CheckFormulaSynaxOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, String formulaText)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("CheckFormulaSynaxOperation");
            this.m_ActivityName = this.m_OperationName;

            this.m_OperationAction = OperationActionType.DataRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            this.m_CurrentHandler.Rights = ReqRights.R;
            this.m_UseSQL = false;

            this.m_FormulaText = formulaText;
        }
        
        #region BaseOperation members

        /// <summary>
        /// Errors are reported but not rethrown, so a failed check leaves m_Result null for
        /// GetResult.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // The executor is disposed as soon as the check returns; only the ScriptResultInfo
                // it produced is kept.
                using (VBScriptExecutor executor = new VBScriptExecutor())
                {
                    // The script text must be set before CheckScriptSyntax, which checks the text
                    // set here.
                    executor.SetScript(this.m_FormulaText);
                    this.m_Result = executor.CheckScriptSyntax();
                }
            }
            catch (Exception exc)
            {
                Zenledor.VDEFacade.VDException.Report(exc, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
            }
        }

        /// <summary>
        /// Always returns true, even when m_Result is null because the check failed or has not run
        /// yet.
        /// </summary>
        public override Boolean GetResult(out Object Result)
        {
            Result = this.m_Result;
            return true;
        }
        #endregion
    }
}
