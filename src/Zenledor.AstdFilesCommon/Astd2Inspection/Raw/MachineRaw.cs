/*
 * Reads one machine record of an inspection file in two passes. Scan measures how many bytes the
 * record takes and, when an inspection map exists, passes it the values at the machine ID and
 * wave-limit offsets. Fill reads the span given in spot into m_RawData and works out where each
 * field sits inside that buffer. Every getter decodes its field from the buffer on each call, so
 * Fill must run before any getter, ToString or interface property. From version 4, three status
 * words and three description strings follow the fixed part; older records hold only the machine
 * name, and the getters return defaults for the missing fields.
 */
using System;
using System.Text;

using Zenledor.DomainObjects;

using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    internal sealed class MachineRaw : BaseRaw, IMachineRaw
    {
        /// <summary>
        /// Byte offsets into m_RawData, set by Fill; -1 marks a field that the record's version
        /// does not contain.
        /// </summary>
        int idx_BeginInspectionTime;

        int idx_EndInspectionTime;

        int idx_MachineID;

        int idx_InspectionStatus;

        int idx_DeviceConnectionStatus;

        int idx_RegimeType;

        int idx_MinIntWaveValue;

        int idx_MaxIntWaveValue;

        int idx_MinIntSpectrumValue;

        int idx_MaxIntSpectrumValue;

        int idx_MachineName;

        int idx_InspectionStatusDesc;

        int idx_ConnectionStatusDesc;

        int idx_RegimeDesc;

        internal MachineRaw(int Version, int CodePage, long TimeBias)
            : base(Version, CodePage, TimeBias)
        {
            
        }

        /// <summary>
        /// Measures the record that starts at spot.Position and stores its total length in
        /// spot.Size. The first 34 bytes are the fixed part: two 8-byte times, a 2-byte machine ID
        /// and four 4-byte wave and spectrum limits.
        /// </summary>
        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
            byte[] bytes;

            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;
            ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out bytes, (uint)34);

            // The map is optional; when present it receives the machine ID (offset 16) and the
            // wave minimum and maximum (offsets 18 and 22) before the rest of the record is sized.
            if (ASTD2InspectionRaw.ASTD2InspectionMap != null)
            {
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetMachine(BitConverter.ToUInt16(bytes, 16));
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetMinInt(BitConverter.ToInt32(bytes, 18));
                ASTD2InspectionRaw.ASTD2InspectionMap.PresetMaxInt(BitConverter.ToInt32(bytes, 22));
            }

            spot.Size = 34;
            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;

            // Version 4 adds three 2-byte status fields, then four strings: the machine name and
            // three descriptions. The four reads are made back to back with no repositioning, so
            // each relies on the previous one leaving the file at the next string.
            if (m_Version >= 4)
            {
                spot.Size += 6;
                ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;

                spot.Size += ASTD2InspectionRaw.ReadStringLength();
                spot.Size += ASTD2InspectionRaw.ReadStringLength();
                spot.Size += ASTD2InspectionRaw.ReadStringLength();
                spot.Size += ASTD2InspectionRaw.ReadStringLength();
            }
            else
            {
                // Older versions end with the machine name alone.
                spot.Size += ASTD2InspectionRaw.ReadStringLength();
            }
        }

        /// <summary>
        /// Keeps the reader, reads spot.Size bytes from spot.Position into m_RawData, then derives
        /// each field offset. The offsets are relative to the buffer, so 0 is the record start, not
        /// a file position.
        /// </summary>
        internal override void Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
            uint Position = 0;

            m_ASTD2InspectionRaw = ASTD2InspectionRaw;

            m_RawSpot.Position = spot.Position;
            m_RawSpot.Size = spot.Size;

            try
            {
                m_ASTD2InspectionRaw.ASTDCommonFile.Position = m_RawSpot.Position;
                m_ASTD2InspectionRaw.ASTDCommonFile.ReadBlock(out m_RawData, m_RawSpot.Size);
            }
            catch (Exception e)
            {
                // An exception that already has the file exception type passes through unchanged;
                // any other failure is wrapped with a message key, so callers see a single
                // exception type.
                if (e is Astd2InspectionFileException) throw;
                throw new Astd2InspectionFileException("ErrorReadingMachineRawDataFromFile", e);
            }

            // Each offset is the previous one plus the width of the field before it: 0, 8, 16, 18,
            // 22, 26 and 30, so the fixed part ends at 34, as Scan assumes.
            idx_BeginInspectionTime = (int)Position;
            idx_EndInspectionTime = (int)(Position += 8);
            idx_MachineID = (int)(Position += 8);
            idx_MinIntWaveValue = (int)(Position += 2);
            idx_MaxIntWaveValue = (int)(Position += 4);
            idx_MinIntSpectrumValue = (int)(Position += 4);
            idx_MaxIntSpectrumValue = (int)(Position += 4);

            if (m_Version >= 4)
            {
                idx_InspectionStatus = (int)(Position += 4);
                idx_DeviceConnectionStatus = (int)(Position += 2);
                idx_RegimeType = (int)(Position += 2);
                idx_MachineName = (int)(Position += 2);
                // A string is a length byte followed by that many bytes, so the next field starts
                // length + 1 further on. For example, a name at 40 with length byte 5 puts the
                // first description at 46. These lines read m_RawData, so the buffer must cover
                // every length byte.
                idx_InspectionStatusDesc = (int)(Position += (uint)(m_RawData[Position] + 1));
                idx_ConnectionStatusDesc = (int)(Position += (uint)(m_RawData[Position] + 1));
                idx_RegimeDesc = (int)(Position += (uint)(m_RawData[Position] + 1));
            }
            else
            {
                idx_MachineName = (int)(Position += 4);

                // Fields absent before version 4 get -1; the getters test for it and return
                // defaults instead of reading the buffer.
                idx_InspectionStatus = -1;
                idx_DeviceConnectionStatus = -1;
                idx_RegimeType = -1;

                idx_InspectionStatusDesc = -1;
                idx_ConnectionStatusDesc = -1;
                idx_RegimeDesc = -1;
            }
        }

        /// <summary>
        /// Builds a multi-line dump with one labelled line per field for diagnostics. It calls
        /// every getter, so it also needs Fill to have run.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append(string.Format("MachineNumber: \t\t{0}\r\n", _MachineID().ToString()));
            buf.Append(string.Format("MachineName: \t\t{0}\r\n", _MachineName().ToString()));

            buf.Append(string.Format("BeginInspectionTime: \t{0}\r\n", _BeginInspectionTime().ToString()));
            buf.Append(string.Format("EndInspectionTime: \t{0}\r\n", _EndInspectionTime().ToString()));

            buf.Append(string.Format("InspectionStatus: \t\t{0}\r\n", _InspectionStatus().ToString()));
            buf.Append(string.Format("DeviceConnectionState: \t{0}\r\n", _DeviceConnectionStatus().ToString()));
            buf.Append(string.Format("MachineRegime: \t\t{0}\r\n", _RegimeType().ToString()));

            buf.Append(string.Format("WaveValueMin: \t\t{0}\r\n", _MinIntWaveValue().ToString()));
            buf.Append(string.Format("WaveValueMax: \t\t{0}\r\n", _MaxIntWaveValue().ToString()));
            buf.Append(string.Format("SpectrumValueMin: \t\t{0}\r\n", _MinIntSpectrumValue().ToString()));
            buf.Append(string.Format("SpectrumValueMax: \t{0}\r\n", _MaxIntSpectrumValue().ToString()));
            buf.Append(string.Format("InspectionStatusDesc: \t{0}\r\n", _InspectionStatusDesc().ToString()));
            buf.Append(string.Format("ConnectionStatusDesc: \t{0}\r\n", _ConnectionStatusDesc().ToString()));
            buf.Append(string.Format("MachineRegimeDesc: \t{0}\r\n", _RegimeDesc().ToString()));

            return buf.ToString();
        }

        /// <summary>
        /// The stored 64-bit value is shifted by m_TimeBias and read as a UTC file time, then only
        /// relabelled Local. SpecifyKind changes the kind flag, not the clock value.
        /// </summary>
        private DateTime _BeginInspectionTime()
        {
            return DateTime.SpecifyKind(DateTime.FromFileTimeUtc(
                BitConverter.ToInt64(m_RawData, idx_BeginInspectionTime) - m_TimeBias), DateTimeKind.Local);
        }

        private DateTime _EndInspectionTime()
        {
            return DateTime.SpecifyKind(DateTime.FromFileTimeUtc(
                BitConverter.ToInt64(m_RawData, idx_EndInspectionTime) - m_TimeBias), DateTimeKind.Local);
        }

        /// <summary>
        /// Unsigned 16-bit value at offset 16; Scan passes the same bytes to PresetMachine.
        /// </summary>
        private ushort _MachineID()
        {
            return BitConverter.ToUInt16(m_RawData, idx_MachineID);
        }

        /// <summary>
        /// Records before version 4 report status 0.
        /// </summary>
        private ushort _InspectionStatus()
        {
            return (idx_InspectionStatus != -1) ? BitConverter.ToUInt16(m_RawData, idx_InspectionStatus) : (ushort)0;
        }

        private ushort _DeviceConnectionStatus()
        {
            // Records before version 4 report connection status 1, not 0.
            return (idx_DeviceConnectionStatus != -1) ? BitConverter.ToUInt16(m_RawData, idx_DeviceConnectionStatus) : (ushort)1;
        }

        private MachineRegimeTypes _RegimeType()
        {
            // The signed 16-bit value is cast straight to the enum; records before version 4 give
            // Undefined.
            return (idx_RegimeType != -1) ? (MachineRegimeTypes)BitConverter.ToInt16(m_RawData, idx_RegimeType) : MachineRegimeTypes.Undefined;
        }

        /// <summary>
        /// The four limits are signed 32-bit values, matching the 4-byte widths Fill assigns to
        /// them.
        /// </summary>
        private int _MinIntWaveValue()
        {
            return BitConverter.ToInt32(m_RawData, idx_MinIntWaveValue);
        }

        private int _MaxIntWaveValue()
        {
            return BitConverter.ToInt32(m_RawData, idx_MaxIntWaveValue);
        }

        private int _MinIntSpectrumValue()
        {
            return BitConverter.ToInt32(m_RawData, idx_MinIntSpectrumValue);
        }

        private int _MaxIntSpectrumValue()
        {
            return BitConverter.ToInt32(m_RawData, idx_MaxIntSpectrumValue);
        }

        /// <summary>
        /// The name is a one-byte length followed by that many bytes, decoded with the
        /// constructor's code page, so it can hold at most 255 bytes.
        /// </summary>
        private string _MachineName()
        {
            return Encoding.GetEncoding(m_CodePage).
                GetString(m_RawData, idx_MachineName + 1, m_RawData[idx_MachineName]);
        }

        private string _InspectionStatusDesc()
        {
            // Records before version 4 carry no description, so an empty string is returned
            // without touching the buffer.
            if (idx_InspectionStatusDesc == -1)
            {
                return string.Empty;
            }

            return Encoding.GetEncoding(m_CodePage).
                GetString(m_RawData, idx_InspectionStatusDesc + 1, m_RawData[idx_InspectionStatusDesc]);
        }

        private string _ConnectionStatusDesc()
        {
            if (idx_ConnectionStatusDesc == -1)
            {
                return string.Empty;
            }

            return Encoding.GetEncoding(m_CodePage).
                GetString(m_RawData, idx_ConnectionStatusDesc + 1, m_RawData[idx_ConnectionStatusDesc]);
        }

        private string _RegimeDesc()
        {
            if (idx_RegimeDesc == -1)
            {
                return string.Empty;
            }

            return Encoding.GetEncoding(m_CodePage).
                GetString(m_RawData, idx_RegimeDesc + 1, m_RawData[idx_RegimeDesc]);
        }


        #region IMachineRaw Members

        /// <summary>
        /// The IMachineRaw members are explicit and forward to the private getters, so they are
        /// reachable only through the interface and decode the buffer again on every access.
        /// </summary>
        DateTime IMachineRaw.BeginInspectionTime
        {
            get { return _BeginInspectionTime(); }
        }

        DateTime IMachineRaw.EndInspectionTime
        {
            get { return _EndInspectionTime(); }
        }

        ushort IMachineRaw.MachineID
        {
            get { return _MachineID(); }
        }

        ushort IMachineRaw.InspectionStatus
        {
            get { return _InspectionStatus(); }
        }

        ushort IMachineRaw.DeviceConnectionStatus
        {
            get { return _DeviceConnectionStatus(); }
        }

        MachineRegimeTypes IMachineRaw.RegimeType
        {
            get { return _RegimeType(); }
        }

        int IMachineRaw.MinIntWaveValue
        {
            get { return _MinIntWaveValue(); }
        }

        int IMachineRaw.MaxIntWaveValue
        {
            get { return _MaxIntWaveValue(); }
        }

        int IMachineRaw.MinIntSpectrumValue
        {
            get { return _MinIntSpectrumValue(); }
        }

        int IMachineRaw.MaxIntSpectrumValue
        {
            get { return _MaxIntSpectrumValue(); }
        }

        string IMachineRaw.MachineName
        {
            get { return _MachineName(); }
        }

        string IMachineRaw.InspectionStatusDesc
        {
            get { return _InspectionStatusDesc(); }
        }

        string IMachineRaw.ConnectionStatusDesc
        {
            get { return _ConnectionStatusDesc(); }
        }

        string IMachineRaw.RegimeDesc
        {
            get { return _RegimeDesc(); }
        }

        #endregion
    }
}
