/*
 * Reads one spectrum record. The record begins with an embedded point header handled by a PointRaw
 * and goes on with fixed spectrum settings, a list of rotation-frequency entries and a unit name.
 * Scan sizes the record in the file by letting the PointRaw measure its header, then adding the
 * fixed part and reading the entry count and the string length. Fill reads the given span into
 * m_RawData, lets the PointRaw take its header from the same buffer, and computes buffer-relative
 * offsets for every later field. Getters decode from m_RawData on each call, so Fill must come
 * first; version 4 inserts two coefficients before the data position.
 */
using System;
using System.Text;

using Zenledor.DomainObjects;

using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    internal sealed class SpectrumRaw : BaseRaw, ISpectrumRaw
    {
        /// <summary>
        /// Location of the point header: a file position and size after Scan, but buffer offset 0
        /// and size after Fill.
        /// </summary>
        BINARY_DATA m_PointPlace;

        /// <summary>
        /// Created once in the constructor and reused by every Scan and Fill on this instance.
        /// </summary>
        PointRaw m_PointRaw;

        /// <summary>
        /// Offsets into m_RawData, set by Fill; CoeffA and CoeffB hold -1 when the version has no
        /// coefficients.
        /// </summary>
        int idx_MeasureUnitType;

        int idx_SpectrumType;

        int idx_HighFreq;

        int idx_LowFreq;

        int idx_Lines;

        int idx_HighFreqSys;

        int idx_LowFreqSys;

        int idx_LinesSys;

        int idx_WindowType;

        int idx_Flag;

        int idx_Mean;

        int idx_BandSetId;

        int idx_BandWidth;

        int idx_BandOverlap;

        int idx_AverageType;

        int idx_AverageNumber;

        int idx_Attenuation;

        int idx_AverageSyncType;

        int idx_MinValue;

        int idx_MaxValue;

        int idx_CoeffA;

        int idx_CoeffB;

        int idx_DataPosition;

        int idx_RotationFreqRefsAmt;

        int idx_RotationFreqRefsArray;

        int idx_MeasureUnitName;

        /// <summary>
        /// The point reader gets the same version, code page and time bias, so both parts of the
        /// record are read under one format.
        /// </summary>
        internal SpectrumRaw(int Version, int CodePage, long TimeBias)
            : base(Version, CodePage, TimeBias)
        {
            m_PointRaw = new PointRaw(Version, CodePage, TimeBias);
        }

        /// <summary>
        /// Computes the total record length into spot.Size. The length is built up as the point
        /// header, plus 60 bytes of fixed fields, plus 8 for the version 4 coefficients, plus a
        /// 4-byte data position; the 2-byte entry count is then read from the file.
        /// </summary>
        internal override void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot)
        {
            ushort RotationFreqRefsAmt;

            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position;

            BINARY_DATA PointSpot = new BINARY_DATA();
            PointSpot.Position = spot.Position;
            PointSpot.Size = 0;
            // The PointRaw sets PointSpot.Size to its header length, and every later part of the
            // record is measured from the end of that header.
            m_PointRaw.Scan(ASTD2InspectionRaw, ref PointSpot);

            m_PointPlace.Position = PointSpot.Position;
            m_PointPlace.Size = PointSpot.Size;

            spot.Size = m_PointPlace.Size;

            spot.Size += 60;
            if (m_Version >= 4)
            {
                spot.Size += 8;
            }

            spot.Size += 4;

            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;
            // Example: a 20-byte point header in a version 4 file puts the count at offset 92 (20
            // + 60 + 8 + 4); with 3 entries the size becomes 94 + 18 = 112 before the unit name.
            RotationFreqRefsAmt = ASTD2InspectionRaw.ASTDCommonFile.ReadUInt16();

            spot.Size += 2;

            // Each rotation-frequency entry is 6 bytes, a 2-byte unsigned value and a 4-byte
            // float, as _RotationFreqInfo decodes them.
            spot.Size += 6u * RotationFreqRefsAmt;

            ASTD2InspectionRaw.ASTDCommonFile.Position = spot.Position + spot.Size;

            // The unit name's length completes the record size.
            spot.Size += ASTD2InspectionRaw.ReadStringLength();
        }

        /// <summary>
        /// Keeps the reader and reads spot.Size bytes at spot.Position into m_RawData; from then on
        /// it works only on that buffer, with offset 0 at the record start.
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
                // Same wrapping rule as the machine record: existing file exceptions pass through,
                // others are wrapped with a message key.
                if (e is Astd2InspectionFileException) throw;
                throw new Astd2InspectionFileException("ErrorReadingSpectrumRawDataFromFile", e);
            }

            BINARY_DATA PointSpot = new BINARY_DATA();

            // The point header sits at buffer offset 0. Assume is handed the shared buffer rather
            // than the file, and the PointSpot.Size it reports becomes the start of the spectrum
            // fields.
            PointSpot.Position = 0;
            m_PointRaw.Assume(ref m_RawData, ref PointSpot);

            m_PointPlace.Position = PointSpot.Position;
            m_PointPlace.Size = PointSpot.Size;

            // The spectrum fields follow the point header directly. With a 20-byte header,
            // SpectrumType is at 22, HighFreq at 24 and MaxValue at 76, so the fixed run covers 60
            // bytes, as Scan assumes.
            idx_MeasureUnitType = (int)(Position = m_PointPlace.Size);
            idx_SpectrumType = (int)(Position += 2);
            idx_HighFreq = (int)(Position += 2);
            idx_LowFreq = (int)(Position += 4);
            idx_Lines = (int)(Position += 4);
            idx_HighFreqSys = (int)(Position += 2);
            idx_LowFreqSys = (int)(Position += 4);
            idx_LinesSys = (int)(Position += 4);
            idx_WindowType = (int)(Position += 2);
            idx_Flag = (int)(Position += 2);
            idx_Mean = (int)(Position += 2);
            idx_BandSetId = (int)(Position += 4);
            idx_BandWidth = (int)(Position += 2);
            idx_BandOverlap = (int)(Position += 4);
            idx_AverageType = (int)(Position += 4);
            idx_AverageNumber = (int)(Position += 2);
            idx_Attenuation = (int)(Position += 2);
            idx_AverageSyncType = (int)(Position += 4);
            idx_MinValue = (int)(Position += 2);
            idx_MaxValue = (int)(Position += 4);

            if (m_Version >= 4)
            {
                // With a header of size P, the two version 4 floats move DataPosition from P + 60
                // to P + 68.
                idx_CoeffA = (int)(Position += 4);
                idx_CoeffB = (int)(Position += 4);
            }
            else
            {
                idx_CoeffA = -1;
                idx_CoeffB = -1;
            }
            
            idx_DataPosition = (int)(Position += 4);
            idx_RotationFreqRefsAmt = (int)(Position += 4);
            idx_RotationFreqRefsArray = (int)(Position += 2);

            // The count is read from the buffer because the unit name's offset depends on it; for
            // example, a count of 3 puts the name 18 bytes past the start of the array.
            ushort RotationFreqRefsAmt = BitConverter.ToUInt16(m_RawData, idx_RotationFreqRefsAmt);

            idx_MeasureUnitName = (int)(Position += (uint)(RotationFreqRefsAmt * 6));
        }

        /// <summary>
        /// Diagnostic dump: the point header's own text, then every spectrum field, then one block
        /// per rotation-frequency entry, with a blank line before the first block.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append(string.Format("ИДЕНТИФИКАТОР ИЗМЕРЕНИЯ:\r\n{0}\r\n",
                _PointRaw().ToString()));

            buf.Append(string.Format("СПЕКТР:\r\n"));
            buf.Append(string.Format("SpectrumType: \t\t{0}\r\n", _SpectrumType().ToString()));
            buf.Append(string.Format("HighFreq: \t\t{0}\r\n", _HighFreq().ToString()));
            buf.Append(string.Format("LowFreq: \t\t{0}\r\n", _LowFreq().ToString()));
            buf.Append(string.Format("Lines: \t\t{0}\r\n", _Lines().ToString()));
            buf.Append(string.Format("HighFreqSys: \t\t{0}\r\n", _HighFreqSys().ToString()));
            buf.Append(string.Format("LowFreqSys: \t\t{0}\r\n", _LowFreqSys().ToString()));
            buf.Append(string.Format("LinesSys: \t\t{0}\r\n", _LinesSys().ToString()));
            buf.Append(string.Format("WindowType: \t\t{0}\r\n", _WindowType().ToString()));
            buf.Append(string.Format("Flag: \t\t{0}\r\n", _Flag().ToString()));
            buf.Append(string.Format("Mean: \t\t{0}\r\n", _Mean().ToString()));
            buf.Append(string.Format("BandSetId: \t\t{0}\r\n", _BandSetId().ToString()));
            buf.Append(string.Format("BandWidth: \t\t{0}\r\n", _BandWidth().ToString()));
            buf.Append(string.Format("BandOverlap: \t\t{0}\r\n", _BandOverlap().ToString()));
            buf.Append(string.Format("AverageType: \t\t{0}\r\n", _AverageType().ToString()));
            buf.Append(string.Format("AverageNumber: \t\t{0}\r\n", _AverageNumber().ToString()));
            buf.Append(string.Format("Attenuation: \t\t{0}\r\n", _Attenuation().ToString()));
            buf.Append(string.Format("AverageSyncType: \t\t{0}\r\n", _AverageSyncType().ToString()));
            buf.Append(string.Format("MinValue: \t\t{0}\r\n", _MinValue().ToString()));
            buf.Append(string.Format("MaxValue: \t\t{0}\r\n", _MaxValue().ToString()));
            buf.Append(string.Format("CoeffA: \t\t{0}\r\n", _CoeffA().ToString()));
            buf.Append(string.Format("CoeffB: \t\t{0}\r\n", _CoeffB().ToString()));
            buf.Append(string.Format("DataPosition: \t\t{0}\r\n", _DataPosition().ToString()));
            buf.Append(string.Format("RotationFreqCount: \t\t{0}\r\n", _RotationFreqCount().ToString()));
            buf.Append(string.Format("MeasureUnitType: \t\t{0}\r\n", _MeasureUnitType().ToString()));
            buf.Append(string.Format("MeasureUnitName: \t\t{0}\r\n", _MeasureUnitName()));

            // The loop bound is re-read from the buffer on each pass; entries are indexed from 0
            // to count - 1.
            for (ushort i = 0; i < _RotationFreqCount(); i++)
            {
                buf.Append(string.Format("{0}ОБОРОТНАЯ ЧАСТОТА:\r\n{1}",
                    i == 0 ? "\r\n" : "",
                        _RotationFreqInfo(i).ToString()));
            }

            return buf.ToString();
        }


        private IPointRaw _PointRaw()
        {
            return m_PointRaw;
        }

        /// <summary>
        /// The signed 2-byte value is cast straight to UnitTypes, so any stored number comes
        /// through as it is.
        /// </summary>
        private UnitTypes _MeasureUnitType()
        {
            return (UnitTypes)BitConverter.ToInt16(m_RawData, idx_MeasureUnitType);
        }

        private short _SpectrumType()
        {
            return BitConverter.ToInt16(m_RawData, idx_SpectrumType);
        }

        private float _HighFreq()
        {
            return BitConverter.ToSingle(m_RawData, idx_HighFreq);
        }

        private float _LowFreq()
        {
            return BitConverter.ToSingle(m_RawData, idx_LowFreq);
        }

        private ushort _Lines()
        {
            return BitConverter.ToUInt16(m_RawData, idx_Lines);
        }

        private float _HighFreqSys()
        {
            return BitConverter.ToSingle(m_RawData, idx_HighFreqSys);
        }

        private float _LowFreqSys()
        {
            return BitConverter.ToSingle(m_RawData, idx_LowFreqSys);
        }

        private ushort _LinesSys()
        {
            return BitConverter.ToUInt16(m_RawData, idx_LinesSys);
        }

        private ushort _WindowType()
        {
            return BitConverter.ToUInt16(m_RawData, idx_WindowType);
        }

        private ushort _Flag()
        {
            return BitConverter.ToUInt16(m_RawData, idx_Flag);
        }

        private float _Mean()
        {
            return BitConverter.ToSingle(m_RawData, idx_Mean);
        }

        private ushort _BandSetId()
        {
            return BitConverter.ToUInt16(m_RawData, idx_BandSetId);
        }

        private float _BandWidth()
        {
            return BitConverter.ToSingle(m_RawData, idx_BandWidth);
        }

        private float _BandOverlap()
        {
            return BitConverter.ToSingle(m_RawData, idx_BandOverlap);
        }

        private ushort _AverageType()
        {
            return BitConverter.ToUInt16(m_RawData, idx_AverageType);
        }

        private ushort _AverageNumber()
        {
            return BitConverter.ToUInt16(m_RawData, idx_AverageNumber);
        }

        private float _Attenuation()
        {
            return BitConverter.ToSingle(m_RawData, idx_Attenuation);
        }

        private ushort _AverageSyncType()
        {
            return BitConverter.ToUInt16(m_RawData, idx_AverageSyncType);
        }

        private float _MinValue()
        {
            return BitConverter.ToSingle(m_RawData, idx_MinValue);
        }

        private float _MaxValue()
        {
            return BitConverter.ToSingle(m_RawData, idx_MaxValue);
        }

        /// <summary>
        /// Records before version 4 have no coefficients, so 0 is returned without reading the
        /// buffer.
        /// </summary>
        private float _CoeffA()
        {
            return (idx_CoeffA != -1) ? BitConverter.ToSingle(m_RawData, idx_CoeffA) : 0.0f;
        }

        private float _CoeffB()
        {
            return (idx_CoeffB != -1) ? BitConverter.ToSingle(m_RawData, idx_CoeffB) : 0.0f;
        }

        /// <summary>
        /// A value stored in the record, not an offset into m_RawData.
        /// </summary>
        private uint _DataPosition()
        {
            return BitConverter.ToUInt32(m_RawData, idx_DataPosition);
        }

        private ushort _RotationFreqCount()
        {
            return BitConverter.ToUInt16(m_RawData, idx_RotationFreqRefsAmt);
        }

        /// <summary>
        /// Entry Idx starts at the array offset plus 6 * Idx: the unsigned 16-bit value is there
        /// and the float 2 bytes later, so Idx 2 reads at +12 and +14. Callers must keep Idx below
        /// _RotationFreqCount, because the method does no check of its own.
        /// </summary>
        private ROTATION_FREQ_DATA _RotationFreqInfo(ushort Idx)
        {
            int rfri_size = 6;
            return new ROTATION_FREQ_DATA(
                BitConverter.ToUInt16(m_RawData, idx_RotationFreqRefsArray + Idx * rfri_size),
                    BitConverter.ToSingle(m_RawData, idx_RotationFreqRefsArray + Idx * rfri_size + 2));
        }

        /// <summary>
        /// Decodes with the code page of the reader passed to Fill rather than the one given to the
        /// constructor. The one-byte length limits the name to 255 bytes.
        /// </summary>
        private string _MeasureUnitName()
        {
            return Encoding.GetEncoding(m_ASTD2InspectionRaw.CodePage).
                GetString(m_RawData, idx_MeasureUnitName + 1, m_RawData[idx_MeasureUnitName]);
        }


        #region ISpectrumRaw Members

        /// <summary>
        /// The ISpectrumRaw members are explicit and forward to the private getters, so each access
        /// decodes the buffer again.
        /// </summary>
        IPointRaw ISpectrumRaw.PointRaw
        {
            get { return _PointRaw(); }
        }

        UnitTypes ISpectrumRaw.MeasureUnitType
        {
            get { return _MeasureUnitType(); }
        }

        short ISpectrumRaw.SpectrumType
        {
            get { return _SpectrumType(); }
        }

        float ISpectrumRaw.HighFreq
        {
            get { return _HighFreq(); }
        }

        float ISpectrumRaw.LowFreq
        {
            get { return _LowFreq(); }
        }

        ushort ISpectrumRaw.Lines
        {
            get { return _Lines(); }
        }

        float ISpectrumRaw.HighFreqSys
        {
            get { return _HighFreqSys(); }
        }

        float ISpectrumRaw.LowFreqSys
        {
            get { return _LowFreqSys(); }
        }

        ushort ISpectrumRaw.LinesSys
        {
            get { return _LinesSys(); }
        }

        ushort ISpectrumRaw.WindowType
        {
            get { return _WindowType(); }
        }

        ushort ISpectrumRaw.Flag
        {
            get { return _Flag(); }
        }

        float ISpectrumRaw.Mean
        {
            get { return _Mean(); }
        }

        ushort ISpectrumRaw.BandSetId
        {
            get { return _BandSetId(); }
        }

        float ISpectrumRaw.BandWidth
        {
            get { return _BandWidth(); }
        }

        float ISpectrumRaw.BandOverlap
        {
            get { return _BandOverlap(); }
        }

        ushort ISpectrumRaw.AverageType
        {
            get { return _AverageType(); }
        }

        ushort ISpectrumRaw.AverageNumber
        {
            get { return _AverageNumber(); }
        }

        float ISpectrumRaw.Attenuation
        {
            get { return _Attenuation(); }
        }

        ushort ISpectrumRaw.AverageSyncType
        {
            get { return _AverageSyncType(); }
        }

        float ISpectrumRaw.MinValue
        {
            get { return _MinValue(); }
        }

        float ISpectrumRaw.MaxValue
        {
            get { return _MaxValue(); }
        }

        float ISpectrumRaw.CoeffA
        {
            get { return _CoeffA(); }
        }

        float ISpectrumRaw.CoeffB
        {
            get { return _CoeffB(); }
        }

        uint ISpectrumRaw.DataPosition
        {
            get { return _DataPosition(); }
        }

        ushort ISpectrumRaw.RotationFreqCount
        {
            get { return _RotationFreqCount(); }
        }

        /// <summary>
        /// Follows the same index rule as _RotationFreqInfo: Idx must stay below RotationFreqCount.
        /// </summary>
        ROTATION_FREQ_DATA ISpectrumRaw.RotationFreqInfo(ushort Idx)
        {
            return _RotationFreqInfo(Idx);
        }

        string ISpectrumRaw.MeasureUnitName
        {
            get { return _MeasureUnitName(); }
        }

        #endregion
    }
}
