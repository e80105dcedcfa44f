namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;

    using Zenledor.DomainObjects;

    /// <summary>
    /// Phase attached to a band; returned through IBandRaw.PhaseRaw for Type 1 bands.
    /// </summary>
    [ComVisible(true)]
    [Guid("E8CCA8E8-97A5-494a-A167-377FB32E7386")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPhaseRaw
    {
        /// <summary>
        /// Тип ОЕИ
        /// </summary>
        UnitTypes MeasureUnitType
        {
            get;
        }

        /// <summary>
        /// Фаза
        /// </summary>
        float Value
        {
            get;
        }

        /// <summary>
        /// Единицы измерения фазы (может отсутствовать)
        /// </summary>
        string MeasureUnitName
        {
            // May be absent per the existing note, so clients must handle a null or empty string.
            get;
        }
    }
}
