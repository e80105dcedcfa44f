/*
 * Declares C# counterparts of the Active Scripting COM interfaces and their flag and state enums
 * so managed code can drive a script engine through COM interop. ComImport with Guid and
 * InterfaceIsIUnknown makes the runtime call each method through the vtable in declaration order,
 * so methods must stay in their current order. The host implements IActiveScriptSite and passes it
 * to IActiveScript.SetScriptSite, after which the engine calls back into the site for named items,
 * state changes and errors. Methods return void without PreserveSig, so a failing HRESULT surfaces
 * as a thrown exception.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting.ActivScpIdl
{
    #region ActiveXScripting IDL file converted to C# declarations

    #region structs,enums definitions

    /// <summary>
    /// Each value is a distinct bit so flags can be OR-ed; ALL_FLAGS is the union of all five,
    /// 0x80|0x40|0x20|0x02|0x01 = 0xE3.
    /// </summary>
    [Flags]
    internal enum SCRIPTTEXT : uint
    {
        HOSTMANAGESSOURCE = 0x00000080,
        ISPERSISTENT = 0x00000040,
        ISEXPRESSION = 0x00000020,
        ISVISIBLE = 0x00000002,
        DELAYEXECUTION = 0x00000001,
        ALL_FLAGS = DELAYEXECUTION | ISVISIBLE | ISEXPRESSION | ISPERSISTENT | HOSTMANAGESSOURCE
    }

    /// <summary>
    /// ALL_FLAGS works out to 0x40|0x10 = 0x50; these are meant for the uint dwFlags of AddTypeLib,
    /// so they need a cast.
    /// </summary>
    [Flags]
    internal enum SCRIPTTYPELIB : uint
    {

        ISPERSISTENT = 0x00000040,
        ISCONTROL = 0x00000010,
        ALL_FLAGS = ISPERSISTENT | ISCONTROL
    }

    /// <summary>
    /// AddNamedItem takes dwFlags as uint, so these values are cast when passed; ALL_FLAGS here is
    /// 0x64E.
    /// </summary>
    [Flags]
    internal enum SCRIPTITEM : uint
    {

        ISVISIBLE = 0x00000002,
        ISSOURCE = 0x00000004,
        GLOBALMEMBERS = 0x00000008,
        ISPERSISTENT = 0x00000040,
        CODEONLY = 0x00000200,
        NOCODE = 0x00000400,
        ALL_FLAGS = ISVISIBLE | ISSOURCE | GLOBALMEMBERS | ISPERSISTENT | CODEONLY | NOCODE
    }

    /// <summary>
    /// Used as the dwReturnMask of GetItemInfo to say which of the item object and its type info
    /// are wanted; ALL_FLAGS is 3.
    /// </summary>
    [Flags]
    internal enum SCRIPTINFO : uint
    {
        IUNKNOWN = 0x00000001,
        ITYPEINFO = 0x00000002,
        ALL_FLAGS = IUNKNOWN | ITYPEINFO
    }

    /// <summary>
    /// No Flags attribute: these are sentinel ids at the top of the uint range, not combinable
    /// bits, and methods taking stidThread need them cast to uint.
    /// </summary>
    internal enum SCRIPTTHREADID : uint
    {
        CURRENT = 0xFFFFFFFF,
        BASE = 0xFFFFFFFE,
        ALL = 0xFFFFFFFD
    }

    /// <summary>
    /// Selects the counter returned by IActiveScriptStats.GetStat, whose stid parameter is a uint.
    /// </summary>
    internal enum SCRIPTSTAT : uint
    {
        STATEMENT_COUNT = 0x00000001,
        INSTRUCTION_COUNT = 0x00000002,
        INTSTRUCTION_TIME = 0x00000003,
        TOTAL_TIME = 0x00000004
    }

    /// <summary>
    /// Bits for the dwFlags of InterruptScriptThread.
    /// </summary>
    [Flags]
    internal enum SCRIPTINTERRUPT : uint
    {
        DEBUG = 0x00000001,
        RAISEEXCEPTION = 0x00000002,
        ALL_FLAGS = DEBUG | RAISEEXCEPTION
    }

    internal enum SCRIPTTHREADSTATE
    {
        NOTINSCRIPT = 0,
        RUNNING
    }

    /// <summary>
    /// Values are numbered implicitly from 0, so INITIALIZED is 5 even though it is listed last;
    /// reordering members would change the numbers exchanged with the engine.
    /// </summary>
    internal enum SCRIPTSTATE
    {
        UNINITIALIZED = 0,
        STARTED,
        CONNECTED,
        DISCONNECTED,
        CLOSED,
        INITIALIZED
    }

    #endregion

    #region interfaces

    //        IActiveScriptError : IUnknown
    //          The IActiveScriptError exposes a method to retrieve information
    //      about error when a script is executing.
    [ComImport, Guid("EAE1BA61-A4ED-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptError
    {

        void RemoteGetExceptionInfo(
            out System.Runtime.InteropServices.ComTypes.EXCEPINFO pexcepinfo
            );

        /// <summary>
        /// Reports the source context cookie, line number and a signed character position of the
        /// error.
        /// </summary>
        void GetSourcePosition(
            out uint/*DWORD*/ pdwSourceContext,
            out uint/*ULONG*/ pulLineNumber,
            out int/*LONG*/ plCharacterPosition
            );

        /// <summary>
        /// The BSTR is converted to a managed string by the marshaler.
        /// </summary>
        void GetSourceLineText(
            [MarshalAs(UnmanagedType.BStr)]
       out string pbstrSourceLine
            );

    }

    //       IActiveScriptSite : IUnknown
    //         The IActiveScriptSite interface is implemented by the host so that
    //         the script engine can obtain named items and notify the host of
    //         state changes, errors and script entry and exit.
    [ComImport, Guid("DB01A1E3-A42B-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptSite
    {
        void GetLCID(
            out uint/*LCID*/ plcid
            );

        /// <summary>
        /// ppti is a raw IntPtr rather than an out parameter, so the marshaler does nothing with it
        /// and any type-info pointer must be written through it by hand.
        /// </summary>
        void GetItemInfo(
            [In]
            [MarshalAs(UnmanagedType.LPWStr)]
    string pstrName,
            [In]
    uint/*DWORD*/ dwReturnMask,
            [MarshalAs(UnmanagedType.IUnknown)]
    out object ppiunkItem,
            IntPtr ppti
            );

        void GetDocVersionString(
            [MarshalAs(UnmanagedType.BStr)]
    out string pbstrVersion
            );

        void OnScriptTerminate(
            [In]
            [MarshalAs(UnmanagedType.Struct)]
     ref object pvarResult,
            [In]
    ref System.Runtime.InteropServices.ComTypes.EXCEPINFO pexcepinfo
            );

        void OnStateChange(
            [In]
            SCRIPTSTATE ssScriptState
            );

        /// <summary>
        /// The site reads error details by calling the IActiveScriptError methods on this object.
        /// </summary>
        void OnScriptError(
            [In]
            [MarshalAs(UnmanagedType.Interface)]
            IActiveScriptError/*&*/ pscripterror
            );

        /// <summary>
        /// Paired with OnLeaveScript to bracket each entry of the engine into script code.
        /// </summary>
        void OnEnterScript();

        void OnLeaveScript();

    }

    //Interface IActiveScript.
    //          The IActiveScript interface represents a language and engine for
    //          a script.  The host application can call methods in this interface
    //          to specify a site for a script, run the script, and change the
    //          state of the script.
    [ComImport, Guid("BB1A2AE1-A4F9-11CF-8F20-00805F2CD064"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScript
    {

        void SetScriptSite(
            [In]
    [MarshalAs(UnmanagedType.Interface)]
            IActiveScriptSite pass
            );

        /// <summary>
        /// Returns a raw interface pointer for the requested riid, which under COM rules the caller
        /// must release.
        /// </summary>
        void GetScriptSite(
            [In]
    ref Guid/*REFIID*/ riid,
            out IntPtr ppvObject
            );

        void SetScriptState(
            [In]
            SCRIPTSTATE ss
            );

        void GetScriptState(
            out SCRIPTSTATE pssState
            );

        void Close();

        void AddNamedItem(
            [In]
            [MarshalAs(UnmanagedType.LPWStr)]
            string pstrName,
            [In]
            uint/*DWORD*/ dwFlags
            );

        void AddTypeLib(
            [In]
            ref Guid/*REFGUID*/ rguidTypeLib,
            [In]
            uint/*DWORD*/ dwMajor,
            [In]
            uint/*DWORD*/ dwMinor,
            [In]
            uint/*DWORD*/ dwFlags
            );

        /// <summary>
        /// The IDispatch comes back as object and is used late-bound.
        /// </summary>
        void GetScriptDispatch(
            [In]
            [MarshalAs(UnmanagedType.LPWStr)]
            string pstrItemName,
            [MarshalAs(UnmanagedType.IDispatch)]
            out object ppdisp
            );

        void GetCurrentScriptThreadID(
            out uint/*SCRIPTTHREADID*/ pstidThread
            );

        void GetScriptThreadID(
            [In]
            uint/*DWORD*/ dwWin32ThreadId,
            out uint/*SCRIPTTHREADID*/ pstidThread
            );

        void GetScriptThreadState(
            [In]
            uint/*SCRIPTTHREADID*/ stidThread,
            out SCRIPTTHREADSTATE pstsState
            );

        /// <summary>
        /// Flags come from SCRIPTINTERRUPT, cast to uint.
        /// </summary>
        void InterruptScriptThread(
            [In]
            uint/*SCRIPTTHREADID*/ stidThread,
            [In]
            ref System.Runtime.InteropServices.ComTypes.EXCEPINFO pexcepinfo,
            [In]
            uint/*DWORD*/ dwFlags
            );

        void Clone(
            [MarshalAs(UnmanagedType.Interface)]
    out IActiveScript ppscript
            );

    }

    /// <summary>
    /// A separate interface reached by casting an engine object; the cast throws
    /// InvalidCastException if the object does not implement it.
    /// </summary>
    [ComImport, Guid("B8DA6310-E19B-11d0-933C-00A0C90DCAA9"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IActiveScriptStats
    {

        /// <summary>
        /// A 64-bit counter split in halves: value = ((ulong)pluHi &lt;&lt; 32) | pluLo, so hi 1
        /// and lo 5 give 4294967301.
        /// </summary>
        void GetStat(
            [In]
    uint/*DWORD*/ stid,
            out uint/*ULONG*/ pluHi,
            out uint/*ULONG*/ pluLo
            );

        /// <summary>
        /// Same hi/lo split as GetStat, with the statistic chosen by a Guid.
        /// </summary>
        void GetStatEx(
            [In]
            ref Guid guid,
            out uint/*ULONG*/ pluHi,
            out uint/*ULONG*/ pluLo
            );

        void ResetStats();

    }

    #endregion

    #endregion
}
