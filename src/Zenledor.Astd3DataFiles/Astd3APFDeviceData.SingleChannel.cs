/*
 * Holds the vibration data of one APF device file and converts it to and from the file's binary
 * data section. The COM-visible interface declares the setters and getters. The class keeps min,
 * average and max amplitude and phase arrays for each channel, plus one averaging array and one
 * frequency array, all sized from the owning file's ChannelsCount and ValuesCount at construction.
 * ReadFromStream and WriteToStream move only channel 0, as eight blocks in a fixed order. Each
 * block is a byte table of 0/0xFF flags followed by the raw values. Setters check the array
 * length, the channel and the file's view mode, then keep the caller's array.
 */
#region Using directives
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.Astd3DataFilesBase;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Контракт Astd3APFDeviceData
	/// </summary>
	[GuidAttribute("07BE2CA5-179F-4f22-BBB9-C30CAE539B20")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAstd3APFDeviceData
	{
		/// <summary>
		/// Запись амплитудных значения вибраций в файл
		/// </summary>
		/// <param name="values">Диапазон амплитудных значения</param>
		/// <param name="type">Тимп амплитудных значений</param>
		/// <param name="channelNumber">Номер канала</param>
		void SetAmpl(float[] values, APFValueType type, int channelNumber);
		/// <summary>
		/// Запись фазы вибраций
		/// </summary>
		/// <param name="values">Диапазон значений фазы</param>
		/// <param name="type">Тимп значений фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		void SetPhase(float[] values, APFValueType type, int channelNumber);
		/// <summary>
		/// Запись количество усреднений
		/// </summary>
		/// <param name="values">Диапазон количества усреднений</param>
		void SetAveraging(ushort[] values);
		/// <summary>
		/// Запись отсчетов частоты
		/// </summary>
		/// <param name="values">Диапазон отсчетов частоты</param>
		void SetFrequency(ushort[] values);
		/// <summary>
		/// Чтение амплитудных значения вибраций из файла
		/// </summary>
		/// <param name="type">Тип амплитудыны</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		float[] GetAmpl(APFValueType type, int channelNumber);
		/// <summary>
		/// Чтение фазы вибраций
		/// </summary>
		/// <param name="type">Тип фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		float[] GetPhase(APFValueType type, int channelNumber);
		/// <summary>
		/// Чтение количество усреднений
		/// </summary>
		/// <returns></returns>
		ushort[] GetAveraging();
		/// <summary>
		/// Чтение отсчетов частоты
		/// </summary>
		/// <returns></returns>
		ushort[] GetFrequency();
	}

	/// <summary>
	/// Astd3APFDeviceData
	/// </summary>
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	internal class Astd3APFDeviceData : Astd3DataFilesBase.Astd3DataFilesBase, IAstd3APFDeviceData
	{
		#region Constructors and Destructors
		
		/// <summary>
		/// Конструктор класса Astd3APFDeviceData
		/// </summary>
		/// <param name="file">Файл параметров вибродиагностики прибора</param>
		public Astd3APFDeviceData(Astd3APFDeviceDataFile file)
			: base(CURRENT_VERSION, DomainObjects.Astd3DataFileTypes.Unknown)
		{
			d_DataType = CheckFileTypeBase.APFData;
			m_File = file;
			// CreateChannelArrays reads counts through m_File, so the file must be assigned first
			// and its ChannelsCount and ValuesCount already set; the arrays are never resized
			// afterwards, and the setters demand that same length.
			CreateChannelArrays();
		}
		#endregion

		#region Implementation of abstract methods
		
		/// <summary>
		/// После открытия файла
		/// </summary>
		/// <param name="mode"> режим открытия файла
		///</param>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
		{
			base.OnAfterOpen(mode);
		}
		/// <summary>
		/// Перед закрытием файла
		/// </summary>
		protected override void OnBeforeClose()
		{
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Every channel gets six zero-filled arrays of ValuesCount floats, while averaging and
		/// frequency are single arrays shared by all channels; with ChannelsCount 0 the outer
		/// arrays are empty and the range checks reject every channel index.
		/// </summary>
		private void CreateChannelArrays()
		{
			int channelsCount = m_File.ChannelsCount;

			m_AmplMin = new float[channelsCount][];
			m_AmplAvg = new float[channelsCount][];
			m_AmplMax = new float[channelsCount][];
			m_PhaseMin = new float[channelsCount][];
			m_PhaseAvg = new float[channelsCount][];
			m_PhaseMax = new float[channelsCount][];
			m_Averaging = new ushort[m_File.ValuesCount];
			m_Frequency = new ushort[m_File.ValuesCount];

			for (int i = 0; i < channelsCount; ++i)
			{
				m_AmplMin[i] = new float[m_File.ValuesCount];
				m_AmplAvg[i] = new float[m_File.ValuesCount];
				m_AmplMax[i] = new float[m_File.ValuesCount];
				m_PhaseMin[i] = new float[m_File.ValuesCount];
				m_PhaseAvg[i] = new float[m_File.ValuesCount];
				m_PhaseMax[i] = new float[m_File.ValuesCount];
			}
		}

		/// <summary>
		/// Reads float block number channelNumber, which ReadFromStream uses as a block index 0–5:
		/// a flag table of count bytes, then ValuesCount floats. It seeks to an absolute position,
		/// so the position left by an earlier read does not matter.
		/// </summary>
		private float[] ReadArrayFloat(Astd3Stream streamData, out byte[] valuesIsUse, 
            int channelNumber)
		{
			// Flags come in 255-byte sections covering up to 254 values each, rounded up:
			// ValuesCount 100 or 254 gives 255 bytes, and 300 gives 300 / 254 = 1 plus 1 for the
			// remainder, so 2 sections and 510 bytes.
			int count = Byte.MaxValue * (m_File.ValuesCount / (Byte.MaxValue - 1) + 
                ((m_File.ValuesCount % (Byte.MaxValue - 1) == 0)?0:1));
			valuesIsUse = new byte[count];
			
			// Each earlier float block takes count + 4 × ValuesCount bytes; with ValuesCount 100
			// that is 255 + 400 = 655, so block 2 starts at 1310.
			int position = channelNumber * (count + m_File.ValuesCount * sizeof(float));
			streamData.Position = position;
			streamData.ReadSection(valuesIsUse, 0, count);

			// Steps back over the trailing run of 0xFF flags within the first ValuesCount bytes to
			// find how many leading slots are in use.
			int valuesCount = m_File.ValuesCount;
			while (valuesIsUse[valuesCount - 1] == 0xFF) --valuesCount;
			// Marks every slot after the last used one as 0xFF in the table returned to the
			// caller.
			for (int i = valuesCount; i < m_File.ValuesCount; ++i)
			{
				valuesIsUse[i] = 0xFF;
			}

			// ReadSection has left the stream just past the flags, so the values are read from
			// there; ReadFromStream replaces the stored array reference with the result.
			return streamData.ReadFloatArray(m_File.ValuesCount);
		}

		/// <summary>
		/// Same layout as ReadArrayFloat but with 2-byte values, read from a fixed offset just
		/// after the six float blocks.
		/// </summary>
		private ushort[] ReadArrayUshort(Astd3Stream streamData, out byte[] valuesIsUse)
		{
			int count = Byte.MaxValue * (m_File.ValuesCount / (Byte.MaxValue - 1) + 
                ((m_File.ValuesCount % (Byte.MaxValue - 1) == 0)?0:1));
			valuesIsUse = new byte[count];
			
            // Six float blocks come first: with ValuesCount 100 that is 6 × 655 = 3930.
            streamData.Position = 6 * (count + m_File.ValuesCount * sizeof(float));
			streamData.ReadSection(valuesIsUse, 0, count);

			int valuesCount = m_File.ValuesCount;
			while (valuesIsUse[valuesCount - 1] == 0xFF) --valuesCount;
			for (int i = valuesCount; i < m_File.ValuesCount; ++i)
			{
				valuesIsUse[i] = 0xFF;
			}

			return streamData.ReadUInt16Array(m_File.ValuesCount);
		}

		/// <summary>
		/// Unlike the other readers it moves relative to the current position, so it lines up only
		/// when called right after ReadArrayUshort has consumed the averaging values. It reads a
		/// single 255-byte flag section.
		/// </summary>
		private ushort[] ReadFrequency(Astd3Stream streamData, out byte[] valuesIsUse, int channelNumber)
		{
			// Skips whole sections. For channel 0 the offset is 0. For channel 1 with ValuesCount
			// 300, 300 / 254 = 1 section, which is 255 bytes.
			int section = (channelNumber * m_File.ValuesCount) / (Byte.MaxValue - 1);
			int position = section * Byte.MaxValue;
			streamData.Position += position;
			valuesIsUse = new byte[Byte.MaxValue];
			streamData.ReadSection(valuesIsUse, 0, Byte.MaxValue);

			int valuesCount = m_File.ValuesCount;
			while (valuesIsUse[valuesCount - 1] == 0xFF)
				--valuesCount;
			for (int i = valuesCount; i < m_File.ValuesCount; ++i)
			{
				valuesIsUse[i] = 0xFF;
			}

			// The result is stored in m_Frequency as well as returned.
			return m_Frequency = streamData.ReadUInt16Array(m_File.ValuesCount);
		}

		/// <summary>
		/// Writes one block in the layout ReadArrayFloat expects: count flag bytes in 255-byte
		/// sections, then the values. Writing is sequential, so the order of calls decides where
		/// each block lands.
		/// </summary>
		private void WriteArrayFloat(Astd3Stream streamData, float[] values)
		{
			int count = Byte.MaxValue * (m_File.ValuesCount / (Byte.MaxValue - 1) + 
                ((m_File.ValuesCount % (Byte.MaxValue - 1) == 0)?0:1));
			byte[] valuesIsUse = new byte[Byte.MaxValue];
			// Each pass fills one section, with zeros for slots that hold values and 0xFF up to
			// the end of the section. With ValuesCount 100, bytes 0–99 become 0, then bytes
			// 100–254 become 0xFF, i reaches 255 and the loop ends after one section.
			for (int i = 0; i < count;)
			{
				for (int j = 0; j < Byte.MaxValue - 1 && i < m_File.ValuesCount; ++j)
				{
					valuesIsUse[j] = 0;
					++i;
				}
				while (i % Byte.MaxValue != 0)
				{
					valuesIsUse[i % Byte.MaxValue] = 0xFF;
					++i;
				}
				streamData.WriteSection(valuesIsUse, 0, Byte.MaxValue);
			}

			// Values follow their flags directly; the offsets used on reading assume the array
			// holds exactly ValuesCount items, which the setters enforce.
			streamData.Write(values);
		}

		/// <summary>
		/// Ushort counterpart of WriteArrayFloat, used for the averaging block; its flag table has
		/// the same count bytes.
		/// </summary>
		private void WriteArrayUshort(Astd3Stream streamData, ushort[] values)
		{
			int count = Byte.MaxValue * (m_File.ValuesCount / (Byte.MaxValue - 1) + 
                ((m_File.ValuesCount % (Byte.MaxValue - 1) == 0)?0:1));
			byte[] valuesIsUse = new byte[Byte.MaxValue];
			for (int i = 0; i < count;)
			{
				for (int j = 0; j < Byte.MaxValue - 1 && i < m_File.ValuesCount; ++j)
				{
					valuesIsUse[j] = 0;
					++i;
				}
				while (i % Byte.MaxValue != 0)
				{
					valuesIsUse[i % Byte.MaxValue] = 0xFF;
					++i;
				}
				streamData.WriteSection(valuesIsUse, 0, Byte.MaxValue);
			}

			streamData.Write(values);
		}

		/// <summary>
		/// Writes the frequency block as a single 255-byte flag section followed by the values.
		/// Position moves relative to where the previous write ended and stays put for channel 0.
		/// </summary>
		private void WriteFrequency(Astd3Stream streamData, ushort[] values, int channelNumber)
		{
			int section = (channelNumber * m_File.ValuesCount) / (Byte.MaxValue - 1);
			int position = section * Byte.MaxValue;
			streamData.Position += position;
			byte[] valuesIsUse = new byte[Byte.MaxValue];
			int j = 0;
			// Zeros cover min(ValuesCount, 254) slots and the rest up to 255 are 0xFF; for
			// example, ValuesCount 100 gives 100 zero bytes and 155 0xFF bytes.
			for (j = 0; j < Byte.MaxValue - 1 && j < m_File.ValuesCount; ++j)
			{
				valuesIsUse[j] = 0;
			}
			while (j % Byte.MaxValue != 0)
			{
				valuesIsUse[j] = 0xFF;
				++j;
			}
			streamData.WriteSection(valuesIsUse, 0, Byte.MaxValue);

			streamData.Write(values);
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Reads the eight blocks in the order WriteToStream writes them and fills only channel 0;
		/// other channels keep their zero arrays. After each block the first flag must be 0,
		/// meaning the first slot holds a value, otherwise Astd3DataFileException is thrown.
		/// </summary>
		internal void ReadFromStream(Astd3Stream stream)
		{
			byte[] valuesIsUse;
			// The last argument is the block's index in the stream, not a channel: blocks 0–5 are
			// min, average and max amplitude, then min, average and max phase.
			m_AmplMin[0] = ReadArrayFloat(stream, out valuesIsUse, 0x0);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_AmplAvg[0] = ReadArrayFloat(stream, out valuesIsUse, 0x1);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_AmplMax[0] = ReadArrayFloat(stream, out valuesIsUse, 0x2);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_PhaseMin[0] = ReadArrayFloat(stream, out valuesIsUse, 0x3);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_PhaseAvg[0] = ReadArrayFloat(stream, out valuesIsUse, 0x4);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_PhaseMax[0] = ReadArrayFloat(stream, out valuesIsUse, 0x5);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			m_Averaging = ReadArrayUshort(stream, out valuesIsUse);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
			// Must come straight after the averaging read, because ReadFrequency seeks from the
			// current position.
			m_Frequency = ReadFrequency(stream, out valuesIsUse, 0);
			if (valuesIsUse[0] != 0) throw new Astd3DataFileException();
		}

		/// <summary>
		/// Writes channel 0 only, one block after another, so this order must match the block
		/// indices ReadFromStream uses.
		/// </summary>
		internal void WriteToStream(Astd3Stream stream)
		{
			WriteArrayFloat(stream, m_AmplMin[0]);
			WriteArrayFloat(stream, m_AmplAvg[0]);
			WriteArrayFloat(stream, m_AmplMax[0]);
			WriteArrayFloat(stream, m_PhaseMin[0]);
			WriteArrayFloat(stream, m_PhaseAvg[0]);
			WriteArrayFloat(stream, m_PhaseMax[0]);
			WriteArrayUshort(stream, m_Averaging);
			WriteFrequency(stream, m_Frequency, 0);
		}
		#endregion

		#region Private members
		/// <summary>
		/// Passed to the base constructor as the format version.
		/// </summary>
		private const int CURRENT_VERSION = 1;
		private readonly byte[] d_DataType;
		// главный родитель
		private readonly Astd3APFDeviceDataFile m_File;
		/// <summary>
		/// Outer index is the channel and inner index the value slot; each inner array holds
		/// ValuesCount items.
		/// </summary>
		private float[][] m_AmplMin = null;
		private float[][] m_AmplAvg = null;
		private float[][] m_AmplMax = null;
		private float[][] m_PhaseMin = null;
		private float[][] m_PhaseAvg = null;
		private float[][] m_PhaseMax = null;
		/// <summary>
		/// A single array for all channels, unlike the amplitude and phase arrays.
		/// </summary>
		private ushort[] m_Averaging = null;
		private ushort[] m_Frequency = null;
		#endregion

		#region Implementation of interface IAstd3APFDeviceData

		/// <summary>
		/// Запись амплитудных значения вибраций в файл
		/// </summary>
		/// <param name="values">Диапазон амплитудных значения</param>
		/// <param name="type">Тимп амплитудных значений</param>
		/// <param name="channelNumber">Номер канала</param>
		public void SetAmpl(float[] values, APFValueType type, int channelNumber)
		{
			// The arguments are checked before view mode, so a bad array or channel is reported
			// even on a view-mode file. The array reference itself is stored, so later changes by
			// the caller show up in later reads and writes.
			Astd3ArgumentCheck.RangeAllNotNull("values", values);
			Astd3ArgumentCheck.RangeValueEnsure(values.Length == m_File.ValuesCount);
			Astd3ArgumentCheck.RangeValueEnsure(channelNumber >= 0 && channelNumber < m_File.ChannelsCount);
			if (m_File.IsViewMode)
				throw new System.NotSupportedException("Modification not allowed in view mode file");
			switch (type)
			{
				case APFValueType.APFValueTypeMin:
					m_AmplMin[channelNumber] = values;
					break;
				case APFValueType.APFValueTypeAvg:
					m_AmplAvg[channelNumber] = values;
					break;
				case APFValueType.APFValueTypeMax:
					m_AmplMax[channelNumber] = values;
					break;
				default:
					 // Only Min, Avg and Max are accepted; the enum aliases vtAveraged and APF_SUM
					 // equal Avg and take that branch.
					 throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "type"));
			}
		}

		/// <summary>
		/// Запись фазы вибраций
		/// </summary>
		/// <param name="values">Диапазон значений фазы</param>
		/// <param name="type">Тимп значений фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		public void SetPhase(float[] values, APFValueType type, int channelNumber)
		{
			// Same checks and storage rule as SetAmpl, applied to the phase arrays.
			Astd3ArgumentCheck.RangeAllNotNull("values", values);
			Astd3ArgumentCheck.RangeValueEnsure(values.Length == m_File.ValuesCount);
			Astd3ArgumentCheck.RangeValueEnsure(channelNumber >= 0 && channelNumber < m_File.ChannelsCount);
			if (m_File.IsViewMode)
				throw new System.NotSupportedException("Modification not allowed in view mode file");
			switch (type)
			{
				case APFValueType.APFValueTypeMin:
					m_PhaseMin[channelNumber] = values;
					break;
				case APFValueType.APFValueTypeAvg:
					m_PhaseAvg[channelNumber] = values;
					break;
				case APFValueType.APFValueTypeMax:
					m_PhaseMax[channelNumber] = values;
					break;
				default:
					throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "type"));
			}
		}

		/// <summary>
		/// Запись количество усреднений
		/// </summary>
		/// <param name="values">Диапазон количества усреднений</param>
		public void SetAveraging(ushort[] values)
		{
			// Here view mode is checked before the length, and there is no channel argument
			// because averaging is one shared array.
			Astd3ArgumentCheck.RangeAllNotNull("values", values);
			if (m_File.IsViewMode)
				throw new System.NotSupportedException("Modification not allowed in view mode file");
			if (m_File.ValuesCount != values.Length)
				throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "values"));
			m_Averaging = values;
		}

		/// <summary>
		/// Запись отсчетов частоты
		/// </summary>
		/// <param name="values">Диапазон отсчетов частоты</param>
		public void SetFrequency(ushort[] values)
		{
			// Same rules as SetAveraging; WriteToStream writes this array as the frequency block.
			Astd3ArgumentCheck.RangeAllNotNull("values", values);
			if (m_File.IsViewMode)
				throw new System.NotSupportedException("Modification not allowed in view mode file");
			if (m_File.ValuesCount != values.Length)
				throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "values"));
			m_Frequency = values;
		}

		/// <summary>
		/// Чтение амплитудных значения вибраций из файла
		/// </summary>
		/// <param name="type">Тип амплитудыны</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		public float[] GetAmpl(APFValueType type, int channelNumber)
		{
			// Returns the stored array itself, not a copy: the zero-filled array from
			// construction, the one read from the stream, or the one last set.
			Astd3ArgumentCheck.RangeValueEnsure(channelNumber >= 0 && channelNumber < m_File.ChannelsCount);
			switch (type)
			{
				case APFValueType.APFValueTypeMin:
					return m_AmplMin[channelNumber];
				case APFValueType.APFValueTypeAvg:
					return m_AmplAvg[channelNumber];
				case APFValueType.APFValueTypeMax:
					return m_AmplMax[channelNumber];
				default:
					throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "type"));
			}
		}

		/// <summary>
		/// Чтение фазы вибраций
		/// </summary>
		/// <param name="type">Тип фазы</param>
		/// <param name="channelNumber">Номер канала</param>
		/// <returns></returns>
		public float[] GetPhase(APFValueType type, int channelNumber)
		{
			Astd3ArgumentCheck.RangeValueEnsure(channelNumber >= 0 && channelNumber < m_File.ChannelsCount);
			switch (type)
			{
				case APFValueType.APFValueTypeMin:
					return m_PhaseMin[channelNumber];
				case APFValueType.APFValueTypeAvg:
					return m_PhaseAvg[channelNumber];
				case APFValueType.APFValueTypeMax:
					return m_PhaseMax[channelNumber];
				default:
					throw new System.ArgumentException(String.Format("Параметр {0} имеет недопустимое значение", "type"));
			}
		}

		/// <summary>
		/// Чтение количество усреднений
		/// </summary>
		/// <returns></returns>
		public ushort[] GetAveraging()
		{
			// Same array for every channel; it stays zero-filled until it is read or set.
			return m_Averaging;
		}

		/// <summary>
		/// Чтение отсчетов частоты
		/// </summary>
		/// <returns></returns>
		public ushort[] GetFrequency()
		{
			// ReadFromStream also replaces this array through ReadFrequency.
			return m_Frequency;
		}
		#endregion
	}
}
