namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for a single scalar parameter measured at a point, sharing point information
    /// with waveforms and spectra.
    /// </summary>
    [ComVisible(true)]
    [Guid("3A14F045-F1EC-4122-90C0-080276D8D20D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IParameterRaw
    {
        /// <summary>
        /// Общая для осциллограмм и спектров информация о точке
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
        /// Значение параметра
        /// </summary>
        float Value
        {
            // Interpreted in the unit given by MeasureUnitType and MeasureUnitName.
            get;
        }

        /// <summary>
        /// Единицы измерения
        /// </summary>
        string MeasureUnitName
        {
            get;
        }
    }
}
