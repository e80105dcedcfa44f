/*
 * Turns a bump data file into readable text, either semicolon-separated CSV or a fixed-width
 * report. DumpFile opens the file read-only through Astd3BumpDeviceDataFile and writes a title
 * line. It then writes a header of measurement settings and a table whose rows pair each spectrum
 * line with the wave sample of the same index, then continue with the remaining wave samples. The
 * path overload creates a code page 1251 text file and passes it to the writer overload.
 * GetFileTextHeader, UnitTypeStr and TrsUnitTypeStr map the settings and the unit enums to text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

using Astd3DataFileLib;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
 #region	IAstd3BumpDeviceDataFileDumper Members



    [ComVisible(true)]
    [Guid("91A8216B-3AB2-4042-BC4C-88248B28ECCC")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Astd3BumpDeviceDataFileDumper : IAstd3BumpDeviceDataFileDumper
    {
        #region IAstd3BumpDeviceDataFileDumper Members

        /// <summary>
		/// Дампит файл удара в файл
		/// </summary>
		/// <param name="BumpFileName">Путь файла удара</param>
		/// <param name="dumpFileName">Путь куда дампим</param>
		/// <param name="dumpType"> Что дампим</param>
		public void DumpFile(String BumpFileName , String dumpFileName , DumpType dumpType)
		{
			StreamWriter dumpTextWriter=null;
			try
			{
				// Overwrites any existing file, since append is false, and encodes with code page
				// 1251 so the Cyrillic labels are kept.
				dumpTextWriter = new StreamWriter(dumpFileName , false ,  System.Text.Encoding.GetEncoding(1251));			
				this.DumpFile(BumpFileName , dumpTextWriter , dumpType);
			}
			finally
			{
				// Runs whether or not the dump succeeded, so the output file is released after an
				// exception too.
				if (dumpTextWriter != null)
				{
					dumpTextWriter.Close() ;
					dumpTextWriter.Dispose() ;
				}
			}
		}

		/// <summary>
		/// Дампит файл удара
		/// </summary>
		/// <param name="BumpFileName">Путь файла удара</param>
		/// <param name="dumpTextWriter">В какой поток</param>
		/// <param name="dumpType"> Что дампим</param>
		public void DumpFile(String BumpFileName , TextWriter dumpTextWriter , DumpType dumpType)
		{
			Astd3BumpDeviceDataFile file=null;

			try
			{
				// Opening in read mode runs the type check and reads all blocks. A file of another
				// type or a truncated file therefore throws before anything is written.
				file = new Astd3BumpDeviceDataFile() ;
                // открыть в режиме только лля чтения
                file.Open(BumpFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);

				// The CSV form ignores DumpTypeMetaOnly and always includes the data table.
				if (dumpType == DumpType.DumpTypeCSVDump)
				{
					dumpTextWriter.WriteLine("Дамп файла:;" + BumpFileName);
					DumpCSVHeader(file , dumpTextWriter) ;
					this.DumpCSVData(file , dumpTextWriter);
				}
				else
				{
					dumpTextWriter.WriteLine("Дамп файла:" + BumpFileName) ;
                    dumpTextWriter.WriteLine(GetFileTextHeader(file));
                    if (dumpType != DumpType.DumpTypeMetaOnly) // дампить не только заголовок
                    {
                        DumpBaseData(file, dumpTextWriter);
                    }
				}
				// Closes the caller's writer on success, so a writer passed in cannot be written
				// to afterwards.
				dumpTextWriter.Close() ;

			}
			finally
			{
                // The file is null only when its constructor threw; otherwise it is closed even
                // after a failed dump.
                if(file != null)
				    file.Close() ;
			}
		}

        #endregion

        /// <summary>
        /// The row count comes from the array lengths, not from the header. With 1024 samples and
        /// 512 spectrum lines, rows 0–511 fill every column and rows 512–1023 hold only the sample
        /// index and the wave values.
        /// </summary>
        private void DumpCSVData(Astd3BumpDeviceDataFile file, TextWriter dumpTextWriter)
        {
            // Each header cell carries its own trailing semicolon. The leading empty cells shift
            // the table right of the label and value columns of the header above.
            String[] header= new String[] {";" , ";" , "Line;", "Frequency;", "SpectrumAmpl;", "SpectrumPhase;", ";" , "Sample;" , "Responce" };
            String[] headerWithHumm = new String[] {";" , ";" , "Line;", "Frequency;", "SpectrumAmpl;", "SpectrumPhase;", ";" , "Sample;" , "Responce;" , "Hummer"};
            if (file.HasHummerData)
            {
                foreach(String str in headerWithHumm)
                    dumpTextWriter.Write(str);
            }
            else
            {
                foreach(String str in header)
                    dumpTextWriter.Write(str);
            }

            dumpTextWriter.WriteLine();

            float freq = 0 ;
            // The frequency of each line is built up from this step. With HighFreq 1000 and 400
            // lines the step is 2.5, giving 0, 2.5, 5 and so on. The division is done in float, so
            // zero lines gives infinity or NaN instead of an exception.
            float freqStep = file.HighFreq/file.SpectrumLinesToHighFreq;
            

            if (file.HasHummerData)
            {
                for (int i = 0 ; i < file.SpectrumAmpl.Length ;i++)
                {
                    // Format item 0 appears twice, so the line index also fills the Sample column.
                    dumpTextWriter.WriteLine("; ;{0};{1};{2};{3};;{0};{4};{5}", i , freq , file.SpectrumAmpl[i] , file.SpectrumPhase[i] , file.ResponseWave[i] , file.HummerWave[i]);
                    freq +=  freqStep;
                }
                // Continues past the end of the spectrum with the rest of the wave, leaving the
                // spectrum cells empty.
                for (int i = file.SpectrumAmpl.Length ; i < file.ResponseWave.Length ; i++)
                {
                    dumpTextWriter.WriteLine ("; ; ; ; ; ; ;{0};{1};{2}" , i  , file.ResponseWave[i] , file.HummerWave[i]) ;
                }

            }
            else
            {
                for (int i = 0 ; i < file.SpectrumAmpl.Length ;i++)
                {
                    dumpTextWriter.WriteLine("; ;{0};{1};{2};{3}; ;{0};{4}", i , freq , file.SpectrumAmpl[i] , file.SpectrumPhase[i] , file.ResponseWave[i]);
                    freq +=  freqStep;
                }
                for (int i = file.SpectrumAmpl.Length ; i < file.ResponseWave.Length ; i++)
                {
                    dumpTextWriter.WriteLine ("; ; ; ; ; ; ; {0};{1}" , i , file.ResponseWave[i]) ;
                }
            }
        }

        /// <summary>
        /// Each line is a label cell and a value cell split by a semicolon. It carries the same
        /// settings as GetFileTextHeader.
        /// </summary>
        private void DumpCSVHeader(Astd3BumpDeviceDataFile file, TextWriter dumpTextWriter)
		{
			dumpTextWriter.WriteLine(" Имя агрегата:;" + file.MachineName );
			dumpTextWriter.WriteLine(	" ID агрегата:;" + file.MachineID );
			dumpTextWriter.WriteLine( " Имя точки:;" + file.PointName );
			dumpTextWriter.WriteLine(	" GUID точки:;" +file.PointID );
			dumpTextWriter.WriteLine(	" Время начала сбора:;" +file.MeashurmentTime );
			dumpTextWriter.WriteLine(	" Верхняя частота сбора:;"+file.HighFreq );
			dumpTextWriter.WriteLine(	" Нижняя частота сбора:;"+ file.LowFreq );
			dumpTextWriter.WriteLine(	" Количество линий спектра до верхней частоы:; " +  file.SpectrumLinesToHighFreq );
			dumpTextWriter.WriteLine(	" Количество отсчетов волны:; "+file.WaveSamples);
			dumpTextWriter.WriteLine(	" Единица измерения отклика:;" + UnitTypeStr(file.UnitType) );
            dumpTextWriter.Write(" Тип усреднения:;");
            switch (file.AverageType)
            {
                case AverageTypes.AtLinear:
                    dumpTextWriter.WriteLine("Линейное");
                    break;
                case AverageTypes.AtExponential:
                    dumpTextWriter.WriteLine("Экспоненциальное");
                    break;
                case AverageTypes.AtPeakHold:
                    dumpTextWriter.WriteLine("Запоминание Пика");
                    break;
            }
			dumpTextWriter.WriteLine(	" Количество усреднений:;" + file.AverageCount );
			// The hammer threshold and hammer sensitivity lines appear only when hammer data was
			// recorded.
			if (file.HasHummerData)
				dumpTextWriter.WriteLine(" Молоток:; использовался" );
			else
				dumpTextWriter.WriteLine(" Молоток:; не использовался");
			dumpTextWriter.Write(" Порог запуска по отклику:;" + file.ResponseThreashold +" " );
		    dumpTextWriter.WriteLine(	UnitTypeStr(file.UnitType)  );

            if (file.HasHummerData)
				dumpTextWriter.WriteLine(" Порог запуска по молотку;" + file.HummerThreashold +" mV/N" );
            
			dumpTextWriter.Write(" Чувствительность канала отклика:;"+ file.ResponseTrsSensitivity +" "  );
			dumpTextWriter.WriteLine(	TrsUnitTypeStr(file.UnitType) );

            if (file.HasHummerData)
				dumpTextWriter.WriteLine(" Чувствительность канала молотка:;" + file.HummerTrsSensitivity + " mV/N");
					
		}

        /// <summary>
        /// The {0,18:000.0000} format right-aligns each value in 18 characters with at least three
        /// integer digits and four decimals. For example, 2.5 becomes "002.5000" padded with
        /// spaces.
        /// </summary>
        private void DumpBaseData(Astd3BumpDeviceDataFile file, TextWriter dumpTextWriter)
        {
            float freq=0;
            float freqStep = file.HighFreq/file.SpectrumLinesToHighFreq;

            String str = " ";

            dumpTextWriter.Write("Lines           Frequency        SpectrumAmpl      SpectrumPhase        "); 
            if (file.HasHummerData)
                dumpTextWriter.Write("Samples         Responce          Hummer");
            else
                dumpTextWriter.Write("Samples         Responce");

            dumpTextWriter.WriteLine();

            for (int i = 0 ; i < file.SpectrumAmpl.Length ;i++)
            {
                str = " ";
                // Width 2 is narrower than the three digits that 000 forces, so indexes print with
                // at least three digits, for example 7 as "007".
                str += String.Format("{0,2:000}" , i  );
                str += " ";
                str += String.Format("{0,18:000.0000}" , freq);
                str += " ";
                str += String.Format("{0,18:000.0000}" , file.SpectrumAmpl[i] );
                str += " ";
                str += String.Format("{0,18:000.0000}" , file.SpectrumPhase[i]);
                str += " ";
                str += String.Format("{0,16:000}" , i );
                str += " ";
                str += String.Format("{0,18:000.0000}" , file.ResponseWave[i]);
                if (file.HasHummerData)
                {
                    str += " " ;
                    str+= String.Format("{0,18:000.0000}" , file.HummerWave[i]);
                }
                dumpTextWriter.WriteLine(str);

                freq +=  freqStep;
            }
            for (int i = file.SpectrumAmpl.Length ; i < file.ResponseWave.Length ; i++)
            {
                str = " " ;
                // Width 77 lines the index up with the Samples column of the full rows. There the
                // 16-wide index ends at column 1+3+1+18+1+18+1+18+1+16 = 78, the same as 1 + 77
                // here, as long as line indexes stay below 1000.
                str += String.Format("{0,77:000}" , i);
                str += " ";
                str += String.Format("{0,18:000.0000}" , file.ResponseWave[i]);
                if (file.HasHummerData)
                {
                    str += " " ;
                    str+= String.Format("{0,18:000.0000}" , file.HummerWave[i]);
                }
                dumpTextWriter.WriteLine(str);
            }

        }

        /// <summary>
        /// Сформировать Заголовок описывающий файл
        /// </summary>
        /// <param name="file">файл</param>
        /// <returns>строка Заголовка</returns>
        public static String GetFileTextHeader(Astd3BumpDeviceDataFile file)
        {
            StringBuilder sb = new StringBuilder(10000);
            sb.AppendLine(" Имя агрегата: " + file.MachineName);
            sb.AppendLine(" ID агрегата: " + file.MachineID);
            sb.AppendLine(" Имя точки: " + file.PointName);
            sb.AppendLine(" GUID точки: " + file.PointID);
            sb.AppendLine(" Время начала сбора: " + file.MeashurmentTime);
            sb.AppendLine(" Верхняя частота сбора: " + file.HighFreq);
            sb.AppendLine(" Нижняя частота сбора: " + file.LowFreq);
            sb.AppendLine(" Количество линий спектра до верхней частоты: " + file.SpectrumLinesToHighFreq);
            sb.AppendLine(" Количество отсчетов волны: " + file.WaveSamples);
            sb.AppendLine(" Единица измерения отклика: " + UnitTypeStr(file.UnitType));
            sb.Append(" Тип усреднения: ");
            switch (file.AverageType)
            {
                case AverageTypes.AtLinear:
                    sb.AppendLine("Линейное");
                    break;
                case AverageTypes.AtExponential:
                    sb.AppendLine("Экспоненциальное");
                    break;
                case AverageTypes.AtPeakHold:
                    sb.AppendLine("Запоминание Пика");
                    break;
            }
            sb.AppendLine(" Количество усреднений: " + file.AverageCount);
            if (file.HasHummerData)
                sb.AppendLine(" Молоток: использовался");
            else
                sb.AppendLine(" Молоток: не использовался");
            sb.Append(" Порог запуска по отклику: " + file.ResponseThreashold + " ");
            sb.Append(UnitTypeStr(file.UnitType));
            sb.AppendLine();
            if (file.HasHummerData)
                sb.AppendLine(" Порог запуска по молотку: " + file.HummerThreashold + " N");
            sb.Append(" Чувствительность канала отклика: " + file.ResponseTrsSensitivity + " ");
            sb.Append(TrsUnitTypeStr(file.UnitType));
            sb.AppendLine();
            if (file.HasHummerData)
                sb.AppendLine(" Чувствительность канала молотка: " + file.HummerTrsSensitivity + " mV/N");
            return sb.ToString();
        }

        /// <summary>
        /// Gives the unit of the channel sensitivity, in millivolts per unit of the response
        /// measurement. Any value not listed yields "Undefined " followed by the enum's text.
        /// </summary>
        private static String TrsUnitTypeStr(UnitTypes UnitType)
		{
            string result = "";
            switch (UnitType)
            {
                case UnitTypes.UTAcceleration:
				result = "mV/(m/s2)";
				break;
                case UnitTypes.UTVelocity:
				result="mV/(mm/s)";
				break;
                case UnitTypes.UTDisplacement:
				result="mV/μm";
				break;
                case UnitTypes.UTArbitrary:
				result="mV/mV";
				break;
                case UnitTypes.UTAccG:
				result="mV/g";
				break;
                case UnitTypes.UTVelocIn:
				result="mV/(in/s)";
				break;
                case UnitTypes.UTDisplMils:
                result = " mV/mils";
				break;
			default:
                result = "Undefined " +UnitType;
				break;
			
			}
			return result;
		}

		
		/// <summary>
		/// Gives the unit of the response channel itself, used for the unit line and for the
		/// response trigger threshold.
		/// </summary>
		private static String UnitTypeStr(UnitTypes UnitType)
		{
			string result="";
			switch (UnitType )
			{
                case UnitTypes.UTAcceleration:
				result="m/s2";
				break;
                case UnitTypes.UTVelocity:
				result="mm/s";
				break;
                case UnitTypes.UTDisplacement:
				result="mkm";
				break;
                case UnitTypes.UTArbitrary:
				result="mV";
				break;
                case UnitTypes.UTAccG:
				result="g";
				break;
                case UnitTypes.UTVelocIn:
				result="in/s";
				break;
                case UnitTypes.UTDisplMils:
				result="mils";
				break;
			default:
				result  ="Undefined " + UnitType;
				break;
			}

			return result;
		}
    }
	#endregion
}
