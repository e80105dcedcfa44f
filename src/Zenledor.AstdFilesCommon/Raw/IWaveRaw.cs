namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for one waveform header. Vtable layout follows member order, so add members
    /// only at the end with a new Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("81DF515B-934E-4da3-8C1B-883A0CF2DBE3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWaveRaw
    {
        /// <summary>
        /// Информация о главной точке
        /// </summary>
        IPointRaw PointRaw
        {
            get;
        }

        /// <summary>
        /// Тип ОЕИ
        /// </summary>
        UnitTypes MeasureUnitType
        {
            get;
        }

        /// <summary>
        /// Максимальная частота сигнала, Гц
        /// </summary>
        float MaxWaveFreq
        {
            get;
        }

        /// <summary>
        /// Количество отсчетов в сигнале
        /// </summary>
        UInt32 WaveSamples
        {
            get;
        }

        /// <summary>
        /// Максимальная частота, записанного сигнала, Гц
        /// </summary>
        float MaxWaveFreqSys
        {
            // The Sys values describe what was recorded, while MaxWaveFreq and WaveSamples
            // describe the requested signal; they may differ.
            get;
        }

        /// <summary>
        /// Количество записанных отсчетов
        /// </summary>
        UInt32 WaveSamplesSys
        {
            get;
        }

        /// <summary>
        /// Тип усреднения (0xFF - без усреднения)
        /// </summary>
        short AverageType
        {
            // Signed short though the same field in ISpectrumRaw is UInt16; 0xFF means no
            // averaging.
            get;
        }

        /// <summary>
        /// Количество сигналов, усредненных в таблице усреднений
        /// </summary>
        UInt16 AverageNumber
        {
            get;
        }

        /// <summary>
        /// Текущее затухание узла подготовки сигнала 
        /// </summary>
        float Attenuation
        {
            get;
        }

        /// <summary>
        /// Тип синхронного усреднения
        /// </summary>
        UInt16 AverageSyncType
        {
            get;
        }

        /// <summary>
        /// Минимальное значение амплитуды осциллограммы, м/с2
        /// </summary>
        float MinValueConf
        {
            // Unit is stated as m/s2 regardless of MeasureUnitType.
            get;
        }

        /// <summary>
        /// Максимальное значение амплитуды осциллограммы, м/с2
        /// </summary>
        float MaxValueConf
        {
            get;
        }

        /// <summary>
        /// Первый коэффициент сжатия данных по амплитуде
        /// </summary>
        float CoeffA
        {
            get;
        }

        /// <summary>
        /// Второй коэффициент сжатия данных по амплитуде
        /// </summary>
        float CoeffB
        {
            get;
        }

        /// <summary>
        /// Идентификатор данных текущей осциллограммы
        /// </summary>
        UInt32 DataSetID
        {
            // Identifier used to find the data set holding this waveform's samples.
            get;
        }

        /// <summary>
        /// Количество данных дополнительного синхронного сигнала
        /// </summary>
        UInt16 SincDataSets
        {
            get;
        }

        /// <summary>
        /// Количество элементов в с идентификатором Idx
        /// </summary>
        UInt16 SincDataSetPointNum(UInt16 Idx);

        /// <summary>
        /// Идентификатор данных дополнительного синхронного сигнала с номером Idx
        /// </summary>
        UInt32 SincDataSetID(UInt16 Idx);

        string MeasureUnitName { get; }
    }
}
