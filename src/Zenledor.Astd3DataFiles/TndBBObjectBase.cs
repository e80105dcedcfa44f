/*
 * Provides TndBBObjectBase, the base for objects owned by a trend or black-box file, which holds
 * the file and a modify flag. TndValues builds on it and holds one trend's sample times,
 * validities and values. Values may be held as 16-bit words, floats or compressed words, and the
 * value getters build a missing form from whichever one is present. Words and floats are converted
 * linearly using the parameter's integer and float ranges. In read mode, a getter that finds no
 * times asks the owning Astd3TndFile to load the trend's section, and the file may later clear
 * them again. The whole-array setters clear every form before storing the new one, so no stale
 * converted copy remains.
 */
#region Using directives
using System;
using System.Text;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.Astd3DataFiles
{
    class TndBBObjectBase
    {
        #region Variables
        protected Astd3TndBBFilesBase m_File;
        /// <summary>
        /// Starts true and is cleared through SetModifyFags once the object is locked.
        /// </summary>
        protected bool m_fCanModify;
        #endregion

        internal TndBBObjectBase(Astd3TndBBFilesBase file)
        {
            m_File = file;
            m_fCanModify = true;
        }

        #region Internal methods

        internal virtual void SetModifyFags(bool fCanModify)
        {
            m_fCanModify = fCanModify;
        }

        /// <summary>
        /// Public members that change data call this first. It throws NotSupportedException when
        /// the object is locked.
        /// </summary>
        internal void CheckModify()
        {
            if (m_fCanModify == false)
                throw new NotSupportedException();
        }
        #endregion
    }

    class TndValues : TndBBObjectBase, ITndValuesEx, ITndValues
    {
        #region Variables
        /// <summary>
        /// The parameter whose ranges and trend type govern how these values are converted and
        /// stored.
        /// </summary>
        private ParamData m_paramData;

        /// <summary>
        /// Times and validities have one entry per sample; each non-null value form holds the same
        /// samples.
        /// </summary>
        private DateTime[] m_ValuesTime;
        private ValidityDataTypes[] m_ValuesValidity;

        private UInt16[] m_WordValues;
        private float[] m_FloatValues;
        /// <summary>
        /// Output of DVCompressor, stored as-is in continuous trend sections.
        /// </summary>
        private byte[] m_CompressedWordValues;
        #endregion

        #region Construction/Destruction
        internal TndValues(Astd3TndBBFilesBase file, ParamData paramData)
            : base(file)
        {
            m_paramData = paramData;
            ClearValues();
        }
        #endregion

        #region Internal methods
        internal ParamData ParamData
        {
            get
            {
                return m_paramData;
            }
        }

        internal void ClearValues()
        {
            // Clearing the times also makes the next getter reload from the file when the object
            // is locked.
            m_ValuesTime = null;
            m_ValuesValidity = null;
            m_WordValues = null;
            m_FloatValues = null;
            m_CompressedWordValues = null;
        }

        internal UInt16[] MakeWordValues()
        {
            if (m_WordValues != null)
                return m_WordValues;

            if (m_FloatValues != null)
            {
                // Converting floats to words requires the float range.
                if (m_paramData.FAges == null)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
                
                m_WordValues = new UInt16[m_FloatValues.Length];
                // Float units per integer step. Example: floats 0..100 over integers 0..1000 give
                // 0.1, so 25.0 becomes 0 + 25.0 / 0.1 = 250. When the integer range is empty, the
                // factor stays 0 and every value becomes MinInt.
                float multiplyFactor = 0;
                if (m_paramData.IAges.MaxInt != m_paramData.IAges.MinInt)
                {
                    multiplyFactor = (float)(m_paramData.FAges.MaxFloat - m_paramData.FAges.MinFloat) / (float)(m_paramData.IAges.MaxInt - m_paramData.IAges.MinInt);
                }
                for (int i = 0; i < m_FloatValues.Length; ++i)
                {
                    float value = m_paramData.IAges.MinInt + (multiplyFactor == 0 ? 0 : ((m_FloatValues[i] - m_paramData.FAges.MinFloat) / multiplyFactor));
                    m_WordValues[i] = (UInt16)Math.Round(value);
                }
            }
            else if (m_CompressedWordValues != null)
            {
                // DVCompressor expands the compressed bytes into m_WordValues.
                DVCompressor.Instance.Decompress(m_CompressedWordValues, ref m_WordValues, 0, (uint)m_CompressedWordValues.Length);
            }

            return m_WordValues;
        }

        internal byte[] MakeCompressedWordValues()
        {
            if (m_CompressedWordValues != null)
                return m_CompressedWordValues;

            // Floats are turned into words first, because only words are compressed.
            if (m_FloatValues != null && m_WordValues == null)
                MakeWordValues();

            if (m_WordValues != null)
                DVCompressor.Instance.Compress(m_WordValues, ref m_CompressedWordValues);

            return m_CompressedWordValues;
        }

        internal float[] MakeFloatValues()
        {
            if (m_FloatValues != null)
                return m_FloatValues;

            // Decompresses first when the compressed form is the only one present.
            if (m_CompressedWordValues != null && m_WordValues == null)
                DVCompressor.Instance.Decompress(m_CompressedWordValues, ref m_WordValues, 0, (uint)m_CompressedWordValues.Length);

            if (m_WordValues != null)
            {
                if (m_paramData.FAges == null)
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
                
                m_FloatValues = new float[m_WordValues.Length];
                // Inverse of the factor in MakeWordValues: with the same ranges, word 250 becomes
                // 0 + (250 - 0) * 0.1 = 25.0. An empty integer range gives MinFloat for every
                // value.
                float multiplyFactor = 0;
                if (m_paramData.IAges.MaxInt != m_paramData.IAges.MinInt)
                {
                    multiplyFactor = (float)(m_paramData.FAges.MaxFloat - m_paramData.FAges.MinFloat) / (float)(m_paramData.IAges.MaxInt - m_paramData.IAges.MinInt);
                }
                for (int i = 0; i < m_FloatValues.Length; ++i)
                {
                    m_FloatValues[i] = m_paramData.FAges.MinFloat + ((m_WordValues[i] - m_paramData.IAges.MinInt) * multiplyFactor);
                }
            }

            return m_FloatValues;
        }
        #endregion

        #region Internal ITndValuesEx methods
        /// <summary>
        /// Stores the given arrays themselves after dropping every cached form. Unlike
        /// SetWordValues it skips the modify check, so the file's readers can fill locked trends.
        /// </summary>
        public void _SetWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, UInt16[] wordValues)
        {
            ClearValues();
            m_ValuesTime = timeValues;
            m_ValuesValidity = validityValues;
            m_WordValues = wordValues;
        }

        public void _SetCompressedWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, byte[] compressedWordValues)
        {
            ClearValues();
            m_ValuesTime = timeValues;
            m_ValuesValidity = validityValues;
            m_CompressedWordValues = compressedWordValues;
        }

        public void _SetFloatValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, float[] floatValues)
        {
            ClearValues();
            m_ValuesTime = timeValues;
            m_ValuesValidity = validityValues;
            m_FloatValues = floatValues;
        }
        #endregion

        #region Private Methods
        private void ReadValuesFromFile()
        {
            // Only locked objects read from the file; in write mode, missing arrays stay null. The
            // cast requires the owner to be an Astd3TndFile.
            if(m_ValuesTime == null && m_fCanModify == false)
            {
                Astd3TndFile file = (Astd3TndFile)m_File;
                file.ReadTrendData(this, false);
            }
        }
        #endregion

        #region ITndValues methods

        public UInt32 TrendType
        {
            get
            {
                return (UInt32)m_paramData.TrendType;
            }
        }

        public DateTime[] TimeValues
        {
            get
            {
                if (m_ValuesTime == null)
                    ReadValuesFromFile();
                
                return m_ValuesTime;
            }
        }

        public ValidityDataTypes[] ValidityValues
        {
            get
            {
                if(m_ValuesValidity == null)
                    ReadValuesFromFile();

                return m_ValuesValidity;
            }
        }

        public UInt16[] WordValues
        {
            get
            {
                if(m_WordValues == null)
                {
                    // Loads the section if needed, then derives words from the form it produced:
                    // words for discrete trends, compressed bytes for continuous ones.
                    ReadValuesFromFile();
                    MakeWordValues();
                }

                return m_WordValues;
            }
        }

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
                if (m_FloatValues == null)
                {
                    ReadValuesFromFile();
                    MakeFloatValues();
                }

                return m_FloatValues;
            }
        }

        public void SetWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, UInt16[] wordValues)
        {
            CheckModify();
            _SetWordValues(timeValues, validityValues, wordValues);
        }

        public void SetCompressedWordValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, byte[] compressedWordValues)
        {
            CheckModify();
            _SetCompressedWordValues(timeValues, validityValues, compressedWordValues);
        }

        public void SetFloatValues(DateTime[] timeValues, ValidityDataTypes[] validityValues, float[] floatValues)
        {
            CheckModify();
            _SetFloatValues(timeValues, validityValues, floatValues);
        }
        #endregion

        #region ITndValues2 methods

        public void CreateWordValues(UInt32 size)
        {
            CheckModify();
            // If an allocation fails, every form is cleared before rethrowing, so no partial set
            // of arrays remains.
            try
            {
                ClearValues();
                m_ValuesTime = new DateTime[size];
                m_ValuesValidity = new ValidityDataTypes[size];
                m_WordValues = new UInt16[size];
            }
            catch (Exception)
            {
                ClearValues();
                throw;
            }
        }

        public void CreateFloatValues(UInt32 size)
        {
            CheckModify();
            // Float values need the float range, because they are converted to words when the
            // trend is written.
            if (m_paramData.FAges == null)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));

            try
            {
                ClearValues();
                m_ValuesTime = new DateTime[size];
                m_ValuesValidity = new ValidityDataTypes[size];
                m_FloatValues = new float[size];
            }
            catch (Exception)
            {
                ClearValues();
                throw;
            }
        }
        #endregion

        #region ITndValues3 methods
        public UInt32 ValuesCount
        {
            get
            {
                if (m_ValuesTime == null)
                    ReadValuesFromFile();

                // The sample count is the length of the times array.
                return (UInt32)m_ValuesTime.Length;
            }
        }

        public DateTime GetValueTime(UInt32 index)
        {
            if (m_ValuesTime == null)
                ReadValuesFromFile();

            return m_ValuesTime[index];
        }

        public void SetValueTime(UInt32 index, DateTime time)
        {
            CheckModify();
            // The index setters write into arrays that already exist, so CreateWordValues,
            // CreateFloatValues or a Set…Values call must come first. They change only the array
            // of their own form.
            m_ValuesTime[index] = time;
        }

        public ValidityDataTypes GetValueValidity(UInt32 index)
        {
            if (m_ValuesValidity == null)
                ReadValuesFromFile();

            return m_ValuesValidity[index];
        }

        public void SetValueValidity(UInt32 index, ValidityDataTypes validity)
        {
            CheckModify();
            m_ValuesValidity[index] = validity;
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
            CheckModify();
            m_WordValues[index] = value;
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
            CheckModify();
            m_FloatValues[index] = value;
        }
        #endregion
    }
}
