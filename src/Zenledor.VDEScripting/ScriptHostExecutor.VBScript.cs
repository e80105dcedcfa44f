/*
 * Runs the VBScript host with a time limit. A watchdog thread waits on an event for the timeout;
 * if the calculation has not set the event by then, it records a timeout error and interrupts the
 * engine. The asynchronous variant passes its result name and timeout through fields and runs the
 * same timed calculation on its own thread, handing the outcome to the callback even when the
 * calculation throws.
 */
using System;
using System.Threading;
using Zenledor.VDECommon;

namespace Zenledor.VDEScripting
{
    public sealed class VBScriptExecutor : ScriptHost, IDisposable
    {
        #region Private data members

        private int m_TimeOut;
        private string m_ResultVarName;

        #endregion

        #region Constructor

        public VBScriptExecutor():
            base("vbscript")
        {}

        #endregion

        #region Implementation

        private void TerminateOnTimeOut(object waitHandle)
        {
            // WaitOne returns false only when the whole timeout elapses without the event being
            // set.
            if (!((EventWaitHandle)waitHandle).WaitOne(m_TimeOut, false))
            {
                // The timeout is recorded before the interrupt, so the interrupt's own script
                // error is skipped by OnScriptError.
                m_ResultInfo.SetTimeoutError(m_TimeOut);
                InterruptExecution();
            }
        }

        public delegate void ExecutionEndEventHandler(object sender, ScriptResultInfo res);

        private void AsyncCalculateScript(object eventHandler)
        {
            // Preset to E_FAIL, so the callback still receives a failure result if the calculation
            // throws.
            ScriptResultInfo result = new ScriptResultInfo();
            result.ErrorCode = unchecked((int)E_FAIL);
            try
            {
                result = CalculateScriptResultWithTimeOut(m_ResultVarName, m_TimeOut);
            }
            finally
            {
                ((ExecutionEndEventHandler)eventHandler)(this, result);
            }
        }

        #endregion

        #region Public methods

        public ScriptResultInfo CalculateScriptResultWithTimeOut(string resultVarName, int timeOut)
        {
            m_TimeOut = timeOut;
            Thread terminateOnTimeOutThread = new Thread(TerminateOnTimeOut);
            terminateOnTimeOutThread.Name = "TerminateOnTimeOutThread";
            EventWaitHandle evt = new EventWaitHandle(false, EventResetMode.ManualReset);
            try
            {
                terminateOnTimeOutThread.Start(evt);
                ScriptResultInfo res = CalculateScriptResult(resultVarName);
                // The watchdog is signalled before Join, so it returns at once instead of waiting
                // out the rest of the timeout.
                evt.Set();
                terminateOnTimeOutThread.Join();
                return res;
            }
            finally
            {
                evt.Close();
            }
        }

        public ScriptResultInfo CalculateScriptResultWithTimeOut(int timeOut)
        {
            return CalculateScriptResultWithTimeOut("Result", timeOut);
        }

        public void BeginCalculateScriptResultWithTimeOut(string resultVarName, int timeOut, ExecutionEndEventHandler eventHandler)
        {
            // The parameters travel through fields because the thread start passes only the
            // handler.
            m_TimeOut = timeOut;
            m_ResultVarName = resultVarName;
            Thread calcScriptThread = new Thread(AsyncCalculateScript);
            calcScriptThread.Name = "AsyncCalculateScript";
            // The worker uses the installed culture rather than the caller's; the engine thread
            // was already given its cultures at construction.
            System.Globalization.CultureInfo vdeCulture = CommonLocaleInfo.GetVdeInstalledCulture();
            calcScriptThread.CurrentCulture = vdeCulture;
            calcScriptThread.CurrentUICulture = vdeCulture;
            calcScriptThread.Start(eventHandler);
        }

        public void BeginCalculateScriptResultWithTimeOut(int timeOut, ExecutionEndEventHandler eventHandler)
        {
            BeginCalculateScriptResultWithTimeOut("Result", timeOut, eventHandler);
        }

        #endregion
    }
}
