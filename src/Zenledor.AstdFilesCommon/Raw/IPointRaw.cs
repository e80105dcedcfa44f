namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using Zenledor.DomainObjects;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Point header shared by bands, spectra, waveforms and parameters. Vtable layout is fixed by
    /// member order, so changes need a new Guid.
    /// </summary>
    [ComVisible(true)]
    [Guid("86FFBB5F-0E14-4eb3-AC2B-632EFDBC5614")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPointRaw
    {
        /// <summary>
        /// Идентификатор объекта, от которого была выполнена регистрация точки
        /// </summary>
        UInt16 MachineID
        {
            get;
        }

        /// <summary>
        /// Сквозной номер точки
        /// </summary>
        UInt16 PointNumber
        {
            get;
        }

        /// <summary>
        /// Направление измерений
        /// </summary>
        DirectionTypes MeasureDirectionType
        {
            get;
        }

        /// <summary>
        /// Дата измерения
        /// </summary>
        DateTime MeasureTime
        {
            get;
        }

        /// <summary>
        /// Значение первого бита поля достоверности сигнала
        /// </summary>
        ValidityDataTypes DataValidity
        {
            // Reflects only the first bit of the validity field; other bits are not exposed here.
            get;
        }

        /// <summary>
        /// Сообщение на языке обследуемого объекта, определяющее направление измерений
        /// </summary>
        string MeasureDirectionName
        {
            // Text is in the language of the inspected machine, not the client's locale.
            get;
        }

        /// <summary>
        /// Название точки
        /// </summary>
        string PointName
        {
            get;
        }
    }
}
