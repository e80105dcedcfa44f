/*
 * Stores amplitude, phase, frequency and averaging series keyed first by rotation index and then
 * by channel index, with each pair held in one nested DataSectionDO record. The setters create
 * missing records on demand through GetDataSructure, while the getters go through
 * CheckDataSructure and throw for a pair that was never created. A second constructor converts the
 * per-channel layout of Astd3APFDeviceData into rotation 0, with one record per channel.
 * Serialization writes each record prefixed by its two indices, and reading builds
 * DataSectionCount records and files each one under the indices read from the stream. A reference
 * to one record with frequency data is kept for GetAnyFrequency.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    [GuidAttribute("7D88D76D-1CC8-4c34-85B5-4930590D525D")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Astd3APFDeviceData2 : IAstd3APFDeviceData2
    {
        /// <summary>
        /// Fixed at construction; every series of every record must have this length.
        /// </summary>
        private int m_ValuesCount;
        /// <summary>
        /// Number of records ReadFromStream consumes. Setters that add records do not change it.
        /// </summary>
        private UInt16 m_DataSectionCount;
        private Dictionary<UInt16, Dictionary<UInt16, DataSectionDO>> m_Data; //key–rotationIdx, value–(key–channelIdx, value–data)
        /// <summary>
        /// Set by the first SetFrequency call, or during reading to each newly added record, so
        /// after a read it points at the last new one.
        /// </summary>
        private DataSectionDO m_AnyDataElementWithFrequency;
        /// <summary>
        /// Starts true; the conversion constructor depends on this, because it goes through the
        /// public setters.
        /// </summary>
        private bool m_canModify = true;

        /// <summary>
        /// Takes counts from the file and starts with no records; they appear through the setters
        /// or ReadFromStream.
        /// </summary>
        internal Astd3APFDeviceData2(Astd3APFDeviceDataFile2 file)
        {
            m_DataSectionCount = file.DataSectionCount;
            m_ValuesCount = file.ValuesCount;
            m_Data = new Dictionary<UInt16, Dictionary<UInt16, DataSectionDO>>();
        }

        /// <summary>
        /// Maps each channel i to rotation 0, channel i. For example, a source with 3 channels
        /// gives m_Data[0] with keys 0, 1 and 2. Every record gets the same frequency and averaging
        /// array references from dataV1. Each source array must be non-null and values-count long,
        /// because every setter reads values.Length and checks it.
        /// </summary>
        internal Astd3APFDeviceData2(Astd3APFDeviceDataFile fileV1, Astd3APFDeviceData dataV1)
        {
            // One section per channel, since each source channel becomes one record.
            m_DataSectionCount = (UInt16)fileV1.ChannelsCount;
            m_ValuesCount = fileV1.ValuesCount;
            m_Data = new Dictionary<UInt16, Dictionary<UInt16, DataSectionDO>>();

            for (int i = 0; i < fileV1.ChannelsCount; i++)
            {
                SetAmpl(dataV1.GetAmpl(APFValueType.APFValueTypeMax, i), APFValueType.APFValueTypeMax, 0, (UInt16)i);
                SetAmpl(dataV1.GetAmpl(APFValueType.APFValueTypeAvg, i), APFValueType.APFValueTypeAvg, 0, (UInt16)i);
                SetAmpl(dataV1.GetAmpl(APFValueType.APFValueTypeMin, i), APFValueType.APFValueTypeMin, 0, (UInt16)i);

                SetPhase(dataV1.GetPhase(APFValueType.APFValueTypeMax, i), APFValueType.APFValueTypeMax, 0, (UInt16)i);
                SetPhase(dataV1.GetPhase(APFValueType.APFValueTypeAvg, i), APFValueType.APFValueTypeAvg, 0, (UInt16)i);
                SetPhase(dataV1.GetPhase(APFValueType.APFValueTypeMin, i), APFValueType.APFValueTypeMin, 0, (UInt16)i);

                SetFrequency(dataV1.GetFrequency(), 0, (UInt16)i);
                SetAveraging(dataV1.GetAveraging(), 0, (UInt16)i);
            }
        }

        /// <summary>
        /// The modify and size checks run before GetDataSructure, so a rejected call does not leave
        /// an empty record behind.
        /// </summary>
        public void SetAmpl(float[] values, APFValueType type, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckModify();
            CheckSize(values.Length);
            // Creates the record if it is missing, so a rotation and channel pair can be filled in
            // any order and by any setter.
            DataSectionDO dataSructure = GetDataSructure(rotationIdx, channelIdx);

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    dataSructure.MaxAmpl = values;
                    break;
                case APFValueType.APFValueTypeAvg:
                    dataSructure.AverAmpl = values;
                    break;
                case APFValueType.APFValueTypeMin:
                    dataSructure.MinAmpl = values;
                    break;
                default:
                    throw new ArgumentException("Astd3APFDeviceData2.SetAmpl(): Unknown APFValueType!");
            }
        }

        public void SetPhase(float[] values, APFValueType type, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckModify();
            CheckSize(values.Length);
            DataSectionDO dataSructure = GetDataSructure(rotationIdx, channelIdx);

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    dataSructure.MaxPhase = values;
                    break;
                case APFValueType.APFValueTypeAvg:
                    dataSructure.AverPhase = values;
                    break;
                case APFValueType.APFValueTypeMin:
                    dataSructure.MinPhase = values;
                    break;
                default:
                    throw new ArgumentException("Astd3APFDeviceData2.SetPhase(): Unknown APFValueType!");
            }
        }

        /// <summary>
        /// Unlike the per-channel class, averaging is stored per rotation and channel record.
        /// </summary>
        public void SetAveraging(UInt16[] values, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckModify();
            CheckSize(values.Length);
            DataSectionDO dataSructure = GetDataSructure(rotationIdx, channelIdx);

            dataSructure.Average = values;
        }

        /// <summary>
        /// Besides storing the array, the first call on this object also remembers its record for
        /// GetAnyFrequency. Later calls leave that choice unchanged.
        /// </summary>
        public void SetFrequency(UInt16[] values, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckModify();
            CheckSize(values.Length);
            DataSectionDO dataSructure = GetDataSructure(rotationIdx, channelIdx);

            dataSructure.Frequency = values;
            if (m_AnyDataElementWithFrequency == null)
            {
                // This is the same object as dataSructure, which GetDataSructure just stored.
                m_AnyDataElementWithFrequency = m_Data[rotationIdx][channelIdx];
            }
        }

        /// <summary>
        /// Throws ArgumentException for a pair that does not exist. It can still return null for an
        /// existing record whose series was never set, for example one created only by
        /// SetFrequency.
        /// </summary>
        public float[] GetAmpl(APFValueType type, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckDataSructure(rotationIdx, channelIdx, "Astd3APFDeviceData2.GetAmpl():");

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    return m_Data[rotationIdx][channelIdx].MaxAmpl;
                case APFValueType.APFValueTypeAvg:
                    return m_Data[rotationIdx][channelIdx].AverAmpl;
                case APFValueType.APFValueTypeMin:
                    return m_Data[rotationIdx][channelIdx].MinAmpl;
                default:
                    throw new ArgumentException("Astd3APFDeviceData2.GetAmpl(): Unknown APFValueType!");
            }
        }

        public float[] GetPhase(APFValueType type, UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckDataSructure(rotationIdx, channelIdx, "Astd3APFDeviceData2.GetPhase():");

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    return m_Data[rotationIdx][channelIdx].MaxPhase;
                case APFValueType.APFValueTypeAvg:
                    return m_Data[rotationIdx][channelIdx].AverPhase;
                case APFValueType.APFValueTypeMin:
                    return m_Data[rotationIdx][channelIdx].MinPhase;
                default:
                    throw new ArgumentException("Astd3APFDeviceData2.GetPhase(): Unknown APFValueType!");
            }
        }

        public UInt16[] GetAveraging(UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckDataSructure(rotationIdx, channelIdx, "Astd3APFDeviceData2.GetAveraging():");

            return m_Data[rotationIdx][channelIdx].Average;
        }

        public UInt16[] GetFrequency(UInt16 rotationIdx, UInt16 channelIdx)
        {
            CheckDataSructure(rotationIdx, channelIdx, "Astd3APFDeviceData2.GetFrequency():");

            return m_Data[rotationIdx][channelIdx].Frequency;
        }

        /// <summary>
        /// Throws a plain Exception when no record with frequency has been set or read.
        /// </summary>
        public UInt16[] GetAnyFrequency()
        {
            if (m_AnyDataElementWithFrequency == null)
            {
                throw new Exception("Astd3APFDeviceData2.GetAnyFrequency(): Not exist element with frequency data!");
            }

            return m_AnyDataElementWithFrequency.Frequency;
        }

        /// <summary>
        /// Copies the rotation keys into a new list, so changing the list does not touch m_Data.
        /// The order follows the dictionary's enumeration.
        /// </summary>
        public ICollection<UInt16> GetMultipliers()
        {
            ICollection<UInt16> multipliers = new List<UInt16>();

            foreach (UInt16 multiplier in m_Data.Keys)
            {
                multipliers.Add(multiplier);
            }

            return multipliers;
        }

        /// <summary>
        /// Unknown rotations throw instead of returning an empty list; the channel keys are copied
        /// like the rotation keys in GetMultipliers.
        /// </summary>
        public ICollection<UInt16> GetMultiplierChannels(UInt16 multiplier)
        {
            if (!m_Data.ContainsKey(multiplier))
            {
                throw new ArgumentException(string.Format("Astd3APFDeviceData2.GetMultiplierChannels(): Not exist multiplier {0} in file!", multiplier));
            }

            ICollection<UInt16> channels = new List<UInt16>();

            foreach (UInt16 channel in m_Data[multiplier].Keys)
            {
                channels.Add(channel);
            }

            return channels;
        }

        internal void SetModify(bool canModify)
        {
            m_canModify = canModify;
        }

        internal void CheckModify()
        {
            if (!m_canModify)
            {
                throw new Astd3DataFileException("Astd3APFDeviceData2.CheckModify(): Parameter not allowed for modification!");
            }
        }

        /// <summary>
        /// Each record writes its own indices, so the reader does not depend on dictionary order.
        /// Every series of every record must be set, because a null array makes Buffer.BlockCopy
        /// throw. The reader consumes exactly DataSectionCount records, so that count must equal
        /// the number of records here.
        /// </summary>
        internal void WriteToStream(Astd3Stream stream)
        {
            foreach (KeyValuePair<UInt16, Dictionary<UInt16, DataSectionDO>> rotationDataPair in m_Data)
            {
                foreach (KeyValuePair<UInt16, DataSectionDO> channelDataPair in rotationDataPair.Value)
                {
                    channelDataPair.Value.WriteToStream(stream);
                }
            }
        }

        /// <summary>
        /// Adds to any records already present rather than clearing them.
        /// </summary>
        internal void ReadFromStream(Astd3Stream stream)
        {
            for (int i = 0; i < m_DataSectionCount; i++)
            {
                // The 0, 0 indices are placeholders; the record's ReadFromStream overwrites them
                // with the indices stored in the stream.
                DataSectionDO dataSectionDO = new DataSectionDO(m_ValuesCount, 0, 0);
                dataSectionDO.ReadFromStream(stream);
                SetDataStructure(dataSectionDO);
            }
        }

        /// <summary>
        /// Exact length match against the values count fixed at construction.
        /// </summary>
        private void CheckSize(int valuesCount)
        {
            if (valuesCount != m_ValuesCount)
            {
                throw new ArgumentException("Astd3APFDeviceData2.CheckSize(): Setted values count != Initial values count!");
            }
        }

        /// <summary>
        /// Lazily builds both dictionary levels. A new record starts with all series null and
        /// carries its own indices for later serialization.
        /// </summary>
        private DataSectionDO GetDataSructure(UInt16 rotationIdx, UInt16 channelIdx)
        {
            if (!m_Data.ContainsKey(rotationIdx))
            {
                m_Data[rotationIdx] = new Dictionary<UInt16, DataSectionDO>();
            }
            if (!m_Data[rotationIdx].ContainsKey(channelIdx))
            {
                m_Data[rotationIdx][channelIdx] = new DataSectionDO(m_ValuesCount, rotationIdx, channelIdx);
            }

            return m_Data[rotationIdx][channelIdx];
        }

        /// <summary>
        /// If the stream holds the same rotation and channel pair twice, the first record is kept
        /// and the later one is dropped, though its bytes were already consumed. Only a newly added
        /// record updates m_AnyDataElementWithFrequency.
        /// </summary>
        private void SetDataStructure(DataSectionDO dataSection)
        {
            if (!m_Data.ContainsKey(dataSection.RotationIndex))
            {
                m_Data[dataSection.RotationIndex] = new Dictionary<UInt16, DataSectionDO>();
            }
            if (!m_Data[dataSection.RotationIndex].ContainsKey(dataSection.ChannelIndex))
            {
                m_Data[dataSection.RotationIndex][dataSection.ChannelIndex] = dataSection;
                m_AnyDataElementWithFrequency = dataSection;
            }
        }

        /// <summary>
        /// Checks the rotation before the channel, so the message names the first level that is
        /// missing.
        /// </summary>
        private void CheckDataSructure(UInt16 rotationNum, UInt16 channelNum, string errorMessagePrefix)
        {
            if (!m_Data.ContainsKey(rotationNum))
            {
                throw new ArgumentException(errorMessagePrefix + " Rotation N" + rotationNum + " not exist in file!");
            }
            if (!m_Data[rotationNum].ContainsKey(channelNum))
            {
                throw new ArgumentException(errorMessagePrefix + " Channel N" + channelNum + " not exist in file!");
            }
        }

        /// <summary>
        /// One data section value for one Rotation and one Adc Channel
        /// contains MAX, AVER, MIN - Amplitudes and Phases data
        /// </summary>
        public class DataSectionDO
        {
            /// <summary>
            /// Sizes the new arrays in ReadFromStream and the byte blocks in WriteToStream; it does
            /// not change after construction.
            /// </summary>
            private int m_ValuesCount;

            public DataSectionDO(int valuesCount, UInt16 rotationIdx, UInt16 channelIdx)
            {
                m_ValuesCount = valuesCount;
                RotationIndex = rotationIdx;
                ChannelIndex = channelIdx;
            }

            public float[] MaxAmpl { set; get; }

            public float[] AverAmpl { set; get; }

            public float[] MinAmpl { set; get; }

            public float[] MaxPhase { set; get; }

            public float[] AverPhase { set; get; }

            public float[] MinPhase { set; get; }

            public UInt16[] Frequency { set; get; }

            public UInt16[] Average { set; get; }

            public UInt16 RotationIndex { set; get; }

            public UInt16 ChannelIndex { set; get; }

            /// <summary>
            /// Layout per record: 2-byte rotation index, 2-byte channel index, six float blocks
            /// (max, average, min amplitude, then max, average, min phase), then frequency and
            /// averaging. For example, with 100 values, that is 4 + 6 × 400 + 2 × 200 = 2804 bytes.
            /// </summary>
            internal void WriteToStream(Astd3Stream stream)
            {
                stream.Write(RotationIndex);
                stream.Write(ChannelIndex);

                byte[] buffer = new byte[m_ValuesCount * sizeof(float)];
                
                Buffer.BlockCopy(MaxAmpl, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(AverAmpl, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(MinAmpl, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(MaxPhase, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(AverPhase, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(MinPhase, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                buffer = new byte[m_ValuesCount * sizeof(UInt16)];

                Buffer.BlockCopy(Frequency, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);

                Buffer.BlockCopy(Average, 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            /// <summary>
            /// Replaces the indices and every array, reading in exactly the field order
            /// WriteToStream writes. The index fields are read first because the owner files the
            /// record by them.
            /// </summary>
            internal void ReadFromStream(Astd3Stream stream)
            {
                RotationIndex = stream.ReadUInt16();
                ChannelIndex = stream.ReadUInt16();

                MaxAmpl = new float[m_ValuesCount];
                AverAmpl = new float[m_ValuesCount];
                MinAmpl = new float[m_ValuesCount];

                MaxPhase = new float[m_ValuesCount];
                AverPhase = new float[m_ValuesCount];
                MinPhase = new float[m_ValuesCount];

                Frequency = new UInt16[m_ValuesCount];
                Average = new UInt16[m_ValuesCount];

                byte[] buffer;
                // Bytes per float block, values count × 4; later reset to × 2 for the UInt16
                // blocks.
                UInt32 bufferSize = (uint)(m_ValuesCount * sizeof(float));

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, MaxAmpl, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, AverAmpl, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, MinAmpl, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, MaxPhase, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, AverPhase, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, MinPhase, 0, buffer.Length);

                bufferSize = (uint)(m_ValuesCount * sizeof(UInt16));

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, Frequency, 0, buffer.Length);

                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, Average, 0, buffer.Length);
            }
        }

    }//Astd3APFDeviceData2
}//Zenledor.Astd3DataFiles
