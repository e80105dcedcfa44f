/*
 * Reads and writes one bump measurement file through the m_File object inherited from
 * Astd3DataFilesBase. The file holds a metadata block of machine, point, frequency, trigger,
 * sensitivity and averaging settings, followed by float blocks for the response wave, spectrum
 * amplitude, spectrum phase and an optional hammer wave. Opening for read or read-write checks the
 * header type, parses the metadata and then reads blocks sized by the stored wave-sample count.
 * Closing in any mode but read rebuilds and rewrites everything. All arrays share m_ValuesCount,
 * with spectra holding half of it, and SetModify(false) after reading locks most setters.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using Astd3DataFileLib;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Объект для работы с файлами астд.
    /// </summary>
    [ComVisible(true)]
    [Guid("24A2E771-6615-4eef-A862-8E55AEEE2D68")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Astd3BumpDeviceDataFile : Astd3DataFilesBase, IAstd3BumpDeviceDataFile
    {
        /// <summary>
        /// Version number handed to the base constructor together with the file type.
        /// </summary>
        private const int CURRENT_VERSION = 1;

        private readonly byte[] m_DataType;        
        /// <summary>
        /// Length of each wave array, while spectrum arrays hold m_ValuesCount/2. Zero means the
        /// length is not yet fixed: OnAfterOpen copies it from m_WaveSamples, and for a new file
        /// CheckSize takes it from the first array assigned.
        /// </summary>
        private int m_ValuesCount;

        private string m_MachineName;
        private uint m_MachineID;
        private string m_PointName;        
        private Guid m_PointID;

        private DateTime m_FirstTime;
        private float m_HighFreq;
        private float m_LowFreq;
        private Int32 m_Lines;
        private Int32 m_WaveSamples;
        
        private bool m_HasHummerData;

        private float m_ResponseThreashold;
        private float m_HummerThreashold;


        private float m_ResponseTrsSensitivity;
        private float m_HummerTrsSensitivity;

        private UnitTypes        m_UnitType;

        private AverageTypes m_AverageType;
        private Int16 m_Averaging;

        private float[] m_ResponseWave;
        private float[] m_HummerWaveData;
        private float[] m_SpectrumAmplData;
        private float[] m_SpectrumPhaseData;

        /// <summary>
        /// Gate tested by CheckModify. It is true for a new object and set to false after an
        /// existing file has been read.
        /// </summary>
        private bool m_CanModify = true;


        /// <summary>
        /// Конструктор
        /// </summary>
        public Astd3BumpDeviceDataFile()
            : base(CURRENT_VERSION, Astd3DataFileTypes.BumpData)
        {
            m_DataType = CheckFileTypeBase.BumpData;
        }

        #region IAstd3DataFile Members 

        /// <summary>
        /// Обработчик открытия файла.
        /// </summary>
        /// <param name="mode">Режим открытия файла.</param>
        /// <remarks>
        /// Здесь происходит считывание заголовка и данных.
        /// </remarks>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
        {
            try
            {
                // Only the modes that read an existing file check its header type.
                if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE || 
                    mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
                {
                    CheckFileFormat();  
                }

                if (mode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
                {
                    // A new file starts out editable, with the measurement time taken from the
                    // local clock, and nothing is read.
                    SetModify(true);
                    m_FirstTime = DateTime.Now;
                    return;
                }
                else
                {
                    // Metadata must be parsed first, because m_WaveSamples and m_HasHummerData
                    // from it decide how many bytes ReadData reads and whether a hammer block
                    // follows.
                    Astd3MemoryStream memoryStream = new Astd3MemoryStream(m_File.MetaData, CodePage);
                    ReadMetaData(memoryStream);

                    m_ValuesCount = m_WaveSamples;
                    ReadData();

                    // Locks every setter guarded by CheckModify, even in read-write mode, until
                    // SetModify(true) is called.
                    SetModify(false);
                }
            }
            catch (Exception)
            {
                // Closes the underlying file before rethrowing, so a failed type check or a short
                // read does not leave it open.
                m_File.Close();
                throw;
            }

            base.OnAfterOpen(mode);
        }
        /// <summary>
        /// Обработчик события закрытия файла.
        /// </summary>
        /// <remarks>
        /// Здесь нужно записать заголовок и если нужно и данные. 
        /// </remarks>
        protected override void OnBeforeClose()
        {
            // Files opened read-only are left untouched. Every other mode rewrites the metadata
            // and the data in full.
            if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
            {
                return;
            }
            
            Astd3MemoryStream memoryStream = new Astd3MemoryStream(CodePage);

            WriteMetaData(memoryStream);		            

            
            // The metadata bytes are taken from the stream before the data blocks are appended to
            // that same stream. The buffer written at the end therefore holds the metadata
            // followed by the samples, starting at position 0, and ReadData matches this by
            // starting at MetaDataSize.
            m_File.CurrentDataPosition = 0;
            m_File.MetaData = memoryStream.ToArray();
            
            ASTD3_FILE_HEADER header ;
            header.CodePage = 1251;
            header.DataType = CheckFileTypeBase.BumpData; 
      
            m_File.Header = header;


            // For a new file only CheckSize sets m_ValuesCount, so this fires when no array was
            // ever assigned. By this point the metadata and the header have already been set on
            // m_File.
            if (m_ValuesCount == 0)
                throw new Exception("Error data size 0");

            WriteData(memoryStream);

        	m_File.WriteData(memoryStream.ToArray());
        }
        #endregion    
        /// <summary>
        /// Field order and widths must mirror ReadMetaData exactly, because the stream carries no
        /// field tags. The hammer flag is written as an Int32 and both enums as UInt16.
        /// </summary>
        internal void WriteMetaData(Astd3Stream stream)
        {
            stream.WriteStr(m_MachineName);
            stream.Write(m_MachineID);
            stream.WriteStr(m_PointName);
            stream.Write(m_PointID);
            // SpecifyKind relabels the value as UTC without shifting it. ToFileTime therefore
            // writes the clock value unchanged, and FromFileTimeUtc in ReadMetaData returns the
            // same clock value with UTC kind.
            m_FirstTime = DateTime.SpecifyKind(m_FirstTime, DateTimeKind.Utc);
            stream.Write(m_FirstTime.ToFileTime());
            stream.Write(m_LowFreq);
            stream.Write(m_HighFreq);
            stream.Write(m_Lines);
            stream.Write(m_WaveSamples);
            stream.Write(Convert.ToInt32(m_HasHummerData));
            stream.Write(m_ResponseThreashold);
            stream.Write(m_HummerThreashold);
            stream.Write(m_ResponseTrsSensitivity);
            stream.Write(m_HummerTrsSensitivity );
            stream.Write((UInt16)m_UnitType);
            stream.Write((UInt16)m_AverageType);
            stream.Write(m_Averaging);
        }

        /// <summary>
        /// Writes the blocks in the order ReadData expects: response wave, amplitude, phase, then
        /// the hammer wave only when the flag is set. Every array written must be assigned and long
        /// enough. For 1024 values the blocks are 4096, 2048, 2048 and 4096 bytes.
        /// </summary>
        internal void WriteData(Astd3Stream stream)
        {
            byte[] temp = new byte[4*m_ValuesCount];
            // One half-size buffer is reused for amplitude and phase, since both have the same
            // byte count.
            byte[] temp2 = new byte[4 * m_ValuesCount / 2];
            Buffer.BlockCopy(m_ResponseWave, 0, temp, 0, temp.Length);
            stream.Write(temp);
          
            Buffer.BlockCopy(m_SpectrumAmplData, 0, temp2, 0, temp2.Length);
            stream.Write(temp2);
            
            Buffer.BlockCopy(m_SpectrumPhaseData, 0, temp2, 0, temp2.Length);
            stream.Write(temp2);

            if (m_HasHummerData)
            {
                Buffer.BlockCopy(m_HummerWaveData, 0, temp, 0, temp.Length);
                stream.Write(temp);
            }
        }

        internal void ReadMetaData(Astd3Stream stream)
        {
            m_MachineName = stream.ReadStr();
            m_MachineID = stream.ReadUInt32();
            m_PointName = stream.ReadStr();
            m_PointID = stream.ReadGuid();
            m_FirstTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
            m_LowFreq = stream.ReadFloat();
            m_HighFreq = stream.ReadFloat();
            m_Lines = stream.ReadInt32();
            m_WaveSamples = stream.ReadInt32();
            m_HasHummerData = Convert.ToBoolean(stream.ReadInt32());
            m_ResponseThreashold = stream.ReadFloat();
            m_HummerThreashold = stream.ReadFloat();
            m_ResponseTrsSensitivity = stream.ReadFloat();
            m_HummerTrsSensitivity = stream.ReadFloat();
            m_UnitType =(UnitTypes) stream.ReadUInt16();
            m_AverageType = (AverageTypes)stream.ReadUInt16();
            m_Averaging = stream.ReadInt16();
        }

        /// <summary>
        /// Requires ReadMetaData to have run and OnAfterOpen to have set m_ValuesCount.
        /// </summary>
        internal void ReadData()
        {
            // The upper bound keeps 4 * m_ValuesCount inside int range for the byte counts and the
            // (int) casts below.
            if (m_ValuesCount <= 0 || m_ValuesCount > int.MaxValue / 4)
                throw new Astd3DataFileException("InvalidFormat " + m_FileType);

            byte[] temp=new byte[] {};
            uint tempUint  = (uint) (4 * m_ValuesCount);
            // Skips the copy of the metadata at the start of the data area.
            m_File.CurrentDataPosition = m_File.MetaDataSize;
            m_File.ReadData(tempUint, ref temp);
            // A short read means the file holds fewer bytes than its declared sample count, and it
            // is reported as a format error.
            CheckReadSize(temp, tempUint);
            m_ResponseWave = new float[m_ValuesCount];
            Buffer.BlockCopy(temp, 0, m_ResponseWave, 0, (int)tempUint);

            m_File.ReadData(tempUint / 2, ref temp);
            CheckReadSize(temp, tempUint / 2);
            m_SpectrumAmplData = new float[m_ValuesCount/2];
            Buffer.BlockCopy(temp, 0, m_SpectrumAmplData, 0, (int)tempUint / 2);
           
            m_File.ReadData(tempUint / 2, ref temp);
            CheckReadSize(temp, tempUint / 2);
            m_SpectrumPhaseData = new float[m_ValuesCount/2];
            Buffer.BlockCopy(temp, 0, m_SpectrumPhaseData, 0, (int)tempUint / 2);

            // Allocated even without hammer data, so after a read this field is a zero-filled
            // array rather than null.
            m_HummerWaveData = new float[m_ValuesCount];
            if (m_HasHummerData)
            {
                m_File.ReadData(tempUint, ref temp);
                CheckReadSize(temp, tempUint);
                Buffer.BlockCopy(temp, 0, m_HummerWaveData, 0, (int)tempUint);
            }
        }

        /// <summary>
        /// A null buffer and one with fewer bytes than requested both count as a format error.
        /// </summary>
        private void CheckReadSize(byte[] data, uint size)
        {
            if (data == null || data.Length < size)
                throw new Astd3DataFileException("InvalidFormat " + m_FileType);
        }

        private void CheckFileFormat()
        {
           // Compares the type derived from the header's DataType with the type given to the base
           // constructor, which is BumpData here.
           if (CheckFileTypeBase.GetFileType(m_File.Header.DataType) != m_FileType)
                throw new Astd3DataFileException("InvalidFormat " + m_FileType);
        }

        private void CheckModify()
        {
            if (!m_CanModify)
                throw new NotSupportedException("File description not allowed for modification");
        }

        /// <summary>
        /// The first nonzero count fixes the length for this object, and later arrays must match
        /// it. Example: a 1024-sample ResponseWave fixes 1024; a 512-element SpectrumAmpl then
        /// passes as 512*2 = 1024, while a 500-element one fails at 1000. Zero is always rejected,
        /// and after opening a file the count is already fixed to its length.
        /// </summary>
        private void CheckSize(Int32 valuesCount)
        {
            if (valuesCount == 0)
                throw new ArgumentException("Setted values count == 0");

            if (m_ValuesCount == 0)
            {
                m_ValuesCount = valuesCount;
            }

            if (valuesCount != m_ValuesCount)
                throw new ArgumentException("Setted values count != Initial values count");
        }

        #region IAstd3ChannelDataFile Members     
        public void SetModify(bool value)
        {
            m_CanModify = value;
        }
        /// <summary>
        /// The setter requires modification to be allowed and a length equal to the fixed count. It
        /// stores the caller's array reference itself.
        /// </summary>
        public Single[] ResponseWave
        {
            get
            {
                return m_ResponseWave;
            }
            set
            {
                CheckModify();
                CheckSize(value.Length);
                m_ResponseWave = value;

            }
        }

        /// <summary>
        /// Both accessors throw unless HasHummerData is true, so the flag must be set before a
        /// hammer wave is assigned.
        /// </summary>
        public Single[] HummerWave
        {
            get
            {
                if (!m_HasHummerData)
                    throw new Exception("Invalid Arg  get of 2 channel in 1 channel mode ");

                return m_HummerWaveData;
            }
            set
            {
                if (!m_HasHummerData)
                    throw new Exception("Invalid Arg  set of 2 channel in 1 channel mode ");

                CheckModify();
                CheckSize(value.Length);                
                m_HummerWaveData = value;
            }
        }
        public Single[] SpectrumAmpl
        {
            get
            {
                return m_SpectrumAmplData;
            }
            set
            {
                CheckModify();
                // Spectrum arrays are half the wave length, so the length is doubled before it is
                // compared with the fixed count.
                CheckSize(value.Length*2);                
                m_SpectrumAmplData = value;
            }
        }

        public Single[] SpectrumPhase
        {
            get
            {
                return m_SpectrumPhaseData;
            }
            set
            {
                CheckModify();
                CheckSize(value.Length*2);
                m_SpectrumPhaseData = value;
            }
        }

        /// <summary>
        /// This setter, and those for the machine ID, point name, point ID and both frequencies,
        /// skip CheckModify. They therefore stay writable after a file has been read.
        /// </summary>
        public String MachineName
        {
            get
            {
                return m_MachineName;
            }
            set
            {
                m_MachineName = value;
            }
        }
        public uint MachineID
        {
            get
            {
                return m_MachineID;
            }
            set
            {
                m_MachineID = value;
            }
        }

        public String PointName
        {
            get
            {
                return m_PointName;
            }
            set
            {
                m_PointName = value;
            }
        }
        public Guid PointID
        {
            get
            {
                return m_PointID;
            }
            set
            {
                m_PointID = value;
            }
        }

        public DateTime MeashurmentTime
        {
            get
            {
                return m_FirstTime;
            }
            set
            {
                CheckModify();
                m_FirstTime = value;
            }
        }

        /// <summary>
        /// The dumper divides this by SpectrumLinesToHighFreq to get the frequency step between
        /// spectrum lines.
        /// </summary>
        public float HighFreq
        {
            get
            {
                return m_HighFreq;
            }
            set
            {
                m_HighFreq = value;
            }
        }

        public float LowFreq
        {
            get
            {
                return m_LowFreq;
            }
            set
            {
                m_LowFreq = value;
            }
        }

        public Int32 SpectrumLinesToHighFreq
        {
            get
            {
                return m_Lines;
            }
            set
            {
                CheckModify();
                m_Lines = value;
            }
        }

        public bool HasHummerData
        {
            get
            {
                return m_HasHummerData;
            }
            set
            {
                CheckModify();
                m_HasHummerData = value;
            }
        }

        public float ResponseThreashold
        {
            get
            {
                return m_ResponseThreashold;
            }
            set
            {
                CheckModify();
                m_ResponseThreashold = value;
            }
        }

        public float HummerThreashold
        {
            get
            {
                return m_HummerThreashold;
            }
            set
            {
                CheckModify();
                m_HummerThreashold = value;
            }
        }

        public float ResponseTrsSensitivity
        {
            get
            {
                return m_ResponseTrsSensitivity;
            }
            set
            {
                CheckModify();
                m_ResponseTrsSensitivity = value;
            }
        }

        public float HummerTrsSensitivity
        {
            get
            {
                return m_HummerTrsSensitivity;
            }
            set
            {
                CheckModify();
                m_HummerTrsSensitivity = value;
            }
        }

        public UnitTypes UnitType
        {
            get
            {
                return m_UnitType;
            }
            set
            {
                CheckModify();
                m_UnitType = value;
            }
        }

        public AverageTypes AverageType
        {
            get
            {
                return m_AverageType;
            }
            set
            {
                CheckModify();
                m_AverageType = value;
            }
        }

        public Int16 AverageCount
        {
            get
            {
                return m_Averaging;
            }
            set
            {
                CheckModify();
                m_Averaging = value;
            }
        }

        /// <summary>
        /// Setting this does not change m_ValuesCount. The value only goes into the metadata, and
        /// the next open uses it as the array length.
        /// </summary>
        public Int32 WaveSamples
        {
            get
            {
                return m_WaveSamples;
            }
            set
            {
                CheckModify();
                m_WaveSamples = value;
            }
        }

        #endregion
    }
}
