/*
 * Declares the contract for a device driver reached over TCP, together with the enums and structs
 * that its calls exchange. A caller sets IpAddress and Port and uses Open and Close around the
 * query and control calls. Configuration and parameters travel as raw byte arrays, while state
 * comes back as a DeviceModes value plus numeric state and progress. The structs carry MarshalAs
 * attributes so that each field maps to a fixed-size unmanaged layout.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.OnlineDevices.CTD_1410Lib;

namespace Zenledor.OnlineDevices
{
    public interface ITcpDriver
    {
        string IpAddress
        {
            set;
            get;
        }
        UInt16 Port
        {
            set;
            get;
        }
        void Open();
        void Close();

        void GetConfig(out Byte[] deviceConfig);
        void SetConfig(Byte[] deviceConfig);
        void GetParamsED(out Byte[] ParamsED);
        void GetState(out DeviceModes mode, out UInt32 state, out UInt32 progress);
        void SetTime(Int64 time);
        void Ping();
        void Start(SystemIdForSeance inerId);
        void Stop();
        /// <summary>
        /// Takes the same two masks as GetInspection, so the size it returns can be used to
        /// allocate the buffer for a matching GetInspection call.
        /// </summary>
        UInt32 GetInspectionBufferSize(UInt32 maskV, UInt32 maskT);
        /// <summary>
        /// Writes into a buffer that the caller supplies instead of returning a new array; dataSize
        /// and received are reported through out parameters.
        /// </summary>
        void GetInspection(UInt32 maskV, UInt32 maskT, Byte[] inspection, out UInt32 dataSize, out bool received);
        void DeleteSeance(SeanceID SID);
    }
}

namespace Zenledor.OnlineDevices.CTD_1410Lib
{
    public enum MvStatus
    {
        OK = 0,
        WrongCondition = 2,
        UserError = 8,
        DataSmaller = 17,
        NoData = 19
    }

    /// <summary>
    /// Each member is a distinct single bit, from 0x1 up to 0x40, so a mode can be tested with a
    /// bitwise AND.
    /// </summary>
    public enum DeviceModes : uint
    {
        Initialization = 0x1,
        Stopped = 0x2,
        Running = 0x4,
        RunPreparation = 0x8,
        StopPreparation = 0x10,
        WaitRestart = 0x20,
        Error = 0x40,
    }

    /// <summary>
    /// Eight 16-bit unsigned fields are marshaled in declaration order, which gives 16 bytes in
    /// all.
    /// </summary>
    public struct SystemTime
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort Year;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Month;
        [MarshalAs(UnmanagedType.U2)]
        public ushort DayOfWeek;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Day;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Hour;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Minute;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Second;
        [MarshalAs(UnmanagedType.U2)]
        public ushort Milliseconds;
    }

    /// <summary>
    /// Packs a timestamp into 8 bytes: a 16-bit millisecond count followed by six single bytes, so
    /// Year can only hold 0 to 255.
    /// </summary>
    public struct SDateTime
    {
        [MarshalAs(UnmanagedType.U2)]
        public ushort Milliseconds;
        [MarshalAs(UnmanagedType.U1)]
        public byte Second;
        [MarshalAs(UnmanagedType.U1)]
        public byte Minute;
        [MarshalAs(UnmanagedType.U1)]
        public byte Hour;
        [MarshalAs(UnmanagedType.U1)]
        public byte Day;
        [MarshalAs(UnmanagedType.U1)]
        public byte Month;
        [MarshalAs(UnmanagedType.U1)]
        public byte Year;
    }

    public struct SFsState
    {
        public UInt32 Full;
        public UInt32 Free;
        public UInt32 Used;
        public UInt32 Status;
    }

    public struct SeanceInfo
    {
        public SDateTime TimeBegin;
        public SDateTime TimeEnd;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 Size;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 TrendNumber;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 EventNubmer;
    }

    public struct SeanceID
    {
        /// <summary>
        /// Marshaled as an inline array of 16 signed bytes, so ID must hold 16 elements when it is
        /// passed to unmanaged code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.I1, SizeConst = 16)]
        public SByte[] ID;
    }

    public struct DeviceState
    {
        /// <summary>
        /// Marshaled as a 4-byte unsigned value, which matches the uint base type of DeviceModes.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public DeviceModes Mode;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 State;
        [MarshalAs(UnmanagedType.U4)]
        public UInt32 Progress;
    }

    public struct SystemIdForSeance
    {
        public UInt32 OrganizationCode;
        public UInt32 PlantCode;
        public UInt32 WorkShopCode;
        public UInt32 AgregateCode;
    }
}
