namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for one spectrum header. As with the other IUnknown interfaces, member order
    /// is the binary contract.
    /// </summary>
    [ComVisible(true)]
    [Guid("8DDA4ADC-04E1-4afa-BF7A-06672DAAE0DD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpectrumRaw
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
        /// Тип спектра (3 - Ускорения, 4 - Skf GS Recommended Defect)
        /// </summary>
        short SpectrumType
        {
            // Signed short here while most codes are UInt16, so marshalled type differs from the
            // similar fields.
            get;
        }

        /// <summary>
        /// Верхняя частота, Гц
        /// </summary>
        float HighFreq
        {
            get;
        }

        /// <summary>
        /// Нижняя частота, Гц
        /// </summary>
        float LowFreq
        {
            get;
        }

        /// <summary>
        /// Разрешение, v
        /// </summary>
        UInt16 Lines
        {
            get;
        }

        /// <summary>
        /// Верхняя граница частотного диапазона системы, Гц
        /// </summary>
        float HighFreqSys
        {
            get;
        }

        /// <summary>
        /// Нижняя граница частотного диапазона системы, Гц
        /// </summary>
        float LowFreqSys
        {
            get;
        }

        /// <summary>
        /// Разрешение системы
        /// </summary>
        UInt16 LinesSys
        {
            get;
        }

        /// <summary>
        /// Тип окна преобразования Фурье, 1 - Хэннинга
        /// </summary>
        UInt16 WindowType
        {
            get;
        }

        /// <summary>
        /// Флаг спектра ( 0 - одиночный, 1 - записан в таблицу усреднений)
        /// </summary>
        UInt16 Flag
        {
            get;
        }

        /// <summary>
        /// Общий уровень
        /// </summary>
        float Mean
        {
            get;
        }

        /// <summary>
        /// Идентификатор набора полос
        /// </summary>
        UInt16 BandSetId
        {
            get;
        }

        /// <summary>
        /// Ширина полосы по интегрированию
        /// </summary>
        float BandWidth
        {
            get;
        }

        /// <summary>
        /// Перекрытие соседних полос интегрирования в долях ширины полосы (не применимое значение - -1.0)
        /// </summary>
        float BandOverlap
        {
            // Minus one marks the overlap as not applicable; check for it before using the value
            // as a fraction.
            get;
        }

        /// <summary>
        /// Тип усреднения (0xFF - без усреднения)
        /// </summary>
        UInt16 AverageType
        {
            // 0xFF means no averaging; AverageNumber is then not a count of averaged spectra.
            get;
        }

        /// <summary>
        /// Количество спектров, осциллограмм, полос в таблице усреднений. Спектры усреднены по ДПФ, осциллограммы - свернуты по времени, полосы - по выбранному типу усреднения. При расчете ошибки случ определяет число степеней свободы.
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
        /// Минимальное значение амплитуды спектра
        /// </summary>
        float MinValue
        {
            get;
        }

        /// <summary>
        /// Максимальное значение амплитуды спектра
        /// </summary>
        float MaxValue
        {
            get;
        }

        /// <summary>
        /// Amplitude compression coefficients for this spectrum, matching the pair exposed on
        /// waveforms and data sets.
        /// </summary>
        float CoeffA
        {
            get;
        }

        float CoeffB
        {
            get;
        }

        /// <summary>
        /// Смещение в .trn-файле до данных текущего спектра
        /// </summary>
        UInt32 DataPosition
        {
            // Byte offset into the .trn file where this spectrum's data starts.
            get;
        }

        /// <summary>
        /// Количество информационных полей, связанных с крепежом
        /// </summary>
        UInt16 RotationFreqCount
        {
            get;
        }

        /// <summary>
        /// Информационное поле, связанное с крепежом
        /// </summary>
        ROTATION_FREQ_DATA RotationFreqInfo(UInt16 Idx);


        string MeasureUnitName { get; }
    }
}
