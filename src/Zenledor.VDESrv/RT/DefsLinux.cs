/*
 * Declares shared definitions for the RT namespace. These are enums for device action kinds,
 * argument kinds and connection state, and callback delegates for cancelling long operations and
 * reporting their progress. It also holds error-code and XML node-name constants, small
 * configuration structs, and interfaces for dispatching periodic commands, checking for
 * interruption and reading device file metadata.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.ServiceProcess;


using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDECommonSrv;

using Zenledor.DomainObjects;
using Zenledor.VDESrv.Operations;
using System.Net.Mail;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Identifies a machine by four unsigned codes nested from organization to plant to workshop to
    /// machine; a default instance has all four codes zero.
    /// </summary>
    public struct ASTD3_AGREGATE_ID_FOR_SEANSE
    {
        public UInt32 OrganizationCode;
        public UInt32 PlantCode;     // завод
        public UInt32 WorkShopCode;  // цех
        public UInt32 MachineCode;        // агрегат
    };

    /// <summary>
    /// Unknown is 0, so an uninitialized BLActionType field reads as Unknown.
    /// </summary>
    internal enum BLActionType
    {
        Unknown = 0,
        ParamsED,               // данные для параметров
        GettingMachineID,       // загрузка идентификационных данных агрегата
        Connect,                // установка соединения с БЛ
        Disconnect,             // разрыв соединения с БЛ
        SeanceList,             // список серий
        SeanceInfo,             // информация о серии
        SeanceData,             // данные серии
        SeanceDelete,           // удаление серии
        TimeSync,               // синхронизация времени TND с БЛ.
        Inspection,             // обход осмотра, загрузка файла осмотра.
        Orbit,
        Trend,
        StartSeance,
        StopSeance,
        SaveSelectedOrbits,
        ExecutingSeance,
        DeviceMemoryInfo,
        DeviceAllFastTrends,
        DeviceSlowTrends,
        InspectionCurrentSeance,
        DeviceState

    }

    public enum ParamsEDArgsType
    {
        Data = 0,
        Error
    }

    /// <summary>
    /// Делегат определения необходимости отмены длительного процесса
    /// </summary>
    /// <param name="fCancelled">Флаг необходимости отмены процесса</param>
    public delegate void BLToCancelOperationEventHandler(out bool fCancelled);

    /// <summary>
    /// Делегат отображения прогресса длительного процесса
    /// </summary>
    /// <param name="progressValue">Значение прогресса длительного процесса</param>
    public delegate void BLProgressChangedEventHandler(int progressValue);

    /// <summary>
    /// Connected is 0, so a default BLWorkState value is Connected rather than Disconnected.
    /// </summary>
    internal enum BLWorkState
    {
        Connected = 0,
        Disconnected,
        Failed
    }

    /// <summary>
    /// A default instance has FileName null and ErrorExists false.
    /// </summary>
    struct ReadInspectionDataOperationResult
    {
        public String FileName;
        public Boolean ErrorExists;
    }

    internal static class WinAPIErrorCodes
    {
        /// <summary>
        /// The constants are unsigned, so failure codes such as 0x80004005 fit without an unchecked
        /// cast, and comparing them with a signed int HRESULT needs an explicit conversion.
        /// </summary>
        public const UInt32 S_OK = 0x00000000;
        public const UInt32 E_PENDING = 0x8000000A;
        public const UInt32 E_DATAOBJECT_NOTCREATED = 0xEE0B0009;
        public const UInt32 E_FAIL = 0x80004005;
        /// <summary>
        /// Unlike its neighbours, this value is written in decimal; 10061 equals 0x274D.
        /// </summary>
        public const UInt32 E_0000274D = 10061; // SocketError.ConnectionRefused
        public const UInt32 E_LPBDRV_3168_FDL_NA = 0xEE0A0004;
        public const UInt32 E_LPBDRV_2x60_FDL_NA = 0xEE090001;

    };

    internal interface IPeriodicOperationDispatcher
    {
        Boolean InsertPeriodicCommandDO(PeriodicCommandDO command);
    }

    /// <summary>
    /// Exposes only a getter, so callers can read whether to interrupt but cannot set it through
    /// this interface.
    /// </summary>
    internal interface IPeriodicOperationsWorkController
    {
        Boolean IsNeedToInterrupt
        {
            get;
        }
    }

    /// <summary>
    /// Extends IDisposable, so callers can dispose an implementation, for example with a using
    /// block.
    /// </summary>
    internal interface IDeviceFileMetaDataReader : IDisposable
    {
        void Initialize(DeviceFileMetaDataQueryDO deviceQueryData, OperationHandler currentHandler);
        IEnumerable<DeviceFileMetaDataDO> GetFileMetaDatas();
        System.Guid DeviceID { get; }
    }

    internal static class InspectionNodeNames
    {
        public const string VIBRO_CHANNELS = "VibroChannels";
        public const string VIBRO_CHANNEL = "VibroChannel";

        public const string TACHO_CHANNELS = "TachoChannels";
        public const string TACHO_CHANNEL = "TachoChannel";

        /// <summary>
        /// NUMBER and AVERAGE_NUMBER hold the same string, so comparing a node name against them
        /// cannot tell which constant it matched.
        /// </summary>
        public const string NUMBER = "number";

        public const string AVERAGE_NODE = "Average";
        public const string AVERAGE_NUMBER = "number";

        public const string DATA_TRANSFER_SETTINGS = "data_transfer_settings";

        public const string PARAM_MIN_INT = "param_min_int";
        public const string PARAM_MAX_INT = "param_max_int";
        public const string MIN_VALUE = "minvalue";
        public const string MAX_VALUE = "maxvalue";
    }

    struct VibroCfg
    {
        public UInt32 PointNumber;
        public DirectionTypes DirectionType;
        public string DirectionTypeSymbol;
        public string Suffix;
        public UnitTypes UnitType;
    };

    struct TachoCfg
    {
        public string PointName;
        public UInt32 PointNumber;
    };

    struct SAUCfg
    {
        public string Name;
        public UnitTypes UnitType;
        public Single Min;
        public Single Max;
        public ParamRegionProperties Region;
    }
}
