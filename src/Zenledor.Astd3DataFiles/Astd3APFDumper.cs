/*
 * Writes a dump of an APF data file to text, either as a readable listing or as
 * semicolon-separated CSV. The overload that takes a file name opens a code page 1251 StreamWriter
 * and hands it to the TextWriter overload. That overload opens the APF file read-only, writes a
 * header and the data according to the dump type, and then closes both the writer and the file.
 * The header comes from GetFileTextHeader, which can also be called on its own, or from
 * DumpCSVHeader. The data comes from DumpBaseData or DumpCSVData, and unit names come from the two
 * ToString helpers. Because the file is opened in READ mode, closing it writes nothing back.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;


namespace Zenledor.Astd3DataFiles
{
	/// <summary>
	/// Утилита для дампа заданного файла АПФ
	/// </summary>
	[ComVisible(true)]
	[Guid("D0DDA577-36A6-4ed1-A310-70E127D3BDD0")]
	[ClassInterface(ClassInterfaceType.AutoDual)]	
	public class Astd3APFDumper : IAstd3APFDumper
	{
		/// <summary>
		/// дамп файла
		/// </summary>
		/// <param name="APFFileName">полное имя входного файла</param>
		/// <param name="dumpFileName">результирующий файл</param>
		/// <param name="dumpType">тип дампа</param>
		public void DumpFile(string APFFileName, string dumpFileName, DumpType dumpType)
		{
			// Starts as null so that the finally block can tell whether the writer was ever
			// constructed.
			StreamWriter dumpWriter = null;
			try
			{
				// The false argument overwrites any existing file instead of appending to it, and
				// all dump text is encoded in code page 1251.
				dumpWriter = new StreamWriter(dumpFileName, false, Encoding.GetEncoding(1251));
				// On success the overload already closes this writer; the finally block also
				// closes it when the overload throws first.
				DumpFile(APFFileName, dumpWriter, dumpType);
			}
			finally
			{
				if (dumpWriter != null)
				{
					dumpWriter.Close();
					dumpWriter.Dispose();
				}
			}
		}

		/// <summary>
		/// Дамп файла
		/// </summary>
		/// <param name="APFFileName">полное имя входного файла</param>
		/// <param name="dumpTextWriter">текстовый поток для записи результатов</param>
		/// <param name="dumpType">тип дампа</param>
		public void DumpFile(string APFFileName, TextWriter dumpTextWriter, DumpType dumpType)
		{
			Astd3APFDeviceDataFile APFfile = null;
			try
			{
				// Opening in READ mode checks the header's file type, then reads the metadata and
				// all data. If any step fails, the underlying file is closed and the exception is
				// rethrown, so APFfile is then closed a second time in the finally block.
				APFfile = new Astd3APFDeviceDataFile();
				APFfile.Open(APFFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

				// CSV gets its own header and data layout; every other dump type gets the text
				// header, and only DumpTypeMetaOnly leaves out the data.
				if (dumpType != DumpType.DumpTypeCSVDump)
				{
					dumpTextWriter.WriteLine("Дамп файла: " + APFFileName);
					dumpTextWriter.WriteLine(GetFileTextHeader(APFfile));

					if (dumpType != DumpType.DumpTypeMetaOnly)
					{
						DumpBaseData(APFfile, dumpTextWriter);
					}
				}
				else
				{
					dumpTextWriter.WriteLine("Дампа файла:;" + APFFileName);
					DumpCSVHeader(APFfile, dumpTextWriter);
					DumpCSVData(APFfile, dumpTextWriter);
				}

				// Closes the writer the caller passed in, so the caller cannot write to it after
				// this call.
				dumpTextWriter.Close();
			}
			finally
			{
				if (APFfile != null)
				{
					APFfile.Close();
				}
			}
		}

		/// <summary>
		/// Builds the multi-line text header in a StringBuilder; 10000 is only its initial
		/// capacity. The per-channel loops take their length from the arrays, which
		/// CreateChannelArrays sizes to ChannelsCount.
		/// </summary>
		public static string GetFileTextHeader(Astd3APFDeviceDataFile APFfile)
		{
			//Дамп заголовка файла
			StringBuilder metaDataWriter = new StringBuilder(10000);
			metaDataWriter.AppendLine("Имя агрегата: " + APFfile.MachineName);
			metaDataWriter.AppendLine("Имя точки: " + APFfile.PointName);
			metaDataWriter.AppendLine("Имя тахоканала: " + APFfile.TachoChannelName);
			// The labels give the stored frequency range in revolutions per minute, and it is
			// printed unconverted.
			metaDataWriter.AppendLine("Частота min (об/мин): " + APFfile.LowFreq);
			metaDataWriter.AppendLine("Частота max (об/мин): " + APFfile.HighFreq);
			metaDataWriter.AppendLine("Время начала: " + APFfile.FirstTime);
			metaDataWriter.AppendLine("Размер данных: " + APFfile.ValuesCount);
			metaDataWriter.AppendLine("Число каналов: " + APFfile.ChannelsCount);

			for (int i = 0; i < APFfile.TransducerSensitivity.Length; i++)
			{
				metaDataWriter.Append(
					"Чувствительность датчика " + (i + 1) + "-го канала: ");
				metaDataWriter.Append(APFfile.TransducerSensitivity[i] + " ");
				// The unit suffix depends only on the file's single TransducersUnitType, so every
				// channel gets the same unit text.
				metaDataWriter.Append(TrsUnitTypeToString(APFfile));
				metaDataWriter.AppendLine();
			}

			for (int i = 0; i < APFfile.Direction.Length; i++)
			{
				metaDataWriter.Append(
					"Направление " + (i + 1) + " канала: ");
				switch (APFfile.Direction[i])
				{
					case DomainObjects.DirectionTypes.Vertical:
						metaDataWriter.AppendLine("Вертикальное");
						break;

					case DomainObjects.DirectionTypes.Horizontal:
						metaDataWriter.AppendLine("Горизонтальное");
						break;

					case DomainObjects.DirectionTypes.Axial:
						metaDataWriter.AppendLine("Осевое");
						break;

					default:
						metaDataWriter.AppendLine("Неопределенное: " + APFfile.Direction[i]);
						break;
				}
			}

			metaDataWriter.Append("Тип вычисляемой величины: ");
			switch (APFfile.ValueType)
			{
				case DomainObjects.ValueTypes.Amplitude:
					metaDataWriter.AppendLine("Амплитуда");
					break;

				case DomainObjects.ValueTypes.Range:
					metaDataWriter.AppendLine("Размах");
					break;

				case DomainObjects.ValueTypes.SKZ:
					metaDataWriter.AppendLine("СКЗ");
					break;

				default:
					metaDataWriter.AppendLine("Неопределенное: " + APFfile.ValueType);
					break;
			}

			metaDataWriter.Append("Единица измерения измеряемой величины: ");
			metaDataWriter.Append(UnitTypeToString(APFfile));
			metaDataWriter.AppendLine();

			// Any sync type other than Downfront is reported as sync on the rising front.
			if(APFfile.SynchroType == DomainObjects.SyncTypes.Downfront)
			{
				metaDataWriter.AppendLine("Синхронизация: По спаду");
			}
			else
			{
				metaDataWriter.AppendLine("Синхронизация: По фронту");
			}

			// EventType holds what DetectEventType stored when the file was written, hence the
			// "assumption" label. It is RundownData if the speeds drop at least once, for example
			// 3000 then 2990, and RundownStartData otherwise, for example 100, 200, 300.
			switch (APFfile.EventType)
			{
				case DomainObjects.MachineEventTypes.RundownData:
					metaDataWriter.AppendLine("Тип данных (предположение): Выбег");
					break;

				case DomainObjects.MachineEventTypes.RundownStartData:
					metaDataWriter.AppendLine("Тип данных (предположение): Разгон");
					break;

				default:
					metaDataWriter.AppendLine("Тип данных (предположение): Неопределенное: " + APFfile.EventType);
					break;
			}

			metaDataWriter.AppendLine("ID точки: " + APFfile.PointID);
			metaDataWriter.AppendLine("ID агрегата: " + APFfile.MachineID);

			return metaDataWriter.ToString();
		}

		private static string UnitTypeToString(Astd3APFDeviceDataFile APFfile)
		{
			string retVal;

			switch (APFfile.UnitType)
			{
				case DomainObjects.UnitTypes.MPerSq:
					retVal = "m/s2";
					break;

				case DomainObjects.UnitTypes.MeterPerSecond:
					retVal = "m/s";
					break;

				case DomainObjects.UnitTypes.Micrometer:
					retVal = "mkm";
					break;

				case DomainObjects.UnitTypes.Millivolt:
					retVal = "mV";
					break;

				case DomainObjects.UnitTypes.g:
					retVal = "g";
					break;

				case DomainObjects.UnitTypes.IPS:
					retVal = "in/s";
					break;

				case DomainObjects.UnitTypes.Mils:
					retVal = "mils";
					break;

				default:
					retVal = "Неопределенное: " + APFfile.UnitType;
					break;
			}

			return retVal;
		}

		private static string TrsUnitTypeToString(Astd3APFDeviceDataFile APFfile)
		{
			// The switch always assigns retVal, so this initial space is never returned.
			string retVal = " ";

			switch (APFfile.TransducersUnitType)
			{
				case DomainObjects.UnitTypes.MPerSq:
					retVal = "mV(m/s2)";
					break;

				case DomainObjects.UnitTypes.MeterPerSecond:
					retVal = "mV/(mm/s)";
					break;

				case DomainObjects.UnitTypes.Micrometer:
					retVal = "mV/mkm";
					break;

				case DomainObjects.UnitTypes.Millivolt:
					retVal = "mV/mV";
					break;

				case DomainObjects.UnitTypes.g:
					retVal = "mV/g";
					break;

				case DomainObjects.UnitTypes.IPS:
					retVal = "mV/(in/s)";
					break;

				case DomainObjects.UnitTypes.Mils:
					retVal = "mV/mils";
					break;

				default:
					retVal = "Неопределенное: " + APFfile.TransducersUnitType;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Writes one block per channel: a channel title, a header row, then one row per value
		/// index. The arrays are fetched again for each channel. Frequency and averaging take no
		/// channel argument, so their columns are identical in every block.
		/// </summary>
		private void DumpCSVData(IAstd3APFDeviceDataFile APFfile, TextWriter dumpTextWriter)
		{
			// The two leading empty cells line the header up with the data rows, which also begin
			// with ";;".
			string[] dataHdr = new String[] {
				";", ";", "Freq (Hz);", " AvgCount;",
				"AmplAvg;", "PhaseAvg;", "AmplMin;", "PhaseMin;", "AmplMax;", "PhaseMax;"};

			for (int chan = 0; chan < APFfile.ChannelsCount; chan++)
			{
				ushort[]	FrequencyArray	= APFfile.Data.GetFrequency();
				ushort[]	AveragingArray	= APFfile.Data.GetAveraging();

				float[]	AmplMaxArray	= APFfile.Data.GetAmpl(APFValueType.APFValueTypeMax, chan);
				float[]	AmplAvgArray	= APFfile.Data.GetAmpl(APFValueType.APFValueTypeAvg, chan);
				float[]	AmplMinArray	= APFfile.Data.GetAmpl(APFValueType.APFValueTypeMin, chan);

				float[]	PhaseMaxArray	= APFfile.Data.GetPhase(APFValueType.APFValueTypeMax, chan);
				float[]	PhaseAvgArray	= APFfile.Data.GetPhase(APFValueType.APFValueTypeAvg, chan);
				float[]	PhaseMinArray	= APFfile.Data.GetPhase(APFValueType.APFValueTypeMin, chan);

				dumpTextWriter.WriteLine(" ;;" + "Channnel# " + (chan + 1));

				foreach (String s in dataHdr)
				{
					dumpTextWriter.Write(s);
				}

				dumpTextWriter.WriteLine();
				// The loop runs to ValuesCount, so each array returned by Data must hold at least
				// that many entries or indexing throws.
				for (int i = 0; i < APFfile.ValuesCount; i++)
				{
					// Dividing by 60 converts the stored revolutions per minute to Hz, for example
					// 3000 becomes 50.0000. Columns go avg, min, max, amplitudes get four decimals
					// and phases two.
					dumpTextWriter.WriteLine(";; {0,0:0.0000};{1};{2,0:0.0000};{3,0:0.00};{4,0:0.0000};{5,0:0.00};{6,0:0.0000};{7,0:0.00} ",
						FrequencyArray[i] / 60.0, AveragingArray[i],
						AmplAvgArray[i], PhaseAvgArray[i],
						AmplMinArray[i], PhaseMinArray[i],
						AmplMaxArray[i], PhaseMaxArray[i]);
				}
			}
		}

		private void DumpCSVHeader(Astd3APFDeviceDataFile APFfile, TextWriter dumpTextWriter)
		{
			dumpTextWriter.WriteLine("Имя агрегата:;" + APFfile.MachineName);
			dumpTextWriter.WriteLine("Имя точки:;" + APFfile.PointName);
			dumpTextWriter.WriteLine("Имя тахоканала:;" + APFfile.TachoChannelName);
			dumpTextWriter.WriteLine("Частота min (об/мин):;" + APFfile.LowFreq);
			dumpTextWriter.WriteLine("Частота max (об/мин):;" + APFfile.HighFreq);
			dumpTextWriter.WriteLine("Время начала:;" + APFfile.FirstTime);
			// With more than one channel, the printed size is ValuesCount divided by ChannelsCount
			// in integer division, for example 1000 over 3 gives 333. The text header prints
			// ValuesCount unchanged.
			if (APFfile.ChannelsCount > 1)
			{
				dumpTextWriter.WriteLine("Размер данных:;" + APFfile.ValuesCount/APFfile.ChannelsCount);			
			}
			else
			{
				dumpTextWriter.WriteLine("Размер данных:;" + APFfile.ValuesCount);
			}
			dumpTextWriter.WriteLine("Число каналов:;" + APFfile.ChannelsCount);

			for (int i = 0; i < APFfile.TransducerSensitivity.Length; i++)
			{
				dumpTextWriter.Write("Чувствительность датчика " + (i + 1) + "го канала: ");
				dumpTextWriter.Write(APFfile.TransducerSensitivity[i] + " ");
				dumpTextWriter.Write(TrsUnitTypeToString(APFfile));
				dumpTextWriter.WriteLine();
			}

			for (int i = 0; i < APFfile.Direction.Length; i++)
			{
				dumpTextWriter.Write("Направление " + (i + 1) + " канала: ");
				switch (APFfile.Direction[i])
				{
					case DomainObjects.DirectionTypes.Vertical:
						dumpTextWriter.WriteLine("Вертикальное");
						break;

					case DomainObjects.DirectionTypes.Horizontal:
						dumpTextWriter.WriteLine("Горизонтальное");
						break;

					case DomainObjects.DirectionTypes.Axial:
						dumpTextWriter.WriteLine("Осевое");
						break;

					default:
						dumpTextWriter.WriteLine("Неопределенное " + APFfile.Direction[i]);
						break;
				}
			}

			dumpTextWriter.Write("Тип вычисляемой величины:;");
			switch (APFfile.ValueType)
			{
				case DomainObjects.ValueTypes.Amplitude:
					dumpTextWriter.WriteLine("Амплитуда");
					break;

				case DomainObjects.ValueTypes.Range:
					dumpTextWriter.WriteLine("Размах");
					break;

				case DomainObjects.ValueTypes.SKZ:
					dumpTextWriter.WriteLine("СКЗ");
					break;

				default:
					dumpTextWriter.WriteLine("Неопределенное" + APFfile.ValueType);
					break;
			}

			dumpTextWriter.Write("Единица измерения измеряемой величины:;");
			dumpTextWriter.Write(UnitTypeToString(APFfile));
			dumpTextWriter.WriteLine();

			if (APFfile.SynchroType == DomainObjects.SyncTypes.Downfront)
			{
				dumpTextWriter.WriteLine("Синхронизация:;" + "По спаду");
			}
			else
			{
				dumpTextWriter.WriteLine("Синхронизация:;" + "По фронту");
			}

			switch (APFfile.EventType)
			{
				case DomainObjects.MachineEventTypes.RundownData:
					dumpTextWriter.WriteLine("Тип данных (предположение):;" + "Выбег");
					break;

				case DomainObjects.MachineEventTypes.RundownStartData:
					dumpTextWriter.WriteLine("Тип данных (предположение):;" + "Разгон");
					break;

				// Unlike the text header, an unknown event type is written here without its
				// numeric value.
				default:
					dumpTextWriter.WriteLine("Тип данных (предположение):;" + "Неопределенный");
					break;
			}

			dumpTextWriter.WriteLine("ID точки:;" + APFfile.PointID);
			dumpTextWriter.WriteLine("ID агрегата:;" + APFfile.MachineID);
		}

		/// <summary>
		/// Writes seven labelled rows for each channel, each value followed by "; ". The rows are
		/// frequency, averaging, and then average, min and max amplitude and phase. The arrays
		/// allocated up front are replaced by the ones Data returns, so each row's length comes
		/// from the data object, not from ValuesCount.
		/// </summary>
		private void DumpBaseData(IAstd3APFDeviceDataFile APFfile, TextWriter dumpTextWriter)
		{
			//Дамп данных
			float[] dataSeries = new float[APFfile.ValuesCount];
			ushort[] dataSeriesUInt16 = new ushort[APFfile.ValuesCount];
			for (int chan = 0; chan < APFfile.ChannelsCount; chan++)
			{
				dumpTextWriter.WriteLine("Channel #" + (chan + 1));
				// Frequency is not requested per channel, so every channel block repeats the same
				// row.
				dataSeriesUInt16 = APFfile.Data.GetFrequency();
				dumpTextWriter.WriteLine("Frequency(Hz)");
				foreach (ushort freq in dataSeriesUInt16)
				{
					// Converts revolutions per minute to Hz, as in the CSV dump.
					dumpTextWriter.Write("{0,0:0.0000}", freq / 60.0);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				// Averaging counts are shared across channels in the same way.
				dataSeriesUInt16 = APFfile.Data.GetAveraging();
				dumpTextWriter.WriteLine("Averaging");
				foreach (ushort avg in dataSeriesUInt16)
				{
					dumpTextWriter.Write(avg + "; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetAmpl(APFValueType.APFValueTypeAvg, chan);
				dumpTextWriter.WriteLine("Average Amplitude");

				float val;
				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetPhase(APFValueType.APFValueTypeAvg, chan);
				dumpTextWriter.WriteLine("Average Phase");

				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetAmpl(APFValueType.APFValueTypeMin, chan);
				dumpTextWriter.WriteLine("Min Amplitude");

				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetPhase(APFValueType.APFValueTypeMin, chan);
				dumpTextWriter.WriteLine("Min Phase");

				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetAmpl(APFValueType.APFValueTypeMax, chan);
				dumpTextWriter.WriteLine("Max Amplitude");

				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
				dataSeries = APFfile.Data.GetPhase(APFValueType.APFValueTypeMax, chan);
				dumpTextWriter.WriteLine("Max Phase");

				foreach (float alarm in dataSeries)
				{
					val = alarm;
					dumpTextWriter.Write("{0,0:0.0000}", val);
					dumpTextWriter.Write("; ");
				}

				dumpTextWriter.WriteLine();
			}
		}
	}
}
