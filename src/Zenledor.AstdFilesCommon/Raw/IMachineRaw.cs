namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for one inspected machine. Member order fixes the vtable layout for IUnknown
    /// clients, so new members go only at the end and need a new Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("3B558AFE-D35E-4808-84DD-2F44623D8481")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMachineRaw
    {
        /// <summary>
        /// Дата начала обследования
        /// </summary>
        DateTime BeginInspectionTime
        {
            get;
        }

        /// <summary>
        /// Дата окончания обследования
        /// </summary>
        DateTime EndInspectionTime
        {
            get;
        }

        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        UInt16 MachineID
        {
            get;
        }

        /// <summary>
        /// Статус обследования объекта
        /// </summary>
        UInt16 InspectionStatus
        {
            // Numeric status; InspectionStatusDesc carries the matching text, so clients should
            // show the description rather than map codes themselves.
            get;
        }

        /// <summary>
        /// Статус соединения с объектом
        /// </summary>
        UInt16 DeviceConnectionStatus
        {
            get;
        }

        /// <summary>
        /// Режим обработки точек
        /// </summary>
        MachineRegimeTypes RegimeType
        {
            get;
        }

        /// <summary>
        /// Lower bound of the integer range used for waveform samples, paired with MaxIntWaveValue;
        /// scaling to physical units depends on both.
        /// </summary>
        int MinIntWaveValue
        {
            get;
        }

        int MaxIntWaveValue
        {
            get;
        }

        /// <summary>
        /// Integer range for spectrum samples, separate from the waveform range, so the two are not
        /// interchangeable.
        /// </summary>
        int MinIntSpectrumValue
        {
            get;
        }

        int MaxIntSpectrumValue
        {
            get;
        }

        /// <summary>
        /// Название объекта
        /// </summary>
        string MachineName
        {
            get;
        }

        /// <summary>
        /// Сообщение о статусе обследования
        /// </summary>
        string InspectionStatusDesc
        {
            get;
        }

        /// <summary>
        /// Сообщение о статусе связи с объектом
        /// </summary>
        string ConnectionStatusDesc
        {
            get;
        }

        /// <summary>
        /// Сообщение о режиме обработки точек
        /// </summary>
        string RegimeDesc
        {
            get;
        }
    }
}
