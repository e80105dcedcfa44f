/*
 * Keeps the value series of one trend parameter in memory and moves it to and from a record in an
 * Astd3 data file. The series lives in a typed array chosen by the descriptor's TrendDataType,
 * next to one validity code and one state code per value. SetValues, SetValidities and SetStates
 * replace these wholesale, and ReadFromStream fills them from a record. WriteToStream serializes
 * them as a length, a flags byte, three section lengths, then the data, validity and state
 * sections, each of which may be LZ4-packed. The InsertValues, InsertValidities and InsertStates
 * methods instead overwrite bytes of an uncompressed record directly in the file at the tag's
 * DataOffset; the value inserts then rewrite the shared TrendDescriptor3, which also holds the
 * maximum size, the data type and the boundaries used to scale UINT16 counts to floats and back.
 */
using System;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using K4os.Compression.LZ4;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Each SetValues call runs CheckSetCompatibility, which allocates the array for the incoming
    /// type and nulls the other typed arrays. The float setter on a UINT16 trend then adds the
    /// converted UInt16 array. Reads, inserts and GetDataBuffer can leave other combinations, so
    /// serialization picks the array by TrendDataType rather than by which one is non-null.
    /// </summary>
    internal class TrendData3 : ITrendData3
    {
        /// <summary>
        /// Bytes from the tag's DataOffset to the first data byte: the 4-byte length, the flags
        /// byte and the three 4-byte section lengths that WriteToStream emits, 4 + 1 + 4 + 4 + 4 =
        /// 17.
        /// </summary>
        private const uint DataPrefixSize = 17;
        /// <summary>
        /// Used both for BOOLEAN packing (eight values per byte) and for the bit offset of a value
        /// inside its byte.
        /// </summary>
        private const UInt16 NUMBER_BITS_IN_BYTE = 8;
        private readonly TrendDescriptor3 m_TrendDescriptor;
        /// <summary>
        /// Captured once from the descriptor in the constructor. It sizes the arrays that SetValues
        /// fills and the zero buffers GetDataBuffer returns when no array of the trend's type is
        /// held.
        /// </summary>
        private readonly int m_MaxValuesCount;
        /// <summary>
        /// The typed arrays start out null. Until a setter or a read fills the one for the trend's
        /// type, GetDataBuffer emits a zero buffer of MaxValuesCount values.
        /// </summary>
        private byte[] m_ByteValues;
        private sbyte[] m_SByteValues;
        private Int16[] m_Int16Values;
        private Int32[] m_Int32Values;
        private UInt16[] m_UInt16Values;
        private UInt32[] m_UInt32Values;
        private float[] m_SingleValues;
        /// <summary>
        /// Holds the values of a UINT64 trend as Int64, 8 bytes each on the file.
        /// </summary>
        private Int64[] m_DateTimeValues;
        /// <summary>
        /// One code per value. It is written as its own section after the data section and starts
        /// as MaxValuesCount copies of the constructor's default.
        /// </summary>
        private sbyte[] m_Validities;
        private sbyte[] m_States;
        private readonly ParamTag3 m_ParamTag;
        private readonly IAstd3File m_File;
        /// <summary>
        /// Set to true when a caller supplies codes or a non-empty section is read. No code here
        /// sets these flags back to false.
        /// </summary>
        private bool m_HaveStates;
        private bool m_HaveValidities;
        /// <summary>
        /// Governs WriteToStream only. ReadFromStream takes compression from each record's flags
        /// byte instead.
        /// </summary>
        private bool m_UseDataCompression;
        /// <summary>
        /// Read by CheckModify, which only the SetValues overloads, SetValidities and SetStates
        /// call. The Insert methods do not consult it.
        /// </summary>
        private bool m_CanModify = true;


        /// <summary>
        /// Casts the descriptor to TrendDescriptor3, so any other ITrendDescriptor3 implementation
        /// throws InvalidCastException. m_File stays null on this path, so the Insert methods and
        /// ReadValuesAtWriteMode need the other constructor.
        /// </summary>
        internal TrendData3(ParamTag3 paramTag, ITrendDescriptor3 trendDescriptor)
        {
            m_MaxValuesCount = trendDescriptor.MaxValuesCount;
            m_TrendDescriptor = (TrendDescriptor3)trendDescriptor;
            m_Validities = new sbyte[m_MaxValuesCount];
            m_States = new sbyte[m_MaxValuesCount];
            m_ParamTag = paramTag;
            // Each slot gets the same default pair, so a series written without SetValidities or
            // SetStates still carries a validity and a state code per slot.
            for (int i = 0; i < m_MaxValuesCount; i++)
            {
                m_Validities[i] = 5; // UNCERTAIN
                m_States[i] = 1; // OK
            }
        }


        /// <summary>
        /// Runs the first constructor for the default codes and then loads the record already
        /// stored for this tag. That load replaces the default validity and state arrays with what
        /// the file holds.
        /// </summary>
        internal TrendData3(ITrendDescriptor3 trendDescriptor, ParamTag3 paramTag, IAstd3File astd3File)
            : this(paramTag, trendDescriptor)
        {
            m_ParamTag = paramTag;
            m_File = astd3File;
            // Must come after m_File is assigned, because it reads through the file.
            ReadValuesAtWriteMode();
        }


        /// <summary>
        /// Read by WriteToStream. When true, each of the three sections is LZ4-packed and flagged
        /// in the properties byte.
        /// </summary>
        internal bool UseDataCompression
        {
            get { return m_UseDataCompression; }
            set { m_UseDataCompression = value; }
        }


        #region SetValues()

        /// <summary>
        /// True after SetValidities, InsertValidities, or reading a record whose validity section
        /// is non-empty.
        /// </summary>
        public bool HaveValidities
        {
            get { return m_HaveValidities; }
        }

        /// <summary>
        /// True after SetStates, InsertStates, or reading a record whose state section is
        /// non-empty.
        /// </summary>
        public bool HaveStates
        {
            get { return m_HaveStates; }
        }

        /// <summary>
        /// Replaces the whole series. CheckSetCompatibility allocates a fresh zeroed array of
        /// MaxValuesCount, so slots past values.Length are zero. WriteValuesCount becomes
        /// values.Length. With a UINT16 trend, the floats are also scaled into the UInt16 array
        /// that GetDataBuffer writes.
        /// </summary>
        public void SetValues(float[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.REAL32);
            CheckSize(values.Length);
            // BlockCopy takes a byte count, hence 4 bytes per float.
            Buffer.BlockCopy(values, 0, m_SingleValues, 0, 4 * values.Length);
            if (m_TrendDescriptor.TrendDataType == DataTypes.UINT16)
            {
                // The converted array has MaxValuesCount entries, because m_SingleValues was
                // allocated at that length just above.
                m_UInt16Values = ConvertSingleToUInt16Values();
            }
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// Uses the same pattern as the float overload. For example, 3 values with MaxValuesCount
        /// 10 give 10 slots, the last 7 zero, and a WriteValuesCount of 3.
        /// </summary>
        public void SetValues(Int16[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.INT16);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_Int16Values, 0, 2 * values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// Also accepted by a REAL32 trend. In that case GetDataBuffer turns these counts into
        /// floats through GetFloatValues before writing, so the file still holds 4-byte floats.
        /// </summary>
        public void SetValues(UInt16[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.UINT16);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_UInt16Values, 0, 2 * values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// Accepted by INT32 and BOOLEAN trends. For BOOLEAN, GetDataBuffer packs each nonzero
        /// value as a 1 bit and each zero as a 0 bit.
        /// </summary>
        public void SetValues(Int32[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.INT32);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_Int32Values, 0, 4 * values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// On a BOOLEAN trend m_Int32Values is null after the compatibility check. GetDataBuffer
        /// then copies these bits into a new Int32 array and packs it.
        /// </summary>
        public void SetValues(UInt32[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.UINT32);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_UInt32Values, 0, 4 * values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// For a UINT8 trend, GetDataBuffer hands out this array itself as the data section, with
        /// no copy.
        /// </summary>
        public void SetValues(byte[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.UINT8);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_ByteValues, 0, values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        public void SetValues(sbyte[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.INT8);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_SByteValues, 0, values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// The UINT64 trend type maps to the Int64 array.
        /// </summary>
        public void SetValues(Int64[] values)
        {
            CheckModify();
            CheckSetCompatibility(DataTypes.UINT64);
            CheckSize(values.Length);
            Buffer.BlockCopy(values, 0, m_DateTimeValues, 0, 8 * values.Length);
            m_TrendDescriptor.WriteValuesCount = values.Length;
        }


        /// <summary>
        /// The codes are not checked against the data type or WriteValuesCount. Slots past the
        /// input length become 0, not the constructor's default of 5.
        /// </summary>
        public void SetValidities(sbyte[] validities)
        {
            CheckModify();
            CheckSize(validities.Length);
            m_Validities = new sbyte[m_MaxValuesCount];
            Buffer.BlockCopy(validities, 0, m_Validities, 0, validities.Length);
            m_HaveValidities = true;
        }


        /// <summary>
        /// Works like SetValidities, applied to the state codes. Slots past the input become 0
        /// rather than the default 1.
        /// </summary>
        public void SetStates(sbyte[] states)
        {
            CheckModify();
            CheckSize(states.Length);
            m_HaveStates = true;
            m_States = new sbyte[m_MaxValuesCount];
            Buffer.BlockCopy(states, 0, m_States, 0, states.Length);
        }

        #endregion

        #region InsertValues<T>()

        // INSERT IN EXISTING TREND

        public void InsertValues(float[] values, uint startIndex)
        {
            // Overwrites values in the record already stored in the file instead of changing the
            // in-memory series. A REAL32 trend stores them as 4-byte floats, and a UINT16 trend
            // stores them as 16-bit counts scaled with the descriptor's boundaries.
            if(m_TrendDescriptor.TrendDataType != DataTypes.REAL32 && m_TrendDescriptor.TrendDataType != DataTypes.UINT16/*space to compress*/)
            {
                string message = "Can't insert float values in trend data type = " + m_TrendDescriptor.TrendDataType;
                throw new ArgumentException(message);
            }

            // Rejects the call if startIndex plus the number of values exceeds MaxValuesCount.
            // Nothing has been read or written at that point.
            CheckInsertSize(startIndex, values.Length);

            // Each step below first sets m_File.CurrentDataPosition, then reads or writes through
            // this stream.
            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            // The prefix fields are read in the order WriteToStream writes them. The first four
            // bytes are skipped, and the flags byte and the data section length follow.
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            // An empty data section has no bytes to overwrite. The method returns without writing,
            // and WriteValuesCount and the descriptor stay unchanged.
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            // Bit 0 marks an LZ4-packed data section. Element offsets inside packed bytes can't be
            // computed, so in-place writes are refused.
            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            // Moves the file position to the byte offset of element startIndex inside the data
            // section.
            SeekToInsert(startIndex);

            // The caller's array becomes the held float array for the duration of the write. It is
            // released at the end, so afterwards GetFloatValues finds no held floats.
            m_SingleValues = values;
            if (m_TrendDescriptor.TrendDataType == DataTypes.UINT16)
            {
                m_UInt16Values = ConvertSingleToUInt16Values();
            }
            // The held arrays now contain only the inserted values, so the buffer covers exactly
            // them: 4 bytes each for REAL32, 2 bytes each for UINT16.
            byte[] buffer = GetDataBuffer();

            dataReader.Write(buffer);

            // WriteValuesCount only grows. With a count of 10, inserting 4 values at 8 raises it
            // to 12, while inserting 2 values at 3 leaves it at 10.
            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            // Writes the descriptor back at its own offset so the stored count matches. This runs
            // even when the count did not change.
            UpdateTrendParameterDescriptor();

            m_SingleValues = null;
            m_UInt16Values = null;
        }


        /// <summary>
        /// GetDataBuffer picks the array by trend type, so these values are written as 2-byte
        /// integers for an INT16 trend. The prefix checks match the float overload.
        /// </summary>
        public void InsertValues(Int16[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            // The caller's array is held only while the buffer is built and is set to null
            // afterwards.
            m_Int16Values = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_Int16Values = null;
        }


        /// <summary>
        /// Serves two layouts. INT32 trends take 4 bytes per value. BOOLEAN trends take a
        /// read-modify-write of packed bits, so that neighbouring values sharing a byte survive.
        /// </summary>
        public void InsertValues(Int32[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32(); // data buffer length
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            byte[] dataBuffer;
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.INT32:

                    m_Int32Values = values;
                    
                    // Reads the byte at the insert position and steps back one, so the write below
                    // starts at the insert position again.
                    byte oldBoolPackedByte = dataReader.ReadByte();
                    dataReader.Position -= 1; // сдвиг обратно т.к. данные решили записываться не с начала
                    // GetDataBuffer uses the old byte and the bit offset only in its BOOLEAN
                    // branch. For an INT32 trend, the buffer is the plain 4-byte values.
                    dataBuffer = GetDataBuffer(oldBoolPackedByte, (byte)(startIndex % NUMBER_BITS_IN_BYTE));
                    dataReader.Write(dataBuffer);

                    int maxIndex = (int)(startIndex + values.Length);
                    if (maxIndex > m_TrendDescriptor.WriteValuesCount)
                    {
                        m_TrendDescriptor.WriteValuesCount = maxIndex;
                    }

                    UpdateTrendParameterDescriptor();

                    m_Int32Values = null;
                    break;
                case DataTypes.BOOLEAN:
                    // Counts the bytes the new bits can touch. For example, 5 values at startIndex
                    // 10 give 1 byte, plus 1 because 10 % 8 = 2, so 2 bytes are read from file
                    // byte 1 onward. The start bit is below 8, so one extra byte always covers the
                    // spill.
                    uint valuesLen = (uint)Math.Ceiling((double)values.Length / NUMBER_BITS_IN_BYTE);
                    // если значения записываются со смещением, надо в начале этот байт то же записать
                    if (startIndex % NUMBER_BITS_IN_BYTE != 0)
                    {
                        valuesLen++;
                    }
                    
                    // Reads the existing packed bytes, so bits outside the inserted range keep
                    // their stored values.
                    dataReader.Read(valuesLen, out dataBuffer);

                    int currentBitOffset = (int)startIndex & 0x07;  // взятие первых 3 бит - оффсет внутри байта
                    int currentByte = 0;    // индекс текущего обрабатываемого байта
                    // Traces as follows: startIndex 10 with values [1,0,1] sets bit 2, clears bit
                    // 3 and sets bit 4 of dataBuffer[0], which is file byte 1.
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (values[i] != 0)
                        {
                            byte setBit = (byte)(0x01 << currentBitOffset); // вычисляется оффсет установленного бита внутри байта
                            dataBuffer[currentByte] |= setBit;
                        }
                        else
                        {
                            byte setBit = (byte)~(0x01 << currentBitOffset); // вычисляется оффсет сброшенного бита внутри байта
                            dataBuffer[currentByte] &= setBit;
                        }
                        // Bits fill from least significant to most, matching the order ReadData
                        // decodes with (val >> index) & 1.
                        if (++currentBitOffset >= NUMBER_BITS_IN_BYTE)
                        {
                            currentBitOffset = 0;   // новый первый бит byte2
                            currentByte++;  // переход к след. байту
                        }
                    }

                    // The read moved the position past the bytes it fetched. Seeking again puts
                    // the write back on the first affected byte.
                    SeekToInsert(startIndex);
                    dataReader.Write(dataBuffer);
                    
                    int maxIndex2 = (int)(startIndex + values.Length);
                    if (maxIndex2 > m_TrendDescriptor.WriteValuesCount)
                    {
                        m_TrendDescriptor.WriteValuesCount = maxIndex2;
                    }

                    UpdateTrendParameterDescriptor();
                    break;
                // Other trend types throw here, after the prefix was read but before anything was
                // written.
                default:
                    string message = "Can't insert int32 values in trend data type = " + m_TrendDescriptor.TrendDataType;
                    throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// Writes 2 bytes per value at 2 * startIndex past the prefix, the layout of a UINT16
        /// trend.
        /// </summary>
        public void InsertValues(UInt16[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            m_UInt16Values = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_UInt16Values = null;
        }

        /// <summary>
        /// Writes 4 bytes per value at 4 * startIndex past the prefix, the layout of a UINT32
        /// trend.
        /// </summary>
        public void InsertValues(UInt32[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            m_UInt32Values = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_UInt32Values = null;
        }

        /// <summary>
        /// For a UINT8 trend, GetDataBuffer returns this very array, so the bytes go to the file
        /// unchanged, one per value.
        /// </summary>
        public void InsertValues(byte[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            m_ByteValues = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_ByteValues = null;
        }

        /// <summary>
        /// Uses one byte per value, copied into a new buffer by GetDataBuffer's INT8 branch.
        /// </summary>
        public void InsertValues(sbyte[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            m_SByteValues = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_SByteValues = null;
        }


        /// <summary>
        /// Uses 8 bytes per value at 8 * startIndex past the prefix, matching the UINT64 case of
        /// SeekToInsert.
        /// </summary>
        public void InsertValues(Int64[] values, uint startIndex)
        {
            CheckInsertSize(startIndex, values.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32();
            if (dataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            if ((propMask & 1) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            SeekToInsert(startIndex);

            m_DateTimeValues = values;
            byte[] buffer = GetDataBuffer();
            dataReader.Write(buffer);

            int maxIndex = (int)(startIndex + values.Length);
            if (maxIndex > m_TrendDescriptor.WriteValuesCount)
            {
                m_TrendDescriptor.WriteValuesCount = maxIndex;
            }

            UpdateTrendParameterDescriptor();

            m_DateTimeValues = null;
        }


        /// <summary>
        /// Overwrites validity codes in the file, one byte per value. The validity section starts
        /// right after the data section.
        /// </summary>
        public void InsertValidities(sbyte[] validities, uint startIndex)
        {
            CheckInsertSize(startIndex, validities.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize1 = dataReader.ReadUInt32(); // data buffer length
            uint pDataBlockSize = dataReader.ReadUInt32(); // validities buffer length
            // An empty validity section has nothing to overwrite. The method returns without
            // setting HaveValidities.
            if (pDataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            // Bit 1 flags a packed validity section. Its byte positions no longer match value
            // indices.
            if ((propMask & 2) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            // Computes the position from the stored sizes. For example, with a 40-byte data
            // section and startIndex 3, the write lands at DataOffset + 17 + 40 + 3.
            m_File.CurrentDataPosition = (uint)m_ParamTag.DataOffset + DataPrefixSize + dataBlockSize1 + startIndex;

            // Only the file changes. The held m_Validities array keeps its previous contents, and
            // WriteValuesCount is not touched.
            dataReader.Write(validities);

            m_HaveValidities = true;
        }


        /// <summary>
        /// Overwrites state codes in the file, one byte per value. The state section follows the
        /// data and validity sections.
        /// </summary>
        public void InsertStates(sbyte[] states, uint startIndex)
        {
            CheckInsertSize(startIndex, states.Length);

            var dataReader = new Astd3FileStream(m_File, codePage: 1251);
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            dataReader.ReadUInt32(); // tag ID
            byte propMask = dataReader.ReadByte(); // get dataPrefix: flags
            uint dataBlockSize = dataReader.ReadUInt32(); // data buffer length
            uint pDataBlockSize = dataReader.ReadUInt32(); // validities buffer length
            uint sDataBlockSize = dataReader.ReadUInt32(); // states buffer length
            if (sDataBlockSize == 0)
            {
                return; // NO DATA IN TREND
            }

            // Bit 2 flags a packed state section.
            if ((propMask & 4) != 0)
            {
                throw new NotSupportedException("DV compression not supported");
            }

            // For example, with a 40-byte data section, a 10-byte validity section and startIndex
            // 3, the write lands at DataOffset + 17 + 40 + 10 + 3.
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset) + DataPrefixSize + dataBlockSize + pDataBlockSize + startIndex;

            dataReader.Write(states);

            m_HaveStates = true;
        }

        #endregion


        /// <summary>
        /// Turning this off makes later SetValues, SetValidities and SetStates calls throw
        /// Astd3DataFileException.
        /// </summary>
        public void SetModifyFags(bool canModify)
        {
            m_CanModify = canModify;
        }


        private void CheckModify()
        {
            if (!m_CanModify)
            {
                throw new Astd3DataFileException("Parameter not allowed for modification");
            }
        }


        /// <summary>
        /// Compares against the descriptor's MaxValuesCount. A length equal to it passes, and so
        /// does zero.
        /// </summary>
        private void CheckSize(int size)
        {
            if (size > m_TrendDescriptor.MaxValuesCount)
            {
                throw new Astd3DataFileException("Non-matching length. Set size = " + size + ", initial size = " + m_MaxValuesCount);
            }
        }


        /// <summary>
        /// Adding uint and int is done in long, so a large startIndex can't wrap. With
        /// MaxValuesCount 100, startIndex 95 and 5 values give 100 and pass, while 6 values fail.
        /// </summary>
        private void CheckInsertSize(uint startIndex, int size)
        {
            if (startIndex + size > m_TrendDescriptor.MaxValuesCount)
            {
                throw new Astd3DataFileException("Non-matching length. Insert size = " + size + ", initial size = " + m_MaxValuesCount + ", start index="+startIndex);
            }
        }


        /// <summary>
        /// Allowed pairs (incoming type to trend type): UINT8 to UINT8, INT8 to INT8, INT16 to
        /// INT16, UINT64 to UINT64, REAL32 or UINT16 to either REAL32 or UINT16, and INT32 or
        /// UINT32 to its own type or BOOLEAN. On success, the new array is zero-filled with
        /// MaxValuesCount slots.
        /// </summary>
        private void CheckSetCompatibility(DataTypes setValueType)
        {
            switch (setValueType)
            {
                case DataTypes.UINT8:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.UINT8)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }

                    m_ByteValues = new byte[m_MaxValuesCount];
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                case DataTypes.INT8:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.INT8)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }

                    m_ByteValues = null;
                    m_SByteValues = new sbyte[m_MaxValuesCount];
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                case DataTypes.INT16: 
                    if (m_TrendDescriptor.TrendDataType != DataTypes.INT16)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }

                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = new Int16[m_MaxValuesCount];
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                // A UINT16 trend also takes floats. The float array is held here, and
                // SetValues(float[]) converts it to counts afterwards.
                case DataTypes.REAL32:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.REAL32 && m_TrendDescriptor.TrendDataType != DataTypes.UINT16)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }
                    
                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = new float[m_MaxValuesCount];
                    m_DateTimeValues = null;
                    break;
                // A BOOLEAN trend takes Int32 values, and GetDataBuffer packs them as bits.
                case DataTypes.INT32:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.INT32 && m_TrendDescriptor.TrendDataType != DataTypes.BOOLEAN)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }
                    
                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = new Int32[m_MaxValuesCount];
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                case DataTypes.UINT32:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.UINT32 && m_TrendDescriptor.TrendDataType != DataTypes.BOOLEAN)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }
                    
                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = new UInt32[m_MaxValuesCount];
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                // A REAL32 trend also takes UInt16 counts. GetDataBuffer scales them to floats
                // before writing.
                case DataTypes.UINT16:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.UINT16 && m_TrendDescriptor.TrendDataType != DataTypes.REAL32)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }

                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = new UInt16[m_MaxValuesCount];
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = null;
                    break;
                case DataTypes.UINT64:
                    if (m_TrendDescriptor.TrendDataType != DataTypes.UINT64)
                    {
                        string message = string.Format("Incompatibility value types. SetValue Type = {0}, "
                            + "Trend Value Type = {1}", setValueType, m_TrendDescriptor.TrendDataType);
                        throw new Astd3DataFileException(message);
                    }
                    
                    m_ByteValues = null;
                    m_SByteValues = null;
                    m_Int16Values = null;
                    m_UInt16Values = null;
                    m_Int32Values = null;
                    m_UInt32Values = null;
                    m_SingleValues = null;
                    m_DateTimeValues = new Int64[m_MaxValuesCount];
                    break;
                // These types neither throw nor change the held arrays, so a setter then copies
                // into whatever array is already there.
                case DataTypes.COMPLEX:
                case DataTypes.STRING:
                default:
                    break;
            }
        }


        /// <summary>
        /// Writes the whole descriptor, including WriteValuesCount, at the tag's descriptor offset.
        /// The position is set before the stream is created over the file.
        /// </summary>
        private void UpdateTrendParameterDescriptor()
        {
            m_File.CurrentDataPosition = (uint)m_ParamTag.ParamDescriptorOffset;
            var dataWriter = new Astd3FileStream(m_File, codePage: 1251);
            m_TrendDescriptor.WriteToStream(dataWriter);
        }


        /// <summary>
        /// Used when a record's data section is empty. It gives the trend's type a zero-length
        /// array, so getters return an empty array instead of null. BOOLEAN uses the Int32 array,
        /// as everywhere else here.
        /// </summary>
        private void InitEmptyData()
        {
            m_ByteValues = null;
            m_SByteValues = null;
            m_Int16Values = null;
            m_Int32Values = null;
            m_UInt16Values = null;
            m_UInt32Values = null;
            m_SingleValues = null;

            // Initialize empty values
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.UINT8:
                    m_ByteValues = new byte[0];
                    break;
                case DataTypes.INT8:
                    m_SByteValues = new sbyte[0];
                    break;
                case DataTypes.INT16:
                    m_Int16Values = new Int16[0];
                    break;
                case DataTypes.REAL32:
                    m_SingleValues = new float[0];
                    break;
                case DataTypes.INT32:
                case DataTypes.BOOLEAN:
                    m_Int32Values = new Int32[0];
                    break;
                case DataTypes.UINT32:
                    m_UInt32Values = new UInt32[0];
                    break;
                case DataTypes.UINT16:
                    m_UInt16Values = new UInt16[0];
                    break;
                case DataTypes.UINT64:
                    m_DateTimeValues = new Int64[0];
                    break;
                default:
                    throw new NotSupportedException("Unknown trend value type");
            }
        }


        /// <summary>
        /// Writes one record in the layout the Insert methods and ReadFromStream expect. After a
        /// SetValues, the data section covers the whole held array (MaxValuesCount values), not
        /// just WriteValuesCount.
        /// </summary>
        internal void WriteToStream(Astd3Stream stream)
        {
            // формирование байтового буфера значений
            var dataBuffer = GetDataBuffer();
            // usage prop sets
            byte properties = 0;
            // если делалась компрессия, то сжатые данные сохраняются в новом массиве типа byte и данные сохраняются в таком виде
            if (m_UseDataCompression)
            {
                byte[] sourceBuffer = dataBuffer;
                // The packed bytes replace the raw buffer for the length field and the write. Bit
                // 0 tells ReadData to unpack.
                PackByteBuffer(sourceBuffer, out dataBuffer);
                properties |= 1;
            }
            uint buffSize, quals, states;
            // This is the length after any packing, so the stored length always matches the stored
            // bytes.
            buffSize = (uint)dataBuffer.Length;

            quals = 0;
            states = 0;
            sbyte[] validitiesBuffer = m_Validities;
            sbyte[] statesBuffer = m_States;
            // Each code section is written only when its array is non-null, and it carries its own
            // packing flag: 2 for validities, 4 for states.
            if (m_Validities != null)
            {
                if (m_UseDataCompression)
                {
                    properties |= 2;
                    sbyte[] sourceBuffer = m_Validities;
                    // The compressed form goes to a local buffer; m_Validities keeps the raw codes.
                    PackByteBuffer(sourceBuffer, out validitiesBuffer);
                }
                quals = (uint)validitiesBuffer.Length;
            }
            if (m_States != null)
            {
                if (m_UseDataCompression)
                {
                    properties |= 4;
                    sbyte[] sourceBuffer = m_States;
                    // Same as above for states: m_States keeps the raw codes.
                    PackByteBuffer(sourceBuffer, out statesBuffer);
                }
                states = (uint)statesBuffer.Length;
            }
            /*Общий размер блока без места, занимаемого самой записью размера*/
            /*1 байт - свойства*/
            uint size = 1;         
            /*4 байта - размер блока данных, результат которого мы вычисляли выше*/
            size += 4;         
            /*4 байта - размер блока qual*/
            size += 4;         
            /*4 байта - размер блока state*/
            size += 4;
            
            // The size counts everything after the size field itself. For example, an uncompressed
            // INT16 trend with 10 slots and 10 codes each gives 13 + 20 + 10 + 10 = 53, and 57
            // bytes are written in total.
            size += buffSize + quals + states;

            // ReadValuesAtWriteMode reads this value back and then reads exactly that many bytes,
            // starting at the properties byte.
            stream.Write(size);
            stream.Write(properties);
            stream.Write(buffSize);
            stream.Write(quals);
            stream.Write(states);
            // The sections follow in the order data, validities, states. InsertValidities and
            // InsertStates depend on that order to compute their offsets.
            stream.Write(dataBuffer);
            if (m_Validities != null)
            {
                stream.Write(validitiesBuffer);                
            }
            if (m_States != null)
            {
                stream.Write(statesBuffer);
            }
        }

        /// <summary>
        /// Positions the file at DataOffset + 17 + the element's byte offset. For example, REAL32
        /// element 5 lands at DataOffset + 37, and BOOLEAN element 10 lands at DataOffset + 18, the
        /// byte holding its bit.
        /// </summary>
        internal void SeekToInsert(uint insertIndex)
        {
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.BOOLEAN:
                    uint valuePosition = insertIndex / NUMBER_BITS_IN_BYTE;
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + valuePosition);
                    break;
                case DataTypes.UINT8:
                case DataTypes.INT8:
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + insertIndex);
                    break;
                    case DataTypes.INT16:
                    case DataTypes.UINT16:
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + 2 * insertIndex);
                    break;
                case DataTypes.REAL32:
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + 4 * insertIndex);
                    break;
                case DataTypes.UINT32:
                case DataTypes.INT32:
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + 4 * insertIndex);
                    break;
                case DataTypes.UINT64:
                    m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset + DataPrefixSize + 8 * insertIndex);
                    break;
                default:
                    throw new NotSupportedException("Unknown trend value type");
            }
        }

        /// <summary>
        /// Maps each float to MinInt + (f - MinFloat) / scale and rounds to the nearest count. For
        /// example, floats 0..100 over ints 0..1000 give a scale of 0.1, so 25.04 becomes 250.4 and
        /// is stored as 250.
        /// </summary>
        private ushort[] ConvertSingleToUInt16Values()
        {
            if (m_TrendDescriptor.FloatBoundaries == null)
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
            }

            // The result has the same length as the held float array: MaxValuesCount after
            // SetValues, or the input length during InsertValues.
            UInt16[] uint16Result = new UInt16[m_SingleValues.Length];
            float scale = 0;
            // Scale stays 0 when the int range has zero width; every value then maps to MinInt.
            if (m_TrendDescriptor.IntBoundaries.MaxInt != m_TrendDescriptor.IntBoundaries.MinInt)
            {
                scale = (m_TrendDescriptor.FloatBoundaries.MaxFloat - m_TrendDescriptor.FloatBoundaries.MinFloat) / (m_TrendDescriptor.IntBoundaries.MaxInt - m_TrendDescriptor.IntBoundaries.MinInt);
            }
            for (int i = 0; i < m_SingleValues.Length; i++)
            {
                float converted = m_TrendDescriptor.IntBoundaries.MinInt + (scale == 0 ? 0 : (m_SingleValues[i] - m_TrendDescriptor.FloatBoundaries.MinFloat) / scale);
                uint16Result[i] = (ushort)Math.Round(converted);
            }
            return uint16Result;
        }


        /// <summary>
        /// Passing no old byte and no offset starts a BOOLEAN buffer with a clear first byte and
        /// aligns value 0 to bit 0.
        /// </summary>
        private byte[] GetDataBuffer()
        {
            return GetDataBuffer(0, 0);
        }


        /// <summary>
        /// Serializes the held array for the trend's type into the data section's byte layout. When
        /// the array is null, it returns a zeroed buffer sized for MaxValuesCount values instead of
        /// failing.
        /// </summary>
        private byte[] GetDataBuffer(byte oldBoolPackedByte, byte booleanOffset )
        {
            byte[] buffer;
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.BOOLEAN:
                    if (m_Int32Values == null)
                    {
                        // Builds the Int32 array if it is missing. UInt32 values set on a BOOLEAN
                        // trend are copied bit for bit, and otherwise every value stays 0. The new
                        // array stays held afterwards.
                        m_Int32Values = new int[m_MaxValuesCount];
                        if (m_UInt32Values != null)
                        {
                            Buffer.BlockCopy(m_UInt32Values, 0, m_Int32Values, 0, 4 * Math.Min(m_UInt32Values.Length, m_MaxValuesCount));
                        }
                    }
                    // 8 значений в 1 байт
                    buffer = new byte[GetBufferSize(m_Int32Values.Length)];

                    // если byteBoolOffset !=0, первый байт должен сохраниться старым
                    if (buffer.Length > 0)
                    {
                        // The first byte is seeded with the given byte. Bits are OR-ed into it, so
                        // bits already set in it stay set.
                        buffer[0] = oldBoolPackedByte;
                    }
                    // Traces as follows: values [1,0,1,1] with offset 0 set bits 0, 2 and 3 of
                    // byte 0, giving 0x0D. A ninth value would start byte 1 at bit 0.
                    int currentByte = -1;
                    for (int i = 0; i < m_Int32Values.Length; i++)
                    {
                        int currentOffset = (i + booleanOffset) % NUMBER_BITS_IN_BYTE;
                        if (currentOffset == 0)
                        {
                            currentByte++;
                        }
                        
                        byte tmp = m_Int32Values[i] != 0 ? (byte)1 : (byte)0;
                        tmp <<= currentOffset;
                        buffer[currentByte] |= tmp;
                    }
                    break;

                case DataTypes.UINT8:
                    // The held array itself is returned, so later changes to it show up in what
                    // was written or packed.
                    return m_ByteValues ?? new byte[GetBufferSize(m_MaxValuesCount)];

                case DataTypes.INT8:
                    // The remaining types share one rule: a null array yields a zero buffer of
                    // MaxValuesCount values, and otherwise every held value is copied byte for
                    // byte.
                    if (m_SByteValues == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_SByteValues.Length)];
                    Buffer.BlockCopy(m_SByteValues, 0, buffer, 0, m_SByteValues.Length);
                        break;

                case DataTypes.INT16:
                    if (m_Int16Values == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_Int16Values.Length)];
                    Buffer.BlockCopy(m_Int16Values, 0, buffer, 0, 2 * m_Int16Values.Length);
                    break;

                case DataTypes.UINT16:
                    if (m_UInt16Values == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_UInt16Values.Length)];
                    Buffer.BlockCopy(m_UInt16Values, 0, buffer, 0, 2 * m_UInt16Values.Length);
                    break;
                    
                case DataTypes.INT32:
                    if (m_Int32Values == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_Int32Values.Length)];
                    Buffer.BlockCopy(m_Int32Values, 0, buffer, 0, 4 * m_Int32Values.Length);
                    break;

                case DataTypes.UINT32:
                    if (m_UInt32Values == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_UInt32Values.Length)];
                    Buffer.BlockCopy(m_UInt32Values, 0, buffer, 0, 4 * m_UInt32Values.Length);
                    break;

                case DataTypes.REAL32:
                    if ((m_UInt16Values == null) && (m_SingleValues == null))
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    // When only 16-bit values are held, they are first scaled to floats, so the
                    // section always holds 4 bytes per value.
                    if (m_UInt16Values != null && m_SingleValues == null)
                    {
                        GetFloatValues();
                    }
                    
                    // REAL32 always uses 4 bytes per value. This matches GetBufferSize for the
                    // type.
                    buffer = new byte[4 * m_SingleValues.Length];
                    Buffer.BlockCopy(m_SingleValues, 0, buffer, 0, 4 * m_SingleValues.Length);
                    break;

                case DataTypes.UINT64:
                    if (m_DateTimeValues == null)
                    {
                        return new byte[GetBufferSize(m_MaxValuesCount)];
                    }
                    buffer = new byte[GetBufferSize(m_DateTimeValues.Length)];
                    Buffer.BlockCopy(m_DateTimeValues, 0, buffer, 0, 8 * m_DateTimeValues.Length);
                    break;
                
                default:
                    throw new NotSupportedException("Unknown trend value type");
            }

            return buffer;
        }


        /// <summary>
        /// Converts a value count to a byte count for the trend's type. For example, 9 BOOLEAN
        /// values need 2 bytes, and 9 UINT64 values need 72 bytes.
        /// </summary>
        private int GetBufferSize(int valuesCount)
        {
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.BOOLEAN:
                    return (int)Math.Ceiling((double)valuesCount / NUMBER_BITS_IN_BYTE); // 8 значений в 1 байт
                case DataTypes.UINT8:
                    return valuesCount; // 1 значение в 1 байт
                case DataTypes.INT8:
                    return valuesCount; // 1 значение в 1 байт
                case DataTypes.INT16:
                    return valuesCount *2; // 1 значение в 2 байта
                case DataTypes.UINT16:
                    return valuesCount *2; // 1 значение в 2 байта
                case DataTypes.INT32:
                    return valuesCount * 4; // количество байт = 4 х число значений
                case DataTypes.UINT32:
                    return valuesCount * 4;
                case DataTypes.REAL32:
                    return valuesCount * 4;
                case DataTypes.UINT64:
                    return valuesCount * 8;
                default:
                    throw new NotSupportedException("Unknown trend value type");
            }
        }


        /// <summary>
        /// Allocates LZ4's worst-case output size for the input length, encodes into it, then trims
        /// the array to the encoded length that Encode returns.
        /// </summary>
        private static void PackByteBuffer(byte[] src, out byte[] dst)
        {
            dst = new byte[LZ4Codec.MaximumOutputSize(src.Length)];
            Array.Resize(ref dst, LZ4Codec.Encode(src, 0, src.Length, dst, 0, dst.Length));
        }

        /// <summary>
        /// An LZ4 block does not hold its unpacked length, so the buffer grows until the block fits.
        /// </summary>
        private static void UnpackByteBuffer(byte[] src, out byte[] dst)
        {
            // Traces as follows: a 100-byte block is tried against 400, then 1600, then 6400
            // bytes, until Decode returns a non-negative length. An empty source starts from 1 and
            // first tries 4 bytes.
            int length = Math.Max(src.Length, 1);
            int decoded;
            do
            {
                length *= 4;
                dst = new byte[length];
                decoded = LZ4Codec.Decode(src, 0, src.Length, dst, 0, dst.Length);
            }
            while (decoded < 0);
            Array.Resize(ref dst, decoded);
        }

        /// <summary>
        /// LZ4Codec works on byte arrays. The codes are copied bit for bit into bytes, packed, and
        /// copied back into sbytes.
        /// </summary>
        private static void PackByteBuffer(sbyte[] src, out sbyte[] dst)
        {
            byte[] tempSrc = new byte[src.Length];
            Buffer.BlockCopy(src, 0, tempSrc, 0, src.Length);

            byte[] tempDst;
            PackByteBuffer(tempSrc, out tempDst);

            dst = new sbyte[tempDst.Length];
            Buffer.BlockCopy(tempDst, 0, dst, 0, tempDst.Length);
        }

        /// <summary>
        /// Mirrors the sbyte pack: bytes go through UnpackByteBuffer, and the bit patterns are
        /// kept.
        /// </summary>
        private static void UnpackByteBuffer(sbyte[] src, out sbyte[] dst)
        {
            byte[] tempSrc = new byte[src.Length];
            Buffer.BlockCopy(src, 0, tempSrc, 0, src.Length);

            byte[] tempDst;
            UnpackByteBuffer(tempSrc, out tempDst);

            dst = new sbyte[tempDst.Length];
            Buffer.BlockCopy(tempDst, 0, dst, 0, tempDst.Length);
        }

        /// <summary>
        /// Reads a record that starts at its properties byte, as left by ReadValuesAtWriteMode,
        /// which consumes the size field. The sections must be read in the order written: data,
        /// validities, states.
        /// </summary>
        internal void ReadFromStream(Astd3Stream stream)
        {
            var properties = stream.ReadByte();
            
            // The three flag bits are the ones WriteToStream sets: 1 for data, 2 for validities, 4
            // for states.
            bool useDataCompression = (properties & 1) != 0;
            bool useDataQualityCompression = (properties & 2) != 0;
            bool useStateCompression = (properties & 4) != 0;

            uint buffSize = stream.ReadUInt32();
            uint qualitySize = stream.ReadUInt32();
            uint stateSize = stream.ReadUInt32();

            if (buffSize > 0)
            {
                // ReadData needs the descriptor's WriteValuesCount to already hold the stored
                // count, since that count sizes the decoded array.
                ReadData(stream, buffSize, useDataCompression);
            }
            else
            {
                InitEmptyData();
            }

            if (qualitySize > 0)
            {
                m_Validities = new sbyte[qualitySize];
                // Read hands out its own array through the out parameter, so the one allocated on
                // the line above is replaced.
                stream.Read(qualitySize, out m_Validities);
                if (useDataQualityCompression)
                {
                    sbyte[] sourceBuffer = m_Validities;
                    UnpackByteBuffer(sourceBuffer, out m_Validities);
                }
                // Any non-empty section sets the flag, whatever codes it holds.
                m_HaveValidities = true;
            }
            else
            {
                // With no stored codes, one default code is made per written value,
                // WriteValuesCount in all, not MaxValuesCount.
                m_Validities = new sbyte[m_TrendDescriptor.WriteValuesCount];
                for (int i = 0; i < m_Validities.Length; i++)
                {
                    m_Validities[i] = 5; // UNKNOWN
                }
            }

            if (stateSize > 0)
            {
                m_States = new sbyte[stateSize];
                stream.Read(stateSize, out m_States);
                m_HaveStates = true;
                if (useStateCompression)
                {
                    sbyte[] sourceBuffer = m_States;
                    UnpackByteBuffer(sourceBuffer, out m_States);
                }
            }
            else
            {
                // Same as the validity case: WriteValuesCount copies of the default state code.
                m_States = new sbyte[m_TrendDescriptor.WriteValuesCount];
                for (int i = 0; i < m_States.Length; i++)
                {
                    m_States[i] = 1; // OK
                }
            }
        }

        /// <summary>
        /// Reads the data section, unpacks it when flagged, checks that it holds WriteValuesCount
        /// values, and copies exactly that many into a fresh array of the trend's type. Extra bytes
        /// in the section are ignored.
        /// </summary>
        private void ReadData(Astd3Stream stream, uint dataSectionSize, bool compressed)
        {
            byte[] dataBuffer;
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.BOOLEAN:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_Int32Values = new Int32[m_TrendDescriptor.WriteValuesCount];
                    
                    // Traces as follows: a first byte of 0x0D with WriteValuesCount 4 decodes to
                    // [1,0,1,1]. Value i comes from bit i % 8 of byte i / 8.
                    for (int i = 0; i < m_TrendDescriptor.WriteValuesCount; i++)
                    {
                        int bufferIndex = i / NUMBER_BITS_IN_BYTE;
                        int valueIndex = i % NUMBER_BITS_IN_BYTE;
                        byte val = dataBuffer[bufferIndex];
                        m_Int32Values[i] = (byte)((val >> valueIndex) & 0x01);
                    }
                    break;

                case DataTypes.UINT8:
                    // UINT8 keeps the whole section as its array without a size check, so its
                    // length is the section's byte count rather than WriteValuesCount.
                    stream.Read(dataSectionSize, out m_ByteValues);
                    if (compressed)
                    {
                        byte[] sourceBuffer = m_ByteValues;
                        UnpackByteBuffer(sourceBuffer, out m_ByteValues);
                    }
                    break;


                case DataTypes.INT8:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_SByteValues = new sbyte[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_SByteValues, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;
            
            
                case DataTypes.INT16:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_Int16Values = new Int16[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_Int16Values, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;
            
            
                case DataTypes.UINT16:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_UInt16Values = new UInt16[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_UInt16Values, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;

                case DataTypes.REAL32:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_SingleValues = new float[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_SingleValues, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;


                case DataTypes.INT32:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_Int32Values = new Int32[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_Int32Values, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;

                case DataTypes.UINT32:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_UInt32Values = new UInt32[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_UInt32Values, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;

                case DataTypes.UINT64:
                    stream.Read(dataSectionSize, out dataBuffer);
                    if (compressed)
                    {
                        byte[] sourceBuffer = dataBuffer;
                        UnpackByteBuffer(sourceBuffer, out dataBuffer);
                    }
                    CheckDataBufferSize(dataBuffer);
                    m_DateTimeValues = new Int64[m_TrendDescriptor.WriteValuesCount];
                    // Fast copying operation. Single checking (not as System.Convert.ToSingle())
                    Buffer.BlockCopy(dataBuffer, 0, m_DateTimeValues, 0,
                                     GetBufferSize(m_TrendDescriptor.WriteValuesCount));
                    break;
            }
        }

        /// <summary>
        /// Required bytes are computed in long, so a large count times the value width can't wrap
        /// int. For example, an INT16 trend with WriteValuesCount 10 needs 20 bytes, and an 18-byte
        /// buffer throws. BOOLEAN needs (10 + 7) / 8 = 2 bytes.
        /// </summary>
        private void CheckDataBufferSize(byte[] dataBuffer)
        {
            int writeValuesCount = m_TrendDescriptor.WriteValuesCount;
            long required = m_TrendDescriptor.TrendDataType == DataTypes.BOOLEAN
                ? (writeValuesCount + 7L) / NUMBER_BITS_IN_BYTE
                : (long)GetBufferSize(1) * writeValuesCount;
            if (writeValuesCount < 0 || dataBuffer == null || dataBuffer.Length < required)
            {
                throw new Astd3DataFileException("Non-matching length. Data section is shorter than values count = " + writeValuesCount);
            }
        }

        #region GetValues<T>()

        /// <summary>
        /// Returns floats for REAL32, INT16 and UINT16 trends and throws ArgumentException for any
        /// other type. REAL32 results are cached in m_SingleValues. The INT16 and UINT16
        /// conversions build a new array on every call.
        /// </summary>
        public float[] GetFloatValues()
        {
            switch (m_TrendDescriptor.TrendDataType)
            {
                case DataTypes.REAL32:
                    if (m_SingleValues == null)
                    {
                        if (m_UInt16Values == null)
                        {
                            return new float[0];
                        }
                        
                        // Scaling stored counts needs the float range; without it this throws
                        // instead of guessing.
                        if (m_TrendDescriptor.FloatBoundaries == null)
                        {
                            throw new Astd3DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
                        }
                        m_SingleValues = new float[m_TrendDescriptor.WriteValuesCount];
                        float scale = 0;
                        if (m_TrendDescriptor.IntBoundaries.MaxInt != m_TrendDescriptor.IntBoundaries.MinInt)
                        {
                            scale = (m_TrendDescriptor.FloatBoundaries.MaxFloat - m_TrendDescriptor.FloatBoundaries.MinFloat) / (m_TrendDescriptor.IntBoundaries.MaxInt - m_TrendDescriptor.IntBoundaries.MinInt);
                        }
                        
                        for (int i = 0; i < m_SingleValues.Length; i++)
                        {
                            // Inverts ConvertSingleToUInt16Values. With floats 0..100 over ints
                            // 0..1000 the scale is 0.1, so a count of 250 gives 25. A zero-width
                            // int range gives a scale of 0, so every value becomes MinFloat.
                            m_SingleValues[i] = m_TrendDescriptor.FloatBoundaries.MinFloat + (m_UInt16Values[i] - m_TrendDescriptor.IntBoundaries.MinInt) * scale;
                        }
                        return m_SingleValues;
                    }
                    
                    return m_SingleValues;
                case DataTypes.INT16:
                    if (m_Int16Values == null)
                    {
                        return new float[0];
                    }
                    // Scales the signed values with the descriptor's boundaries. Without float
                    // boundaries, the raw integers are returned as floats.
                    return ConvertInt16ToFloat(m_Int16Values, m_TrendDescriptor.IntBoundaries, m_TrendDescriptor.FloatBoundaries);
                case DataTypes.UINT16:
                    if (m_UInt16Values == null)
                    {
                        return new float[0];
                    }
                    return ConvertUInt16ToFloat(m_UInt16Values, m_TrendDescriptor.IntBoundaries, m_TrendDescriptor.FloatBoundaries);
                default:
                    throw new ArgumentException("Trend contain non-float values");
            }
        }


        /// <summary>
        /// These getters return the held arrays themselves, not copies, so changes a caller makes
        /// reach the next WriteToStream. They return null when the trend holds a different type or
        /// an insert has released the array.
        /// </summary>
        public byte[] GetByteValues()
        {
            return m_ByteValues;
        }


        public sbyte[] GetSByteValues()
        {
            return m_SByteValues;
        }


        public Int16[] GetInt16Values()
        {
            return m_Int16Values;
        }


        public Int32[] GetInt32Values()
        {
            return m_Int32Values;
        }


        public UInt16[] GetUInt16Values()
        {
            return m_UInt16Values;
        }


        public UInt32[] GetUInt32Values()
        {
            return m_UInt32Values;
        }


        public Int64[] GetDateTimeValues()
        {
            return m_DateTimeValues;
        }

        /// <summary>
        /// The array may be longer than WriteValuesCount (MaxValuesCount after construction or
        /// SetValidities) or exactly WriteValuesCount (after a read).
        /// </summary>
        public sbyte[] GetValidities()
        {
            return m_Validities;
        }

        public sbyte[] GetStates()
        {
            return m_States;
        }
        #endregion


        /// <summary>
        /// Maps each count to MinFloat + (count - MinInt) * scale. Without float boundaries, the
        /// counts are copied unscaled, read from m_UInt16Values, which is the array GetFloatValues
        /// passes in.
        /// </summary>
        private float[] ConvertUInt16ToFloat(System.Collections.Generic.IList<ushort> values, IIntBoundaries intBoundaries, IFloatBoundaries floatBoundaries)
        {
            if (values == null)
            {
                return new float[0];
            }

            float[] result = new float[values.Count];

            if (floatBoundaries == null)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = m_UInt16Values[i];
                }
            }
            else
            {
                // Scale stays 0 when MinInt equals MaxInt, which maps every count to MinFloat
                // rather than dividing by zero.
                float scale = 0;
                if (intBoundaries.MinInt != intBoundaries.MaxInt)
                {
                    scale = (floatBoundaries.MaxFloat - floatBoundaries.MinFloat) / (intBoundaries.MaxInt - intBoundaries.MinInt);
                }
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = floatBoundaries.MinFloat + (values[i] - intBoundaries.MinInt) * scale;
                }
            }
            return result;
        }

        /// <summary>
        /// Uses the same mapping as the UInt16 conversion, applied to signed values. For example,
        /// ints -100..100 over floats -1..1 give a scale of 0.01, so -50 becomes -0.5.
        /// </summary>
        private float[] ConvertInt16ToFloat(System.Collections.Generic.IList<Int16> values, IIntBoundaries intBoundaries, IFloatBoundaries floatBoundaries)
        {
            if (values == null)
            {
                return new float[0];
            }

            float[] result = new float[values.Count];

            if (floatBoundaries == null)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = values[i];
                }
            }
            else
            {
                float scale = 0;
                if (intBoundaries.MinInt != intBoundaries.MaxInt)
                {
                    scale = (floatBoundaries.MaxFloat - floatBoundaries.MinFloat) / (intBoundaries.MaxInt - intBoundaries.MinInt);
                }
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = floatBoundaries.MinFloat + (values[i] - intBoundaries.MinInt) * scale;
                }
            }
            return result;
        }


        /// <summary>
        /// Loads the stored record for this tag. It reads the 4-byte size at DataOffset, then
        /// exactly that many bytes, and parses them from memory with ReadFromStream.
        /// </summary>
        private void ReadValuesAtWriteMode()
        {
            m_File.CurrentDataPosition = (uint)(m_ParamTag.DataOffset);
            // tag total size
            byte[] propBuffer = null, dBuffer = null;
            // The size excludes itself, so the bytes read next start at the properties byte that
            // ReadFromStream reads first.
            m_File.ReadData(4, ref propBuffer);

            // tag data
            m_File.ReadData(BitConverter.ToUInt32(propBuffer, 0), ref dBuffer);

            // init tag
            var mStream = new Astd3MemoryStream(dBuffer, codePage: 1251);
            
            ReadFromStream(mStream);
        }        
    }
}
