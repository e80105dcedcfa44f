/*
 * Declares shared codes for report targets, message severities, secure-exchange steps, import
 * modes and inspection sources. Four of the five enums give many alias names to a few underlying
 * values, so comparisons treat aliases as equal, but the name printed for a value may be any of
 * its aliases. ReportType and InspectionsSource are bit flags and may be combined; the others name
 * single values.
 */
using System;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// ALL equals EVENT_LOG | MSG_BOX, so a report can go to both targets at once.
    /// </summary>
    [Flags]
    public enum ReportType
    {
        /// <summary>
        /// Bit 0; test for event-log output with HasFlag or a mask so that ALL and its aliases also
        /// match.
        /// </summary>
        EVENT_LOG = 1,
        MSG_BOX = 2,
        ALL = 3,
        /// <summary>
        /// Every name from here on aliases 0, 1, 2 or 3, so Down | BackgroundMsg gives 3, the same
        /// value as Error or ALL.
        /// </summary>
        Miscellaneous = ALL,
        Diagnostic = ALL,
        Down = MSG_BOX,
        INSPEKTTM_QUERY = MSG_BOX,
        POException = ALL,
        SevereToTraceFile = ALL,
        Minimal = MSG_BOX,
        BackgroundMsg = EVENT_LOG,
        LOG_AND_SHOW = ALL,
        /// <summary>
        /// HasFlag(NoReport) is true for every value, so test for no target by equality with zero.
        /// </summary>
        NoReport = 0,
        RT_ALWAYS = ALL,
        Report = ALL,
        Controller = ALL,
        Show = MSG_BOX,
        Both = ALL,
        Cancelled = MSG_BOX,
        ClientMessage = MSG_BOX,
        DURING_OPERATION = ALL,
        DetailedReport = ALL,
        Error = ALL,
        Event = EVENT_LOG,
        EventLog = EVENT_LOG,
        EventlogAndDebug = EVENT_LOG,
        Exception = ALL,
        File = EVENT_LOG,
        Forced = ALL,
        Information = MSG_BOX,
        Internal = EVENT_LOG,
        LABTRACK_EXCEPTION_MAILS = EVENT_LOG,
        LOG = EVENT_LOG,
        Local = EVENT_LOG,
        Log = EVENT_LOG,
        LogAndSend = ALL,
        Logging = EVENT_LOG,
        MFL = ALL,
        Mail = EVENT_LOG,
        Message = MSG_BOX,
        MessageAndReport = ALL,
        MessageBox = MSG_BOX,
        Mini = MSG_BOX,
        MsgBox = MSG_BOX,
        None = NoReport,
        ONLY_WND = MSG_BOX,
        OpenUnmanagedException = ALL,
        OperationModeOnly = MSG_BOX,
        REPORT_TO_SERVICE = EVENT_LOG,
        ReportAndLog = ALL,
        ReportAndSendToServer = ALL,
        ReportTypeCommon = ALL,
        SingleReport = MSG_BOX,
        Sql = ALL,
        SrvMessage = MSG_BOX,
        StandartReport = ALL,
        Successfull = MSG_BOX,
        Syslog = EVENT_LOG,
        SystemError = ALL,
        SystemErrors = ALL,
        ToLog = EVENT_LOG,
        Trace = EVENT_LOG,
        UIReport = MSG_BOX,
        User = MSG_BOX,
        VDESConnection = MSG_BOX,
        VDESService = ALL,
        WND_AND_FILE = ALL,
        Warning = MSG_BOX,
        rtError = ALL,
        rtFatal = ALL,
        rtInformation = MSG_BOX,
        rtLocal = EVENT_LOG,
        rtRemote = MSG_BOX,
        rptNone = NoReport,
        technologist = MSG_BOX,
        Standart = ALL,
        stack = ALL,
        rtDisplay = MSG_BOX,
        rtLogInDB = EVENT_LOG,
    }

    /// <summary>
    /// Values are powers of two, but the enum has no Flags attribute, so combinations print as
    /// numbers.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Severities sit on separate bits 1, 2 and 4, so WARNING | ERROR gives 6, which names no
        /// member, and Enum.IsDefined returns false for it.
        /// </summary>
        INFORMATION = 1,
        WARNING = 2,
        ERROR = 4,
        Information = INFORMATION,
        Warning = WARNING,
        Error = ERROR,
        POException = ERROR,
        Critical = ERROR,
        FatalError = ERROR,
        MSG_ERROR = ERROR,
        MSG_WARNING = WARNING,
        MSG_INFO = INFORMATION,
        TYPE_WARNING = WARNING,
        ApplicationError = ERROR,
        CheckffparameterFailed = ERROR,
        DataError = ERROR,
        DatabaseNotFound = ERROR,
        Debug = INFORMATION,
        ErrorMessage = ERROR,
        ErrorType = ERROR,
        Exception = ERROR,
        FYI = INFORMATION,
        Failure = ERROR,
        Fatal = ERROR,
        GeneralError = ERROR,
        GoodNews = INFORMATION,
        IncorrectParameter = ERROR,
        Info = INFORMATION,
        MT_ERROR = ERROR,
        MT_Error = ERROR,
        Operation = ERROR,
        OperationError = ERROR,
        RecError = ERROR,
        RuntimeError = ERROR,
        Success = INFORMATION,
        TechInfo = INFORMATION,
        Unexpected = ERROR,
        VDE = ERROR,
        VDEError = ERROR,
        mtError = ERROR,
        mtException = ERROR,
        mtInformation = INFORMATION,
        mtWarning = WARNING,
        unknown_error = ERROR,
        Interaction = WARNING,
        eWarning = WARNING,
    }

    public enum SecureAction
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so Uninitialized is 0 and is
        /// the default of an unassigned field; inserting a member shifts every later number.
        /// </summary>
        Uninitialized,
        SetupConnection,
        ConfirmConnection,
        SendingPublicKey,
        SendingSharedKey,
        SendingEncryptedMessage,
        SendingEncryptedResult,
        SendingMessage,
        SendingResult,
        UnknownIdentifier
    };

    [Serializable]
    public enum ImportDBStructMode
    {
        /// <summary>
        /// Implicit values run 0 to 3 in order; the short names below are explicit aliases and add
        /// no new values.
        /// </summary>
        ImportDatabase,
        ImportMachineModels,
        ImportElementModels,
        ImportPortableDevices,
        Database = ImportDatabase,
        ElementModels = ImportElementModels,
        MachineModels = ImportMachineModels,
        PDModels = ImportPortableDevices
    }

    /// <summary>
    /// Flags enum: sources combine bitwise, for example Portable | File gives 0x11; zero means no
    /// source.
    /// </summary>
    [Flags]
    public enum InspectionsSource
    {
        /// <summary>
        /// Zero is the default of a field of this type, and HasFlag with it is true for every
        /// value.
        /// </summary>
        UndefinedInspectionSource = 0x00,
        PortableDeviceSource = 0x01,
        OnlineDeviceSource = 0x02,
        WorkshopDeviceSource = 0x04,
        ExternalSoftwareSource = 0x08,
        FileSource = 0x10,
        Portable = PortableDeviceSource, Online = OnlineDeviceSource, Workshop = WorkshopDeviceSource,
        External = ExternalSoftwareSource, Import = FileSource,
        /// <summary>
        /// CollectorDevice and MachinePoints have their own bits and no aliases; all distinct bits
        /// together give 0x7F.
        /// </summary>
        CollectorDevice = 0x20,
        MachinePoints = 0x40,
        ShopMonitor = WorkshopDeviceSource, Imported = FileSource,
        /// <summary>
        /// ActualFile, DB, LongSignalFiles, OATS, Import and Imported all equal FileSource, so a
        /// value carrying 0x10 cannot tell them apart.
        /// </summary>
        ActualFile = FileSource,
        OnlineVibro = OnlineDeviceSource,
        TachoAU = WorkshopDeviceSource,
        DB = FileSource,
        LongSignalFiles = FileSource,
        OATS = FileSource,
    }

}
