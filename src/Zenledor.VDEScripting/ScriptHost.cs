/*
 * Hosts a VBScript or JScript Active Scripting engine through the IActiveScriptSite callbacks.
 * Engine creation, parsing, state changes and closing all run on one MTA thread owned by the
 * nested wrapper. Public methods store their parameters, post a command to that thread, block
 * until it signals completion, and then read the shared m_ResultInfo; both the command code and
 * the engine's OnScriptError callback fill that field. Names declared to the engine are resolved
 * in GetItemInfo: global objects come first, then registered data object names, whose objects are
 * requested through the GetDataObject event on first lookup and then cached. Dispose stops the
 * engine thread, and that thread closes and releases the engine.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using EXCEPINFO = System.Runtime.InteropServices.ComTypes.EXCEPINFO;
using System.Threading;
using Zenledor.VDECommon;

namespace Zenledor.VDEScripting
{
    using ActivScpIdl;

    public delegate void GetDataObjectEventHandler(object sender, GetDataObjectEventArgs e);

    public class ScriptHost : IActiveScriptSite, IDisposable
    {
        #region Private data members

        /// <summary>
        /// Generic COM failure HRESULT, reported in ErrorCode when a non-COM exception aborts a
        /// calculation.
        /// </summary>
        internal const uint E_FAIL = 0x80004005;

        /// <summary>
        /// Read once at construction and handed to the engine whenever it calls GetLCID.
        /// </summary>
        private readonly int m_LCID;
        private string m_ScriptText;
        /// <summary>
        /// Added with the global-members flag, so scripts can use their members without a prefix;
        /// GetItemInfo checks this map before m_DataObjects.
        /// </summary>
        private readonly SortedDictionary<string, object> m_GlobalDataObjects;
        /// <summary>
        /// Names the script may reference; a null value means the object has not been requested
        /// yet, and it is filled and cached on first lookup.
        /// </summary>
        private readonly SortedDictionary<string, object> m_DataObjects;
        private ScriptEngineWrapper m_ScriptEngineWrapper;

        /// <summary>
        /// Shared result slot written on the engine thread (by command code and OnScriptError) and
        /// on the calling thread; each public command resets it first.
        /// </summary>
        internal ScriptResultInfo m_ResultInfo;

        #endregion

        #region Constructor

        public ScriptHost(string language)
        {
            m_LCID = CommonLocaleInfo.GetVdeRunningLanguage();
            m_DataObjects = new SortedDictionary<string, object>();
            m_GlobalDataObjects = new SortedDictionary<string, object>();
            // Constructing the wrapper starts the engine thread and blocks until the engine
            // exists, so an unsupported language surfaces as an exception from this constructor.
            m_ScriptEngineWrapper = new ScriptEngineWrapper(this, language);
        }
        #endregion

        #region Auto-events implementation

        /// <summary>
        /// GetDataObject
        /// </summary>
        private GetDataObjectEventHandler GetDataObjectEvent;

        /// <summary>
        /// Called from GetItemInfo only when a name has no cached object; with no subscribers,
        /// DataObject stays null.
        /// </summary>
        internal virtual void OnGetDataObject(GetDataObjectEventArgs e)
        {
            if (GetDataObjectEvent != null)
                GetDataObjectEvent(this, e);
        }

        /// <summary>
        /// The Synchronized accessors lock on the instance while combining or removing delegates.
        /// </summary>
        public event GetDataObjectEventHandler GetDataObject
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { GetDataObjectEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { GetDataObjectEvent -= value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only stores the text; every later command parses it again from scratch.
        /// </summary>
        public void SetScript(string scriptText)
        {
            m_ScriptText = scriptText;
        }

        /// <summary>
        /// Setting each name to null also clears any cached object for a re-registered name, so the
        /// next lookup raises GetDataObject again; replace also drops all earlier names.
        /// </summary>
        public void RegisterDataObjectNames(IEnumerable<string> names, bool replace)
        {
            if (replace)
                m_DataObjects.Clear();
            foreach (var name in names)
                m_DataObjects[name] = null;
        }

        /// <summary>
        /// A repeated key overwrites the earlier value; replace clears the set first.
        /// </summary>
        public void RegisterGlobalDataObjects(IDictionary<string, object> globals, bool replace)
        {
            if (replace)
                m_GlobalDataObjects.Clear();
            foreach (var pair in globals)
                m_GlobalDataObjects[pair.Key] = pair.Value;
        }

        /// <summary>
        /// Unlike the Calculate methods, this has no catch, so an exception captured on the engine
        /// thread is rethrown to the caller.
        /// </summary>
        public ScriptResultInfo CheckScriptSyntax()
        {
            m_ResultInfo.Reset();
            m_ScriptEngineWrapper.SendCheckScriptSyntaxCommand();
            return m_ResultInfo;
        }
        
        public ScriptResultInfo CalculateScriptExpression()
        {
            try
            {
                m_ResultInfo.Reset();
                // Sixteen bytes hold one native VARIANT, which the engine fills with the value of
                // the expression.
                IntPtr result = Marshal.AllocHGlobal(16);
                m_ScriptEngineWrapper.SendCalculateScriptExpressionCommand(result);
                // The VARIANT is converted only when no script error was recorded, because after
                // an error it may never have been written.
                if (m_ResultInfo.ErrorCode == 0)
                    m_ResultInfo.Result = Marshal.GetObjectForNativeVariant(result);
                Marshal.FreeHGlobal(result);
            }
            catch (COMException ex)
            {
                m_ResultInfo.ErrorCode = ex.ErrorCode;
                m_ResultInfo.ErrorMsg = ex.Message;
            }
            catch (Exception ex)
            {
                // Any non-COM failure is reported as E_FAIL carrying the exception's message.
                m_ResultInfo.ErrorCode = unchecked((int) E_FAIL);
                m_ResultInfo.ErrorMsg = ex.Message;
            }
            return m_ResultInfo;
        }

        /// <summary>
        /// Adds every named item, parses and runs the script, then reads the script variable
        /// resultVarName into Result; if that variable is undefined, Result keeps whatever Reset
        /// left.
        /// </summary>
        public ScriptResultInfo CalculateScriptResult(string resultVarName)
        {
            try
            {
                m_ResultInfo.Reset();
                m_ScriptEngineWrapper.SendCalculateScriptResultCommand(resultVarName);
            }
            catch (COMException ex)
            {
                m_ResultInfo.ErrorCode = ex.ErrorCode;
                m_ResultInfo.ErrorMsg = ex.Message;
            }
            catch (Exception ex)
            {
                m_ResultInfo.ErrorCode = unchecked((int)E_FAIL);
                m_ResultInfo.ErrorMsg = ex.Message;
            }
            return m_ResultInfo;
        }

        public ScriptResultInfo CalculateScriptResult()
        {
            return CalculateScriptResult("Result");
        }


        /// <summary>
        /// Asks the engine to abort every running script thread; it is meant to be called from
        /// another thread while a command is blocking. Any exception is caught, so this call never
        /// throws.
        /// </summary>
        public void InterruptExecution()
        {
            EXCEPINFO ei = new EXCEPINFO();
            try
            {
                m_ScriptEngineWrapper.InterruptScriptThread(ref ei);
            }
            catch (Exception ex)
            {
                ei.bstrDescription = ex.Message;
            }
        }

        #endregion

        #region IActiveScriptSite Members

        void IActiveScriptSite.GetLCID(out uint plcid)
        {
            plcid = (uint)m_LCID;
        }

        /// <summary>
        /// Engine callback for a named item: a global object wins, otherwise a cached or newly
        /// requested data object is used.
        /// </summary>
        void IActiveScriptSite.GetItemInfo(string pstrName, uint dwReturnMask, out object ppiunkItem, IntPtr ppti)
        {
            ppiunkItem = null;
            ppti = IntPtr.Zero;
            object obj;
            if (!m_GlobalDataObjects.TryGetValue(pstrName, out obj))
            {
                // A name that was never registered also lands here with obj null, so it too is
                // requested through the event and cached.
                m_DataObjects.TryGetValue(pstrName, out obj);
                if (obj == null)
                {
                    GetDataObjectEventArgs eo = new GetDataObjectEventArgs(pstrName);
                    OnGetDataObject(eo);
                    obj = eo.DataObject;
                    if (obj == null)
                    {
                        // A bare object stands in, so the engine always receives a non-null item;
                        // it is cached like a real one.
                        obj = new object();
                    }
                    // Because of this cache, the event fires at most once per name until
                    // RegisterDataObjectNames resets that name.
                    m_DataObjects[pstrName] = obj;
                }
            }
            // Bit 1 is SCRIPTINFO_IUNKNOWN, meaning the engine asked for the object itself.
            if ((dwReturnMask & 0x00000001) != 0)
            {
                ppiunkItem = obj;
            }
            if ((dwReturnMask & 0x00000002) != 0)
            {
                ppti = Marshal.GetITypeInfoForType(obj.GetType());
            }
        }

        void IActiveScriptSite.GetDocVersionString(out string pbstrVersion)
        {
            pbstrVersion = "1.0.0";
        }

        /// <summary>
        /// Completion, state and enter/leave notifications are not used; results come from
        /// OnScriptError and from explicit reads after the command.
        /// </summary>
        void IActiveScriptSite.OnScriptTerminate(ref object pvarResult, ref EXCEPINFO pexcepinfo)
        {
        }

        void IActiveScriptSite.OnStateChange(SCRIPTSTATE ssScriptState)
        {
        }

        /// <summary>
        /// Records a script error unless errors are being ignored (while the syntax check runs its
        /// code) or a timeout was already recorded, so an interrupt's own error cannot replace the
        /// timeout message. A later error overwrites an earlier one.
        /// </summary>
        void IActiveScriptSite.OnScriptError(IActiveScriptError scripterror)
        {
            if (!m_ScriptEngineWrapper.IgnoreScriptErrors && !m_ResultInfo.IsTimedOut)
            {
                // Reset first so that fields left over from an earlier error do not mix with this
                // one.
                m_ResultInfo.Reset();
                EXCEPINFO ei;
                scripterror.RemoteGetExceptionInfo(out ei);
                m_ResultInfo.ErrorMsg = ei.bstrDescription;
                m_ResultInfo.Operation = ei.bstrSource;
                m_ResultInfo.ErrorCode = ei.scode;

                uint dwSourceContext, lLineNumber;
                // The character position is written straight into ErrorCharPos; the source context
                // is discarded.
                scripterror.GetSourcePosition(out dwSourceContext, out lLineNumber, out m_ResultInfo.ErrorCharPos);
                m_ResultInfo.ErrorLineNumber = (int) lLineNumber;
                try
                {
                    // Some errors have no source line; the resulting COMException is swallowed,
                    // and ErrorLineText keeps its reset value.
                    scripterror.GetSourceLineText(out m_ResultInfo.ErrorLineText);
                }
                catch (COMException)
                {
                    // ignored intentionally
                }
            }
        }

        void IActiveScriptSite.OnEnterScript()
        {
        }

        void IActiveScriptSite.OnLeaveScript()
        {
        }

        #endregion IActiveScriptSite Members

        #region IDisposable Members

        public void Dispose()
        {
            m_ScriptEngineWrapper.Dispose();
        }

        #endregion

        #region ScriptEngineWrapper class

        /// <summary>
        /// Owns the engine COM object and the thread that creates, drives and closes it. A caller
        /// hands over work through m_Command and the parameter fields, then waits on manual-reset
        /// events until the thread reports back.
        /// </summary>
        private sealed class ScriptEngineWrapper: IDisposable
        {
            #region Internal data members

            /// <summary>
            /// The engine returns this when it has already delivered the error to OnScriptError, so
            /// the command does not rethrow it.
            /// </summary>
            private const int SCRIPT_E_REPORTED = unchecked((int)0x80020101);
            /// <summary>
            /// Returned by the late-bound property read when the script defines no variable with
            /// the requested name.
            /// </summary>
            private const int DISP_E_UNKNOWNNAME = unchecked((int)0x80020006);
            private const uint SCRIPTTHREADID_ALL = 0xFFFFFFFD;
            private const uint SCRIPTINTERRUPT_DEBUG = 0x00000001;
            private const uint SCRIPTINTERRUPT_RAISEEXCEPTION = 0x00000002;
            private const uint SCRIPTITEM_ISVISIBLE = 0x00000002;
            private const uint SCRIPTITEM_GLOBALMEMBERS = 0x00000008;
            private const uint SCRIPTTEXT_ISEXPRESSION = 0x00000020;

            private IActiveScript m_ScriptEngine;
            private IActiveScriptParse32 m_ScriptParser;
            private ScriptHost m_Host;
            private Thread m_ScriptEngineThread;

            /// <summary>
            /// The stop event ends the thread's loop, the enter event announces a command, and the
            /// exit event reports completion of a command or of engine creation.
            /// </summary>
            private readonly EventWaitHandle m_StopEvent;
            private readonly EventWaitHandle m_EnterEvent;
            private readonly EventWaitHandle m_ExitEvent;
            /// <summary>
            /// Serializes callers, so only one command and its parameter fields are in flight at
            /// any time.
            /// </summary>
            private readonly object m_Lock;
            /// <summary>
            /// None, CheckScriptSintax, CalculateScriptExpression, CalculateScriptResult
            /// </summary>
            public enum Commands : int
            {
                None,
                CheckScriptSintax,
                CalculateScriptExpression,
                CalculateScriptResult
            }
            /// <summary>
            /// Written by the caller before the enter event is set, and read by the engine thread
            /// after it wakes.
            /// </summary>
            private Commands m_Command;
            private string m_ResultNameParam;
            private IntPtr m_ResultPtrParam;
            /// <summary>
            /// Hands an exception from the engine thread to the waiting caller; it is cleared when
            /// rethrown.
            /// </summary>
            private Exception m_Exception;
            /// <summary>
            /// Set by the syntax check just before going CONNECTED, so errors while its code runs
            /// are not recorded; every SendCommand clears it again.
            /// </summary>
            private bool m_IgnoreScriptErrors;

            #endregion

            #region Constructor

            public ScriptEngineWrapper(ScriptHost host, string language)
            {
                m_Host = host;
                
                m_StopEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
                m_EnterEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
                m_ExitEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
                m_Lock = new object();
                m_Command = Commands.None;

                m_ScriptEngineThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ScriptEngineThread));
                m_ScriptEngineThread.Name = "ScriptEngineThread";
                // The engine is created and used entirely inside this MTA thread.
                m_ScriptEngineThread.SetApartmentState(System.Threading.ApartmentState.MTA);
                // Copies the caller's cultures so the engine thread formats and localizes the same
                // way.
                m_ScriptEngineThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                m_ScriptEngineThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                m_ScriptEngineThread.Start(language);
                // Wait until the engine thread has created the engine, and report its failure here.
                WaitForEngineThread();
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                // A second Dispose returns here.
                if (m_ScriptEngineThread == null)
                    return;
                // The loop sees the stop event and runs Close on the engine thread; Join waits for
                // that to finish before the events the thread still uses are closed.
                m_StopEvent.Set();
                m_ScriptEngineThread.Join();
                m_ScriptEngineThread = null;
                m_StopEvent.Close();
                m_EnterEvent.Close();
                m_ExitEvent.Close();
                m_Host = null;
            }

            #endregion IDisposable Members

            #region Public methods

            public void SendCheckScriptSyntaxCommand()
            {
                // serialized access for interface-clients
                lock (m_Lock)
                {
                    SendCommand(Commands.CheckScriptSintax);
                }
            }

            /// <summary>
            /// result must point to a VARIANT-sized buffer that stays valid until the command
            /// returns.
            /// </summary>
            public void SendCalculateScriptExpressionCommand(IntPtr result)
            {
                // serialized access for interface-clients
                lock (m_Lock)
                {
                    m_ResultPtrParam = result;
                    SendCommand(Commands.CalculateScriptExpression);
                }
            }

            public void SendCalculateScriptResultCommand(string name)
            {
                // serialized access for interface-clients
                lock (m_Lock)
                {
                    m_ResultNameParam = name;
                    SendCommand(Commands.CalculateScriptResult);
                }
            }

            /// <summary>
            /// Takes no lock and runs on the caller's thread, so it can reach the engine while
            /// another thread holds m_Lock and is blocked in a command.
            /// </summary>
            public void InterruptScriptThread(ref EXCEPINFO ei)
            {
                try
                {
                    m_ScriptEngine.InterruptScriptThread(SCRIPTTHREADID_ALL, ref ei, SCRIPTINTERRUPT_DEBUG | SCRIPTINTERRUPT_RAISEEXCEPTION);
                }
                catch (COMException ex)
                {
                    // SCRIPT_E_REPORTED
                    if (ex.ErrorCode != SCRIPT_E_REPORTED)
                        throw;
                }
            }

            #endregion Public methods

            #region Internal properties

            public bool IgnoreScriptErrors
            {
                get { return m_IgnoreScriptErrors; }
            }

            #endregion Internal properties

            #region Implementation

            /// <summary>
            /// The command and its parameters are written before the enter event is set, so the
            /// engine thread sees them once it wakes.
            /// </summary>
            private void SendCommand(Commands cmd)
            {
                m_IgnoreScriptErrors = false;
                m_Command = cmd;
                m_EnterEvent.Set();
                WaitForEngineThread();
            }

            /// <summary>
            /// Blocks until the engine thread sets the exit event, resets it for the next round,
            /// and rethrows any exception captured there.
            /// </summary>
            private void WaitForEngineThread()
            {
                m_ExitEvent.WaitOne();
                m_ExitEvent.Reset();
                if (m_Exception != null)
                {
                    Exception ex = m_Exception;
                    m_Exception = null;
                    throw ex;
                }
            }

            private void New(string language)
            {
                // The language name is matched case-insensitively, so "VBScript" and "vbscript"
                // both work; a null language throws here and is reported back through the
                // constructor.
                switch (language.ToLower())
                {
                    case "vbscript":
                        m_ScriptEngine = new ActivScpIdl.VBScript() as ActivScpIdl.IActiveScript;
                        break;
                    case "jscript":
                        m_ScriptEngine = new ActivScpIdl.JScript() as ActivScpIdl.IActiveScript;
                        break;
                    default:
                        throw new ArgumentException("Unsupported script language");
                }
                m_ScriptParser = m_ScriptEngine as IActiveScriptParse32;
                // The site is set before InitNew, so the engine can already call back into the
                // host, for example for GetLCID.
                m_ScriptEngine.SetScriptSite(m_Host);
                m_ScriptParser.InitNew();
            }

            private void Close()
            {
                if (m_ScriptEngine == null)
                    return;
                m_ScriptEngine.Close();
                // The engine is closed and released on the same thread that created it.
                Marshal.FinalReleaseComObject(m_ScriptEngine);
                m_ScriptEngine = null;
            }

            /// <summary>
            /// Engine calls can trigger OnScriptError, so ErrorCode is checked after each step, and
            /// the command stops at the first recorded error.
            /// </summary>
            private void CheckScriptSintax()
            {
                m_ScriptEngine.SetScriptState(SCRIPTSTATE.INITIALIZED);
                if (m_Host.m_ResultInfo.ErrorCode != 0)
                {
                    return;
                }
                try
                {
                    EXCEPINFO ei;
                    // With no flags, the text is added as immediate code and does not run until
                    // the state becomes CONNECTED.
                    m_ScriptParser.ParseScriptText(m_Host.m_ScriptText, null, null, null, 0, 0, 0, IntPtr.Zero, out ei);
                }
                catch (COMException ex)
                {
                    // SCRIPT_E_REPORTED
                    if (ex.ErrorCode != SCRIPT_E_REPORTED)
                        throw;
                }
                if (m_Host.m_ResultInfo.ErrorCode != 0)
                {
                    return;
                }
                // Reaching CONNECTED executes the parsed code, but run-time errors are ignored, so
                // only parse and initialization errors count.
                m_IgnoreScriptErrors = true;
                m_ScriptEngine.SetScriptState(SCRIPTSTATE.CONNECTED);
            }

            private void CalculateScriptExpression()
            {
                try
                {
                    EXCEPINFO ei;
                    // The expression flag makes the engine evaluate the text as a single
                    // expression and write its VARIANT into m_ResultPtrParam; no named items are
                    // added and the state is not changed.
                    m_ScriptParser.ParseScriptText(m_Host.m_ScriptText, null, null, null, 0, 0, SCRIPTTEXT_ISEXPRESSION, m_ResultPtrParam, out ei);
                }
                catch (COMException ex)
                {
                    // SCRIPT_E_REPORTED
                    if (ex.ErrorCode != SCRIPT_E_REPORTED)
                        throw;
                }
            }
            private void CalculateScriptResult()
            {
                m_ScriptEngine.SetScriptState(SCRIPTSTATE.INITIALIZED);
                if (m_Host.m_ResultInfo.ErrorCode != 0)
                {
                    return;
                }
                // Globals go first with the global-members flag; each add can fail through
                // OnScriptError, and the loop stops at the first failure.
                foreach (var name in m_Host.m_GlobalDataObjects.Keys)
                {
                    m_ScriptEngine.AddNamedItem(name, SCRIPTITEM_ISVISIBLE | SCRIPTITEM_GLOBALMEMBERS);
                    if (m_Host.m_ResultInfo.ErrorCode != 0)
                        return;
                }
                foreach (var name in m_Host.m_DataObjects.Keys)
                {
                    m_ScriptEngine.AddNamedItem(name, SCRIPTITEM_ISVISIBLE);
                    if (m_Host.m_ResultInfo.ErrorCode != 0)
                        return;
                }
                try
                {
                    EXCEPINFO ei;
                    m_ScriptParser.ParseScriptText(m_Host.m_ScriptText, null, null, null, 0, 0, 0, IntPtr.Zero, out ei);
                }
                catch (COMException ex)
                {
                    // SCRIPT_E_REPORTED
                    if (ex.ErrorCode != SCRIPT_E_REPORTED)
                        throw;
                }

                if (m_Host.m_ResultInfo.ErrorCode != 0)
                {
                    return;
                }
                // CONNECTED runs the parsed code, and any run-time errors are recorded through
                // OnScriptError.
                m_ScriptEngine.SetScriptState(SCRIPTSTATE.CONNECTED);
                if (m_Host.m_ResultInfo.ErrorCode != 0)
                {
                    return;
                }
                // With no result name the script is just run and Result is left alone.
                if (String.IsNullOrEmpty(m_ResultNameParam))
                {
                    return;
                }
                try
                {
                    object obj;
                    // GetScriptDispatch with a null item returns the script's global object, whose
                    // variables are read as late-bound properties.
                    m_ScriptEngine.GetScriptDispatch(null, out obj);
                    m_Host.m_ResultInfo.Result = obj.GetType().InvokeMember(m_ResultNameParam, System.Reflection.BindingFlags.GetProperty, null, obj, null);
                }
                catch (COMException ex)
                {
                    // unknown result variable name
                    if (ex.ErrorCode != DISP_E_UNKNOWNNAME)
                        throw;
                }
            }

            /// <summary>
            /// Creates the engine, signals readiness through the exit event, then loops. When both
            /// events are set, WaitAny returns the lowest index, so stop (0) wins over a pending
            /// command (1).
            /// </summary>
            private void ScriptEngineThread(object param)
            {
                try
                {
                    New((string)param);
                    m_ExitEvent.Set();
                    EventWaitHandle[] events;
                    events = new EventWaitHandle[] { m_StopEvent, m_EnterEvent };
                    while (WaitHandle.WaitAny(events) == 1)
                    {
                        // The enter event is reset before the command runs, so the caller's next
                        // Set is not lost.
                        m_EnterEvent.Reset();
                        try
                        {
                            switch (m_Command)
                            {
                                case Commands.CheckScriptSintax:
                                    CheckScriptSintax();
                                    break;
                                case Commands.CalculateScriptExpression:
                                    CalculateScriptExpression();
                                    break;
                                case Commands.CalculateScriptResult:
                                    CalculateScriptResult();
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is stored rather than propagated, and the exit event
                            // below is still set, so the caller always wakes and rethrows it.
                            m_Exception = ex;
                        }
                        m_ExitEvent.Set();
                    }
                    Close();
                }
                catch (Exception ex)
                {
                    // If engine creation fails, the exit event is set here, so the constructor
                    // stops waiting and rethrows the exception.
                    m_Exception = ex;
                    m_ExitEvent.Set();
                }
            }

            #endregion Implementation
        }

        #endregion
    }
}
