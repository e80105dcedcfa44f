namespace Zenledor.AstdFilesCommon.Raw
{
    using System;
    // ReSharper disable once UnusedImport
    using System.Runtime.InteropServices;


    using Zenledor.DomainObjects;

    /// <summary>
    /// COM interface for one band record. InterfaceIsIUnknown gives clients vtable-only binding, so
    /// members must not be reordered, inserted or removed without a new Guid, or compiled clients
    /// call the wrong slot.
    /// </summary>
    [ComVisible(true)]
    [Guid("393A38BB-9E71-4269-A235-CE0782218174")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBandRaw
    {
        /// <summary>
        /// Информация о главной точке
        /// </summary>
        IPointRaw PointRaw
        {
            get;
        }

        /// <summary>
        /// Идентификатор полосы
        /// </summary>
        UInt16 BandID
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
        /// Тип полосы (0 - октавная, 1 - третьоктавная, 4 - OBD1/3 октавная, OBD1/12 октавная бэндрипорт)
        /// </summary>
        UInt16 Type
        {
            // Raw code kept as UInt16 rather than an enum, so values outside the documented list
            // pass through to clients unchanged.
            get;
        }

        /// <summary>
        /// Сквозной номер периодической точки для Тахоопорных измерений
        /// </summary>
        UInt16 TachoPointNumber
        {
            get;
        }

        /// <summary>
        /// Среднегеометрическая частота октавной/третьоктавной полосы, Гц
        /// </summary>
        float CentralFreq
        {
            get;
        }

        /// <summary>
        /// Порядковый номер октавной/третьоктавной полосы
        /// </summary>
        UInt16 Code
        {
            get;
        }

        /// <summary>
        /// Нижняя частота октавной/третьоктавной полосы, Гц
        /// </summary>
        float LowRange
        {
            get;
        }

        /// <summary>
        /// Верхняя частота октавной/третьоктавной полосы, Гц
        /// </summary>
        float HighRange
        {
            get;
        }

        /// <summary>
        /// Уровень в октавной/третьоктавной полосе
        /// </summary>
        /// <remarks>Type == 4</remarks>
        float Value
        {
            // Per the existing remark, filled for Type 4 bands; octave and third-octave levels may
            // be carried elsewhere.
            get;
        }

        /// <summary>
        /// Поле флагов измерений
        /// </summary>
        /// <remarks>Type == 4 Android</remarks>
        UInt16 Flags
        {
            get;
        }

        /// <summary>
        /// Тип расчетной величины, см. таблицу
        /// </summary>
        ValueTypes CalcValueType
        {
            get;
        }

        /// <summary>
        /// Индексы связанных октавных полос
        /// </summary>
        /// <remarks>Type == 1</remarks>
        IRelativeBandsRaw RelativeBandsRaw
        {
            // Only meaningful when Type is 1 per the existing remark; for other band types clients
            // should not rely on its contents.
            get;
        }

        /// <summary>
        /// Фазовая информация
        /// </summary>
        /// <remarks>Type == 1</remarks>
        IPhaseRaw PhaseRaw
        {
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
