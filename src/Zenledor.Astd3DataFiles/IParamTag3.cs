namespace Zenledor.Astd3DataFiles {

    using System;                           // Управляемые типы framework
    using System.Runtime.InteropServices;   // IUnknown interface support

	using Zenledor.DomainObjects;			// Tag1

    /// <summary>
    /// Интерфейс для тега параметра
    /// </summary>
    [Guid("B327248D-A8CA-45d6-9EC8-58A872EA5C3C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IParamTag3 {
        /// <summary>
        /// 64-битный уникальный идентификатор параметра
        /// </summary>
        Tag1 Tag64 { get; }  

        /// <summary>
        /// Контрольная сумма CRC32 (ASTD3TREND.TAG.ASTDTAG.CRC32)
        /// </summary>
        uint CRC32 { get; }

        /// <summary>
        /// Метка времени начала записи
        /// </summary>
        DateTime BeginTime { get; set; }

        /// <summary>
        /// Метка времени конца записи
        /// </summary>
        DateTime EndTime { get; }
        
        /// <summary>
        /// Минимальное значение для тега параметра
        /// </summary>
        double MinValue { get; set; }

        /// <summary>
        /// Максимальное значение для тега параметра
        /// </summary>
        double MaxValue { get; set; }

        /// <summary>
        /// Тег метки времени для тегов с типом AS_DATETIME_UTC.
        /// Структура ASTDTAG. Если флаг ASTDTAG.wFlags = TDT_FLAG_TIME, то идентификатор тега метки времени ASTDTAG.dwuiParam.dw64ParameterTag. 
        /// </summary>
        Tag1 TimeTag { get; set; }
    }
}
