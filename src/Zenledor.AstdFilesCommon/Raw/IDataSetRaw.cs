namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    /// <summary>
    /// COM view of one block of samples. The DataFormat value selects which Data overload holds the
    /// samples, so clients must read DataFormat before choosing an overload.
    /// </summary>
    [ComVisible(true)]
    [Guid("C6A5F4E0-94F9-49fa-81E9-5E2708CA30BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDataSetRaw
    {
        /// <summary>
        /// Формат данных, <see href="DataFormats"/>
        /// </summary>
        UInt32 DataFormat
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
        /// Количество элементов
        /// </summary>
        UInt32 Length
        {
            // Element count of the sample block; expected to match the array returned by the Data
            // overload valid for this DataFormat.
            get;
        }

        /// <summary>
        /// Получить Сжатые, Виброускорение, Общий уровень, Lw
        /// </summary>
        /// <remarks>DataFormat = {1,2,3,7}</remarks>
        void Data(out UInt16[] subject);

        /// <summary>
        /// Сжатые, Виброскорость, Виброперемещение, Mean
        /// </summary>
        /// <remarks>DataFormat = {0,4,5,6}</remarks>
        void Data(out float[] subject);
    }
}
