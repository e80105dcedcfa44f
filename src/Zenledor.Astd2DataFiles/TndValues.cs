/*
 * Holds one parameter's samples and loads them lazily. The first access to times, validity or
 * values asks the owning Astd2TndFile to read the parameter's block, and the file fills this
 * object through SetWordValues or SetCompressedWordValues. Raw words, compressed bytes and scaled
 * floats are derived from each other on demand and cached. ClearValues drops everything, and the
 * next access then reads the block again. Methods that would change values in place throw
 * NotSupportedException.
 */
using System;
using System.Text;
using Astd3DataFileLib;
using Astd3DVLib;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
    internal class TndValues : TndBBObjectBase, ITndValuesEx
    {
        /// <summary>
        /// Starts empty, so nothing is read until a value is first asked for.
        /// </summary>
        internal TndValues(Astd2TndBBFilesBase file, ParamData paramData)
            : base(file)
        {
            m_paramData = paramData;
            ClearValues();
        }

        internal ParamData ParamData
        {
            get { return m_paramData; }
        }

        /// <summary>
        /// Also called by the file when this trend is evicted from memory.
        /// </summary>
        internal void ClearValues()
        {
            m_ValuesTime = null;
            m_ValuesValidity = null;
            m_WordValues = null;
            m_FloatValues = null;
            m_CompressedWordValues = null;
        }

        /// <summary>
        /// Compresses the word values once; does nothing when compressed bytes already exist or no
        /// words are loaded.
        /// </summary>
        internal void MakeCompressedWordValues()
        {
            if (m_CompressedWordValues != null)
            {
                return;
            }
            if (m_WordValues != null)
            {
                DVCompressor.Instance.Compress(m_WordValues, ref m_CompressedWordValues);
            }
        }

        /// <summary>
        /// Decompresses the whole compressed buffer into words, only when words are not already
        /// present.
        /// </summary>
        internal void MakeWordValues()
        {
            if (m_WordValues != null)
            {
                return;
            }
            if (m_CompressedWordValues != null)
            {
                DVCompressor.Instance.Decompress(m_CompressedWordValues, ref m_WordValues, 0, (uint)m_CompressedWordValues.Length);
            }
        }

        /// <summary>
        /// Scales each word with the same linear mapping as ConvertWordToFloat: MinFloat + (word -
        /// MinInt) * (MaxFloat - MinFloat) / (MaxInt - MinInt). For example, ranges 0..1000 and
        /// 0..10 turn word 250 into 2.5, and an integer range of a single value maps every word to
        /// MinFloat. The result stays null when no words can be produced.
        /// </summary>
        internal void MakeFloatValues()
        {
            if (m_FloatValues == null)
            {
                MakeWordValues();
                if (m_WordValues == null)
                {
                    return;
                }
                if (m_paramData.FAges == null)
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
                }

                m_FloatValues = new float[m_WordValues.Length];
                float factor = 0;
                if (m_paramData.IAges.MaxInt != m_paramData.IAges.MinInt)
                {
                    factor = (float)(m_paramData.FAges.MaxFloat - m_paramData.FAges.MinFloat) / (m_paramData.IAges.MaxInt - m_paramData.IAges.MinInt);
                }

                for (int i = 0; i < m_FloatValues.Length; i++)
                {
                    m_FloatValues[i] = m_paramData.FAges.MinFloat + (m_WordValues[i] - m_paramData.IAges.MinInt) * factor;
                }
            }
        }

        /// <summary>
        /// The time array serves as the loaded marker, since both block readers supply times on
        /// every load; null means the block was never read or has been evicted.
        /// </summary>
        private void ReadValuesFromFile()
        {
            if (m_ValuesTime == null)
            {
                Astd2TndFile file = (Astd2TndFile)m_File;
                file.ReadTrendData( this );
            }
        }

#region ITndValues Members

        public UInt32 TrendType
        {
            get { return (UInt32)m_paramData.TrendType; }
        }

        public DateTime[] TimeValues
        {
            get
            {
                if (m_ValuesTime == null)
                {
                    ReadValuesFromFile();
                }
                return m_ValuesTime;
            }
        }

        public ValidityDataTypes[] ValidityValues
        {
            get
            {
                if (m_ValuesValidity == null)
                {
                    ReadValuesFromFile();
                }
                return m_ValuesValidity;
            }
        }

        /// <summary>
        /// Reads the block if needed, then decompresses it when it was stored in compressed form.
        /// </summary>
        public ushort[] WordValues
        {
            get
            {
                if (m_WordValues == null)
                {
                    ReadValuesFromFile();
                    MakeWordValues();
                }
                return m_WordValues;
            }
        }

        /// <summary>
        /// For discrete blocks, which are loaded as words, this compresses them on the first
        /// request.
        /// </summary>
        public byte[] CompressedWordValues
        {
            get
            {
                if (m_CompressedWordValues == null)
                {
                    ReadValuesFromFile();
                    MakeCompressedWordValues();
                }
                return m_CompressedWordValues;
            }
        }

        public float[] FloatValues
        {
            get
            {
                if ( m_FloatValues == null ) 
                {
                    ReadValuesFromFile();
                    MakeFloatValues();
                }
                return m_FloatValues;
            }
        }

        /// <summary>
        /// ClearValues runs first so the cached floats and the other word form are dropped and
        /// cannot disagree with the new data.
        /// </summary>
        public void SetWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, ushort[] wordValues)
        {
            ClearValues();
            m_ValuesTime = timeValues;
            m_ValuesValidity = validityValues;
            m_WordValues = wordValues;
        }

        public void SetCompressedWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, byte[] compressedWordValues)
        {
            ClearValues();
            m_ValuesTime = timeValues;
            m_ValuesValidity = validityValues;
            m_CompressedWordValues = compressedWordValues;
        }

        /// <summary>
        /// Only word-based loading is supported; setting floats and creating value arrays are
        /// refused.
        /// </summary>
        public void SetFloatValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, float[] floatValues)
        {
            throw new NotSupportedException();
        }

        public void CreateWordValues(uint size)
        {
            throw new NotSupportedException();
        }

        public void CreateFloatValues(uint size)
        {
            throw new NotSupportedException();
        }

#endregion

#region ITndValuesEx Members

        /// <summary>
        /// Reading the count forces the block to load.
        /// </summary>
        public UInt32 ValuesCount
        {
            get
            {
                if (m_ValuesTime == null)
                {
                    ReadValuesFromFile();
                }
                return (UInt32)m_ValuesTime.Length;
            }
        }

        /// <summary>
        /// The index is not checked here; an out-of-range value makes the array access throw.
        /// </summary>
        public DateTime GetValueTime(UInt32 index)
        {
            if (m_ValuesTime == null)
            {
                ReadValuesFromFile();
            }
            return m_ValuesTime[index];
        }

        public void SetValueTime(UInt32 index, DateTime time)
        {
            throw new NotSupportedException();
        }

        public ValidityDataTypes GetValueValidity(UInt32 index)
        {
            if (m_ValuesValidity == null)
            {
                ReadValuesFromFile();
            }
            return m_ValuesValidity[index];
        }

        public void SetValueValidity(UInt32 index, ValidityDataTypes validity)
        {
            throw new NotSupportedException();
        }

        public UInt16 GetWordValue(UInt32 index)
        {
            if (m_WordValues == null)
            {
                ReadValuesFromFile();
                MakeWordValues();
            }
            return m_WordValues[index];
        }

        public void SetWordValue(UInt32 index, UInt16 value)
        {
            throw new NotSupportedException();
        }

        public float GetFloatValue(UInt32 index)
        {
            if (m_FloatValues == null)
            {
                ReadValuesFromFile();
                MakeFloatValues();
            }
            return m_FloatValues[index];
        }

        public void SetFloatValue(UInt32 index, float value)
        {
            throw new NotSupportedException();
        }

#endregion

        /// <summary>
        /// Metadata that holds the block's position, trend type and scaling ranges.
        /// </summary>
        private ParamData m_paramData;
        
        /// <summary>
        /// Null until loaded; also serves as the loaded marker.
        /// </summary>
        private DateTime[] m_ValuesTime;
        private ValidityDataTypes[] m_ValuesValidity;
        private ushort[] m_WordValues;
        private float[] m_FloatValues;
        private byte[] m_CompressedWordValues;
    }
}
