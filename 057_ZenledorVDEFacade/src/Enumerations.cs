using System;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// ALL equals EVENT_LOG | MSG_BOX, so a report can go to both targets at once.
    /// </summary>
    [Flags]
    public enum ReportType
    {
        EVENT_LOG = 1,
        MSG_BOX = 2,
        ALL = 3,
        Miscellaneous = ALL,
        Diagnostic = ALL,
        Down = MSG_BOX,
        INSPEKTTM_QUERY = MSG_BOX,
        POException = ALL,
        SevereToTraceFile = ALL,
        Minimal = MSG_BOX,
        BackgroundMsg = EVENT_LOG,
        LOG_AND_SHOW = ALL,
        NoReport = 0,
        RT_ALWAYS = ALL,
        Report = ALL,
        Controller = ALL,
        Show = MSG_BOX
    }

    /// <summary>
    /// Values are powers of two, but the enum has no Flags attribute, so combinations print as
    /// numbers.
    /// </summary>
    public enum MessageType
    {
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
        TYPE_WARNING = WARNING
    }

    public enum SecureAction
    {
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
        ImportDatabase,
        ImportMachineModels,
        ImportElementModels,
        ImportPortableDevices
    }

    /// <summary>
    /// Flags enum: sources combine bitwise, for example Portable | File gives 0x11; zero means no
    /// source.
    /// </summary>
    [Flags]
    public enum InspectionsSource
    {
        UndefinedInspectionSource = 0x00,
        PortableDeviceSource = 0x01,
        OnlineDeviceSource = 0x02,
        WorkshopDeviceSource = 0x04,
        ExternalSoftwareSource = 0x08,
        FileSource = 0x10,
        Portable = PortableDeviceSource, Online = OnlineDeviceSource, Workshop = WorkshopDeviceSource,
        External = ExternalSoftwareSource, Import = FileSource,
        CollectorDevice = 0x20,
        MachinePoints = 0x40
    }

}
