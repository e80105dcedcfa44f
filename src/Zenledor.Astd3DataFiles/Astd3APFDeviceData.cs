/*
 * Holds amplitude and phase series (max, average, min) for each channel, plus one frequency array
 * and one averaging array shared by all channels, and moves them to and from a stream as
 * fixed-size raw blocks. The owning file object supplies the channel count and the values count.
 * InitData or ReadFromStream must run before any setter or getter, because only they allocate the
 * per-channel outer arrays. Every setter first checks the modify flag, then checks that the array
 * length equals the values count, and then keeps the caller's array reference. WriteToStream emits
 * the six float groups channel by channel, then frequency, then averaging, and ReadFromStream
 * reads them back in that same order.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.Astd3DataFiles;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    [GuidAttribute("E5CE3A01-3646-4f95-B67C-8EB05723CDA1")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Astd3APFDeviceData : IAstd3APFDeviceData
    {
        /// <summary>
        /// Length every setter's array must have; also sets the byte size of each block in
        /// WriteToStream and ReadFromStream.
        /// </summary>
        private int m_ValuesCount;
        /// <summary>
        /// Jagged arrays indexed by channel. The outer arrays come from InitData or ReadFromStream,
        /// and each inner entry is whatever array a setter stored, or null if none was stored.
        /// </summary>
        private float[][] m_MaxAmpl;//[number_of_channel][i];
        private float[][] m_AverAmpl;
        private float[][] m_MinAmpl;
        private float[][] m_MaxPhase;
        private float[][] m_AverPhase;
        private float[][] m_MinPhase;
        private UInt16[] m_Frequency;
        private UInt16[] m_Average;
        /// <summary>
        /// Starts true, so a new object is editable until SetModify(false) is called.
        /// </summary>
        private bool m_canModify = true;
        /// <summary>
        /// Read for ChannelsCount when serializing, so the loop counts follow the file, not the
        /// outer array lengths.
        /// </summary>
        private readonly Astd3APFDeviceDataFile m_File = null;

        /// <summary>
        /// Copies the values count but allocates nothing, so InitData or ReadFromStream must follow
        /// before data can be set or read.
        /// </summary>
        internal Astd3APFDeviceData(Astd3APFDeviceDataFile file)
        {
            m_File = file;
            m_ValuesCount = file.ValuesCount;
        }

        /// <summary>
        /// The modify check runs before the size check, so a locked object rejects the call before
        /// the length matters. For example, with a values count of 512, a 500-element array throws
        /// ArgumentException. channelNumber is not range-checked here; the array index itself fails
        /// when it is outside the channel count.
        /// </summary>
        public void SetAmpl(float[] values, APFValueType type, Int32 channelNumber)
        {
            CheckModify();
            CheckSize(values.Length);

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    m_MaxAmpl[channelNumber] = values;
                    break;
                case APFValueType.APFValueTypeAvg:
                    m_AverAmpl[channelNumber] = values;
                    break;
                case APFValueType.APFValueTypeMin:
                    m_MinAmpl[channelNumber] = values;
                    break;
                default:
                    // Reached only for enum values other than the three handled members.
                    throw new ArgumentException("type");
            }
        }

        public void SetPhase(float[] values, APFValueType type, Int32 channelNumber)
        {
            CheckModify();
            CheckSize(values.Length);

            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    m_MaxPhase[channelNumber] = values;
                    break;
                case APFValueType.APFValueTypeAvg:
                    m_AverPhase[channelNumber] = values;
                    break;
                case APFValueType.APFValueTypeMin:
                    m_MinPhase[channelNumber] = values;
                    break;
                default:
                    throw new ArgumentException("type");
            }

        }

        /// <summary>
        /// One array for all channels, not one per channel; a later call replaces the earlier
        /// reference.
        /// </summary>
        public void SetAveraging(UInt16[] values)
        {
            CheckModify();
            CheckSize(values.Length);
            m_Average = values;

        }

        public void SetFrequency(UInt16[] values)
        {
            CheckModify();
            CheckSize(values.Length);
            m_Frequency = values;
        }

        /// <summary>
        /// Replaces the values count and creates new, empty outer arrays, so any series set before
        /// this call are dropped. The inner arrays stay null until the setters fill them.
        /// </summary>
        internal void InitData(int channelsCount, int size)
        {
            m_ValuesCount = size;
            m_MaxAmpl = new float[channelsCount][];
            m_AverAmpl = new float[channelsCount][];
            m_MinAmpl = new float[channelsCount][];
            m_MaxPhase = new float[channelsCount][];
            m_AverPhase = new float[channelsCount][];
            m_MinPhase = new float[channelsCount][];
        }

        /// <summary>
        /// Exact match is required; shorter and longer arrays are both rejected.
        /// </summary>
        private void CheckSize(int valuesCount)
        {
            if (valuesCount != m_ValuesCount)
            {
                throw new ArgumentException("Setted values count != Initial values count");
            }
        }

        #region IAstd3APFDeviceData Members


        /// <summary>
        /// Returns the stored reference itself, so changing it changes this object's data; returns
        /// null for a channel that was never set.
        /// </summary>
        public float[] GetAmpl(APFValueType type, Int32 channelNumber)
        {
            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    return m_MaxAmpl[channelNumber];
                case APFValueType.APFValueTypeAvg:
                    return m_AverAmpl[channelNumber];
                case APFValueType.APFValueTypeMin:
                    return m_MinAmpl[channelNumber];
                default:
                    throw new ArgumentException("type");
            }
        }

        public float[] GetPhase(APFValueType type, Int32 channelNumber)
        {
            switch (type)
            {
                case APFValueType.APFValueTypeMax:
                    return m_MaxPhase[channelNumber];
                case APFValueType.APFValueTypeAvg:
                    return m_AverPhase[channelNumber];
                case APFValueType.APFValueTypeMin:
                    return m_MinPhase[channelNumber];
                default:
                    throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Null until SetFrequency or ReadFromStream has run.
        /// </summary>
        public UInt16[] GetFrequency()
        {
            return m_Frequency;
        }

        public UInt16[] GetAveraging()
        {
            return m_Average;
        }
        #endregion


        #region Astd3File implementation

        /// <summary>
        /// Every channel of all six groups, plus frequency and averaging, must be set first,
        /// because a null source makes Buffer.BlockCopy throw. For example, with 2 channels and 100
        /// values, this writes 6 × 2 × 400 = 4800 bytes of floats, then 200 bytes of frequency and
        /// 200 of averaging, 5200 in total.
        /// </summary>
        internal void WriteToStream(Astd3Stream stream)
        {
            // One buffer is reused for every float block, since each block is exactly values count
            // × 4 bytes.
            byte[] buffer = new byte[m_ValuesCount * sizeof(float)];
            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_MaxAmpl[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_AverAmpl[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_MinAmpl[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_MaxPhase[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_AverPhase[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                Buffer.BlockCopy(m_MinPhase[i], 0, buffer, 0, buffer.Length);
                stream.Write(buffer);
            }

            // Reallocated because the UInt16 blocks use 2 bytes per value.
            buffer = new byte[m_ValuesCount * sizeof(UInt16)];

            Buffer.BlockCopy(m_Frequency, 0, buffer, 0, buffer.Length);
            stream.Write(buffer);

            Buffer.BlockCopy(m_Average, 0, buffer, 0, buffer.Length);
            stream.Write(buffer);

        }

        /// <summary>
        /// Discards any current data and allocates fresh arrays from the file's ChannelsCount and
        /// ValuesCount. It then fills them in the exact group and channel order that WriteToStream
        /// used; reordering either method breaks files written by the other.
        /// </summary>
        internal void ReadFromStream(Astd3Stream stream)
        {
            m_MaxAmpl = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_MaxAmpl.Length; i++)
            {
                m_MaxAmpl[i] = new float[m_File.ValuesCount];
            }

            m_AverAmpl = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_AverAmpl.Length; i++)
            {
                m_AverAmpl[i] = new float[m_File.ValuesCount];
            }

            m_MinAmpl = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_MinAmpl.Length; i++)
            {
                m_MinAmpl[i] = new float[m_File.ValuesCount];
            }

            m_MaxPhase = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_MaxPhase.Length; i++)
            {
                m_MaxPhase[i] = new float[m_File.ValuesCount];
            }

            m_AverPhase = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_AverPhase.Length; i++)
            {
                m_AverPhase[i] = new float[m_File.ValuesCount];
            }

            m_MinPhase = new float[m_File.ChannelsCount][];
            for (int i = 0; i < m_MinPhase.Length; i++)
            {
                m_MinPhase[i] = new float[m_File.ValuesCount];
            }

            m_Frequency = new UInt16[m_ValuesCount];
            m_Average = new UInt16[m_ValuesCount];

            byte[] buffer;
            // Bytes per float block, for example 100 values × 4 = 400.
            UInt32 bufferSize = (uint)(m_ValuesCount * sizeof(float));

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                // The copy length comes from the buffer Read returned, not from bufferSize.
                Buffer.BlockCopy(buffer, 0, m_MaxAmpl[i], 0, buffer.Length);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, m_AverAmpl[i], 0, buffer.Length);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, m_MinAmpl[i], 0, buffer.Length);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, m_MaxPhase[i], 0, buffer.Length);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, m_AverPhase[i], 0, buffer.Length);
            }

            for (int i = 0; i < m_File.ChannelsCount; i++)
            {
                stream.Read(bufferSize, out buffer);
                Buffer.BlockCopy(buffer, 0, m_MinPhase[i], 0, buffer.Length);
            }

            // Switches to 2 bytes per value for the frequency and averaging blocks.
            bufferSize = (uint)(m_ValuesCount * sizeof(UInt16));

            stream.Read(bufferSize, out buffer);
            Buffer.BlockCopy(buffer, 0, m_Frequency, 0, buffer.Length);

            stream.Read(bufferSize, out buffer);
            Buffer.BlockCopy(buffer, 0, m_Average, 0, buffer.Length);
        }

        #endregion

        /// <summary>
        /// Controls whether the public setters are allowed; the getters ignore this flag.
        /// </summary>
        internal void SetModify(bool canModify)
        {
            m_canModify = canModify;
        }

        /// <summary>
        /// Throws Astd3DataFileException rather than ArgumentException, so callers can tell a
        /// locked object from bad input.
        /// </summary>
        internal void CheckModify()
        {
            if (!m_canModify)
            {
                throw new Astd3DataFileException(
                    "Parameter not allowed for modification");
            }
        }



    }//Astd3APFDeviceData
}//Zenledor.Astd3DataFiles
