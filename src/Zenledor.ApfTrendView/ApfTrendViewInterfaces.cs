/*
 * Declares the public contract of the trend viewer as two groups of interfaces. The first is a
 * COM-visible object surface reached through IApfTrendViewObject, whose sub-interfaces cover
 * start-up, algorithm, configuration, property, storage and data settings. The second serves the
 * trends-view program, where IApftvo_TrendsView hands out init, manager, property, UI,
 * reference-table, style and event facets. Many property interfaces inherit IApftvo_Update; in the
 * models shown, setters only stage values, and Commit applies them and raises change
 * notifications. The internal interfaces carry converted data, settings storages and the
 * before/after update events between models, while each Guid attribute gives a COM-visible type a
 * fixed identity that COM clients bind to.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenledor.ApfTrendView
{
    #region Object Interfaces

    /// <summary>
    /// Основной интерфейс объекта визуализации трендов.
    /// </summary>
    [ComVisible(true), Guid("2BFE55C3-4746-4185-85C1-CE78B18C9364")]
    public interface IApfTrendViewObject
    {
        /// <summary>Начальные свойства.</summary>
        IApftvo_Init Init { get; }
        /// <summary>Параметры алгоритмов.</summary>
        IApftvo_Algorithm Algorithm { get; }
        /// <summary>Конфигурация.</summary>
        IApftvo_Configuration Configuration { get; }
        /// <summary>Видимые разработчиком свойства.</summary>
        IApftvo_ViewProp ViewProp { get; }
        /// <summary>Видимые пользователем свойства.</summary>
        IApftvo_UserProp UserProp { get; }
        /// <summary>Хранилище свойств.</summary>
        IApftvo_PropStorage PropStorage { get; }
        /// <summary>Данные.</summary>
        IApftvo_Data Data { get; }
        /// <summary>Состояние данных.</summary>
        IApftvo_DataState DataState { get; }

        /// <summary>Завершение работы объекта.</summary>
        void ShutDown();
    }

    /// <summary>
    /// Управление видимостью дополнительных линий.
    /// </summary>
    [ComVisible(true), Guid("1454DD75-C41A-4fd9-B336-618372AA409F")]
    public interface IApftvo_AdditionalLinesShowing
    {
        /// <summary>
        /// Each call switches one kind of auxiliary drawing on or off on its own. No getter is
        /// declared, so a caller that needs the current state has to keep its own copy.
        /// </summary>
        void SetLevelLinesVisible(bool visible);
        void SetTrendApproximationLineVisible(bool visible);
        void SetTrendPrognosisLineVisible(bool visible);
        void SetTrackBaseVectorVisible(bool visible);
        void SetTrackDispersionCircleVisible(bool visible);
        void SetTrackDifferentialVectorVisible(bool visible);
        void SetTrackAutoLabelsVisible(bool visible);
    }

    /// <summary>
    /// Параметры алгоритмов.
    /// </summary>
    [ComVisible(true), Guid("EFC785C6-2EBA-4a37-9B81-4AECCABF437E")]
    public interface IApftvo_Algorithm
    {
        /// <summary>
        /// A single algorithm switch. Unlike the configuration, data and init interfaces, this one
        /// does not inherit IApftvo_Update, so it declares no Commit.
        /// </summary>
        bool UseStopwaySearch { get; set; }
    }

    /// <summary>
    /// Свойства осей.
    /// </summary>
    [ComVisible(true), Guid("CE08DF2F-4B61-4894-97E0-881D8207D1CD")]
    public interface IApftvo_AxisProp
    {
        /// <summary>
        /// These are write-only setters, and nothing here reads the values back.
        /// IApftvo_TrendsViewAxisProp exposes the same settings as get/set properties, plus a
        /// scaling colour and an inherited Commit.
        /// </summary>
        void SetColor(Color color);
        void SetTextColor(Color color);
        void SetTextHeight(int height);
    }

    /// <summary>
    /// Конфигурация объекта.
    /// </summary>
    [ComVisible(true), Guid("6457F40F-9282-4d2d-A64B-2482A120A229")]
    public interface IApftvo_Configuration : IApftvo_Update
    {
        /// <summary>
        /// Toolbars, Fonts and TrendArgZoneProp are get-only sub-objects that are edited in place.
        /// The scalar list, trend and drag-drop settings below sit directly on this interface, and
        /// Commit comes from IApftvo_Update.
        /// </summary>
        IApftvo_Toolbars Toolbars { get; }
        IApftvo_Fonts Fonts { get; }
        IApftvo_TrendArgZoneProp TrendArgZoneProp { get; }
        int ListMinHeight { get; set; }
        int ListMinWidth { get; set; }
        bool ListBottom { get; set; }
        bool ShowCheckBoxes { get; set; }
        bool TrendAllowSetLimits { get; set; }
        int TrendDataLength { get; set; }
        bool EnableDragDrop { get; set; }
    }

    /// <summary>
    /// Передача преобразованных данных в режимы визуализации.
    /// </summary>
    internal interface IApftvo_ConvertedData
    {
        /// <summary>
        /// Internal channel that pushes already converted data into the display modes. The setters
        /// are grouped by the four modes listed in ApftvoView: time dependence, frequency
        /// dependence, stationary track and dynamic track.
        /// </summary>
        void SetParameterDependenceFromTime(ASTD_TrendsView.IOLEFamilyData data);
        void SetActiveTimeRange(KeyValuePair<DateTime, DateTime> data);
        void SetCursorPosition(int data);
        void SetParametersForDependenceFromFreq(ICollection<uint> data);
        void SetParameterDependenceFromFreq(ASTD_TrendsView.IOLEFamilyData data);
        void SetParametersForStationaryTrack(ICollection<uint> data);
        void SetStationaryTrackParamProp(VO_DomainObjects.IAstdDict_ParamProp data);
        void SetStationaryTrackParamCustomProp(object data);
        /// <summary>
        /// The stationary track receives an array of track data, while SetDynamicTrack below takes
        /// a single item.
        /// </summary>
        void SetStationaryTrack(VO_DomainObjects.IAstdDict_TrackData[] data);
        void SetDynamicTrackActiveTimeRange(KeyValuePair<DateTime, DateTime> data);
        void SetParametersForDynamicTrack(ICollection<uint> data);
        void SetDynamicTrackParamProp(VO_DomainObjects.IAstdDict_ParamProp data);
        void SetDynamicTrack(VO_DomainObjects.IAstdDict_TrackData data);
    }

    /// <summary>
    /// Данные объекта.
    /// </summary>
    [ComVisible(true), Guid("FDDBCDB0-965F-4358-AA5C-966AAA4DF531")]
    public interface IApftvo_Data : IApftvo_Update
    {
        /// <summary>
        /// FamilyData can be replaced through its setter or emptied through Clear, and Commit is
        /// inherited from IApftvo_Update as for the configuration.
        /// </summary>
        IApftvFamilyData FamilyData { get; set; }
        void Clear();
    }

    /// <summary>
    /// Состояние данных: текущий интервал времени и положение курсора.
    /// </summary>
    [ComVisible(true), Guid("93822DE5-11BA-4ebd-B46E-71A3F9EC87DD")]
    public interface IApftvo_DataState
    {
        /// <summary>
        /// The delegate types of both events take only the event-args object and no sender, unlike
        /// the TrendsView delegates. A handler therefore cannot learn from its arguments which
        /// object raised the event.
        /// </summary>
        event ApftvoCurrentTimeRangeChangedDelegate CurrentTimeRangeChanged;
        /// <summary>
        /// Begin and end come back as two out parameters, and SetCurrentTimeRange takes them in the
        /// same order.
        /// </summary>
        void GetCurrentTimeRange(out DateTime begin, out DateTime end);
        void SetCurrentTimeRange(DateTime begin, DateTime end);
        event ApftvoCursorPositionChangedDelegate CursorPositionChanged;
        /// <summary>
        /// The cursor position can be read here as an index but not set. The internal
        /// IApftvo_ConvertedData.SetCursorPosition is the only cursor setter declared among these
        /// interfaces.
        /// </summary>
        void GetCursorPosition(out int index);
    }

    /// <summary>
    /// Шрифты.
    /// </summary>
    [ComVisible(true), Guid("D3223105-EC33-4589-974B-071926581D69")]
    public interface IApftvo_Fonts
    {
        Font DataValueFont { get; set; }
        Font DataNameFont { get; set; }
        Font TrendUnitFont { get; set; }
        Font TrendArgZoneFont { get; set; }
    }

    /// <summary>
    /// Свойства графика.
    /// </summary>
    [ComVisible(true), Guid("F4253762-8A13-4739-B331-45A0502E6FED")]
    public interface IApftvo_GraphProp
    {
        /// <summary>
        /// Groups the pane, axis and line facets; each is get-only and is configured through its
        /// own Set methods.
        /// </summary>
        IApftvo_PaneProp PaneProp { get; }
        IApftvo_AxisProp AxisProp { get; }
        IApftvo_LineProp LineProp { get; }
    }

    /// <summary>
    /// Начальные свойства объекта.
    /// </summary>
    [ComVisible(true), Guid("CF1FD05A-E756-4c87-B95E-0181913143E0")]
    public interface IApftvo_Init : IApftvo_Update
    {
        /// <summary>
        /// Language is a ushort here, while IApftvo_TrendsViewInit.LanguageID is a write-only int.
        /// The two streams carry the initial user and view properties, the same split that
        /// IApftvo_PropStorage uses.
        /// </summary>
        ushort Language { get; set; }
        Stream UserPropStream { get; set; }
        Stream ViewPropStream { get; set; }
    }

    /// <summary>
    /// Задание хранилищ начальных настроек.
    /// </summary>
    internal interface IApftvo_InitPropSettingsStorage
    {
        /// <summary>
        /// Internal counterpart that hands the model its separate user and view settings storages.
        /// </summary>
        void SetUserPropStorage(Model.InitPropModel.UserPropSettingsStorage storage);
        void SetViewPropStorage(Model.InitPropModel.ViewPropSettingsStorage storage);
    }

    /// <summary>
    /// Свойства меток.
    /// </summary>
    [ComVisible(true), Guid("088E25F3-31CB-4304-9C40-99B7C3AA0FD1")]
    public interface IApftvo_LabelsProp
    {
        void SetDirection(bool vertical);
        void SetValueVisible(bool visible);
        void SetArgumentVisible(bool visible);
    }

    /// <summary>
    /// Свойства линий.
    /// </summary>
    [ComVisible(true), Guid("427213A4-5F9A-426d-AB96-B7D9337290DD")]
    public interface IApftvo_LineProp
    {
        /// <summary>
        /// Widths are ints and styles use the COM-visible ApftvoPenStyle enum, which runs from
        /// Solid 0 to DashDotDot 4. SetTrendColors and SetTrendStyles take arrays whose length the
        /// interface does not fix.
        /// </summary>
        void SetTrendApprLineWidth(int width);
        void SetTrendApprLineStyle(ApftvoPenStyle style);
        void SetTrendPrognosLineWidth(int width);
        void SetTrendPrognosLineStyle(ApftvoPenStyle style);
        void SetTrendLevelLineColor(Color color);
        void SetTrendLevelLineWidth(int width);
        void SetTrendLevelLineStyle(ApftvoPenStyle style);
        void SetTrendActiveWidth(int width);
        void SetTrendNonActiveWidth(int width);
        void SetTrendColors(Color[] colors);
        void SetTrendStyles(ApftvoPenStyle[] styles);
        void SetTrackNonActiveColor(Color color);
        void SetTrackActiveColor(Color color);
    }

    /// <summary>
    /// Свойства панели графика.
    /// </summary>
    [ComVisible(true), Guid("4F7EBB2C-725C-4e86-835D-FB2A6DC12DC3")]
    public interface IApftvo_PaneProp
    {
        void SetGridVisible(bool visible);
        void SetBackColor(Color color);
        void SetFrameColor(Color color);
    }

    /// <summary>
    /// Сохранение и загрузка свойств.
    /// </summary>
    [ComVisible(true), Guid("B33D4340-9943-41c6-A446-7911E7318926")]
    public interface IApftvo_PropStorage
    {
        /// <summary>
        /// User and view properties are saved and loaded separately, each through a caller-supplied
        /// Stream, which matches the UserPropStream and ViewPropStream split in IApftvo_Init.
        /// </summary>
        void SaveUserProp(Stream stream);
        void LoadUserProp(Stream stream);
        void SaveViewProp(Stream stream);
        void LoadViewProp(Stream stream);
    }

    /// <summary>
    /// Панели инструментов.
    /// </summary>
    [ComVisible(true), Guid("E7D1F8D3-EC83-4349-87DA-0813A6B53584")]
    public interface IApftvo_Toolbars
    {
        bool Visible { get; set; }
        /// <summary>
        /// Text placement uses ApftvoButtonTextStyle: None is 0, Right is 1 and Bottom is 2.
        /// </summary>
        ApftvoButtonTextStyle ButtonTextStyle { get; set; }
        bool ButtonLargeImages { get; set; }
    }

    /// <summary>
    /// Свойства зоны аргументов тренда.
    /// </summary>
    [ComVisible(true), Guid("6F943528-6910-4455-9138-AF478C820D72")]
    public interface IApftvo_TrendArgZoneProp
    {
        bool Visible { get; set; }
        Color TextColor { get; set; }
        Color BackColor { get; set; }
        bool BackColorTransparent { get; set; }
        string DateFormat { get; set; }
        string TimeFormat { get; set; }
        bool MSecVisible { get; set; }
    }

    /// <summary>
    /// Состояние параметров трендов.
    /// </summary>
    [ComVisible(true), Guid("60D274FF-1861-4576-8E08-801ACD5F845F")]
    public interface IApftvo_TrendsParameterState
    {
        /// <summary>
        /// Identifiers cross this interface as int[], and the active parameter name crosses as
        /// char[] rather than string.
        /// </summary>
        void InitTrendsParameterState(int[] unchId);
        void GetTrendsParameterState(out int[] unchId);
        void GetActiveParameterName(out char[] activeParam);
        void SetActiveParameter(char[] activeParam, bool bNameOnly);
    }

    /// <summary>
    /// Фиксация внесённых изменений.
    /// </summary>
    [ComVisible(true), Guid("9BF39C68-AC34-47eb-8870-DEDB11A7D961")]
    public interface IApftvo_Update
    {
        /// <summary>
        /// In the models shown, a property setter only stages a new value, and Commit promotes
        /// every staged value to current and raises each value's change event. Reading a property
        /// before Commit still returns the old value.
        /// </summary>
        void Commit();
    }

    /// <summary>
    /// События, сопровождающие фиксацию изменений.
    /// </summary>
    internal interface IApftvo_UpdateEvents
    {
        /// <summary>
        /// TrendsViewDevUserProp implements this interface. BeforeUpdate fires before staged values
        /// are accepted, and if a handler stores an exception in CancelReason, that exception is
        /// thrown and nothing is accepted. AfterUpdate fires only after acceptance succeeds.
        /// </summary>
        event EventHandler<CancelUpdateEventArgs> BeforeUpdate;
        event EventHandler<UpdateEventArgs> AfterUpdate;
    }

    #endregion Object Interfaces

    #region TrendsView Interfaces

    /// <summary>
    /// Программа визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsView
    {
        /// <summary>
        /// Entry point of the trends-view facet. Screen and printer each get their own instance of
        /// the same DevUserProp and ViewProp interfaces, while a single UserProp serves both.
        /// </summary>
        IApftvo_TrendsViewInit Init { get; }
        IApftvo_TrendsViewManager Manager { get; }
        IApftvo_TrendsViewUserProp UserProp { get; }
        IApftvo_TrendsViewDevUserProp ScreenUserProp { get; }
        IApftvo_TrendsViewDevUserProp PrinterUserProp { get; }
        IApftvo_TrendsViewViewProp ScreenViewProp { get; }
        IApftvo_TrendsViewViewProp PrinterViewProp { get; }
        IApftvo_TrendsViewUISetup UISetup { get; }
        IApftvo_TrendsViewRefTables RefTables { get; }
        IApftvo_TrendsViewValueStyles ValueStyles { get; }
        IApftvo_TrendsViewEvents Events { get; }
    }

    /// <summary>
    /// Свойства осей в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewAxisProp : IApftvo_Update
    {
        /// <summary>
        /// Get/set counterpart of IApftvo_AxisProp with an extra ScalingColor and the inherited
        /// Commit.
        /// </summary>
        Color AxisColor { get; set; }
        Color TextColor { get; set; }
        int TextHeight { get; set; }
        Color ScalingColor { get; set; }
    }

    /// <summary>
    /// Свойства курсора в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewCursorProp : IApftvo_Update
    {
        /// <summary>
        /// The three flags are independent. In TrendsViewCursorProp each setter is staged, and the
        /// getter shows the new value only after Commit.
        /// </summary>
        bool ShowCursor { get; set; }
        bool FixedCursor { get; set; }
        bool ShowCursorLabels { get; set; }
    }

    /// <summary>
    /// Форматы даты и времени в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewDateTimeProp : IApftvo_Update
    {
        string DateFormat { get; set; }
        string TimeFormat { get; set; }
        string DateTimeFormat { get; set; }
    }

    /// <summary>
    /// Зависящие от устройства пользовательские свойства.
    /// </summary>
    public interface IApftvo_TrendsViewDevUserProp : IApftvo_Update
    {
        /// <summary>
        /// This is the only device-dependent user setting. TrendsViewDevUserProp reads its starting
        /// value from the underlying control when it is initialised.
        /// </summary>
        int MaxCountAxeY { get; set; }
    }

    /// <summary>
    /// События программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewEvents
    {
        /// <summary>
        /// OpenView and CursorPositionChanged are events that pass a sender and args. SaveToCsv and
        /// SaveToExcel are plain delegate properties, so assigning one replaces the held delegate
        /// instead of adding to it as += on an event would.
        /// </summary>
        event Apftvo_TrendsViewOpenViewDelegate OpenView;
        event Apftvo_TrendsViewCursorPositionChangedDelegate CursorPositionChanged;
        Zenledor.Astd_TndDO.TrendsViewSaveToCsvDelegate SaveToCsv { get; set; }
        Zenledor.Astd_TndDO.TrendsViewSaveToExcelDelegate SaveToExcel { get; set; }
    }

    /// <summary>
    /// Инициализация программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewInit
    {
        /// <summary>
        /// This property is write-only and has no getter. TrendsViewInit passes the value straight
        /// to the control without waiting for any Commit, since this interface does not inherit
        /// IApftvo_Update.
        /// </summary>
        int LanguageID { set; }
    }

    /// <summary>
    /// Свойства меток в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewLabelProp : IApftvo_Update
    {
        Color TextColor { get; set; }
        Color BackColor { get; set; }
        bool Transparent { get; set; }
        int TextHeight { get; set; }
    }

    /// <summary>
    /// Компоновка панелей программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewLayout : IApftvo_Update
    {
        Zenledor.Astd_TndDO.TrendsViewPanelsLayout PanelsLayout { get; set; }
        bool ShowDiscreteTrends { get; set; }
        bool ShowHistogram { get; set; }
    }

    /// <summary>
    /// Свойства линий в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewLineProp : IApftvo_Update
    {
        /// <summary>
        /// GraphColor and GraphStyle are arrays, and the styles use
        /// System.Drawing.Drawing2D.DashStyle directly instead of ApftvoPenStyle. This interface
        /// carries no ComVisible attribute.
        /// </summary>
        Color[] GraphColor { get; set; }
        DashStyle[] GraphStyle { get; set; }
        Color CursorColor { get; set; }
        int GraphLineWidth { get; set; }
        int ActiveGraphLineWidth { get; set; }
    }

    /// <summary>
    /// Свойства списка трендов.
    /// </summary>
    public interface IApftvo_TrendsViewListBoxProp : IApftvo_Update
    {
        bool ShowUncheckedContinueTrends { get; set; }
        bool ShowUncheckedDiscreteTrends { get; set; }
    }

    /// <summary>
    /// Шрифты списка трендов.
    /// </summary>
    public interface IApftvo_TrendsViewListProp : IApftvo_Update
    {
        /// <summary>
        /// The fonts are write-only, so the current fonts cannot be read back through this
        /// interface.
        /// </summary>
        Font NameFont { set; }
        Font ValueFont { set; }
        Font UnitFont { set; }
    }

    /// <summary>
    /// Управление трендами в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewManager
    {
        /// <summary>
        /// Unlike IApftvo_DataState, argument ranges here are doubles rather than DateTime, and
        /// trend identifiers are uint.
        /// </summary>
        int MaxLongPrognosisDepth { get; set; }
        int MaxShortPrognosisDepth { get; set; }
        void SetTndViewDAO(Zenledor.Astd_TndDO.ITrendsViewDAO dataObject);
        void SetTrendsFamily(Apftvo_FamilyHeader header);
        void SetArgRange(double begin, double end);
        void GetArgRange(out double begin, out double end);
        bool GetArgRangeIsAll();
        void SetCurrentArgRange(double begin, double end);
        void GetCurrentArgRange(out double begin, out double end);
        void SetMaxArgRange(double value);
        void GetMaxArgRange(out double value);
        uint[] GetCurrentTrends();
        /// <summary>
        /// The active continuous and discrete trends are set and read together as one pair of ids.
        /// </summary>
        void SetActiveTrends(uint continueID, uint discreteID);
        void GetActiveTrends(out uint continueID, out uint discreteID);
        uint[] GetUncheckedTrends();
        void SetUncheckedTrends(uint[] trendIDs);
        void LoadExternalEventList(Zenledor.Astd_TndDO.TrendsViewExternalEvent[] events);
        void BeginUpdate();
        void EndUpdate();
    }

    /// <summary>
    /// Свойства панели в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewPaneProp : IApftvo_Update
    {
        bool VisibleGrid { get; set; }
        Color BackColor { get; set; }
        Color FrameColor { get; set; }
    }

    /// <summary>
    /// Справочные таблицы программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewRefTables
    {
        void LoadUnits(Zenledor.Astd_TndDO.TrendsViewRefTableItem[] items);
        /// <summary>
        /// Discrete reference tables are keyed by an int id, so each table is loaded by its own
        /// call.
        /// </summary>
        void LoadDiscreteRefTable(int id, Zenledor.Astd_TndDO.TrendsViewRefTableItem[] items);
        void LoadThresholdLabels(string highWarningLevel, string lowWarningLevel, string highAlarmLevel, string lowAlarmLevel);
    }

    /// <summary>
    /// Настройка пользовательского интерфейса программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewUISetup
    {
        void LoadImages(Zenledor.Astd_TndDO.TrendsViewImage imageID, Image img);
        void EnableMenuPrognosis(bool enabled);
        void EnableMenuExternalEvents(bool enabled);
        void EnableMenuDiscreteTrends(bool enabled);
        void EnableMenuHistogram(bool enabled);
        void EnableMenuExportCsv(bool enabled);
        void EnableMenuExportExcel(bool enabled);
        void SetSingleTrendLayout(bool single);
        void ShowCheckBoxes(bool show);
        void EnableHideUncheckedContinueTrends(bool enabled);
        void EnableHideUncheckedDiscreteTrends(bool enabled);
    }

    /// <summary>
    /// Пользовательские свойства программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewUserProp : IApftvo_Update
    {
        /// <summary>
        /// Each get-only sub-object has its own Commit, and this interface adds one more through
        /// IApftvo_Update.
        /// </summary>
        IApftvo_TrendsViewLayout Layout { get; }
        IApftvo_TrendsViewListBoxProp ListBox { get; }
        IApftvo_TrendsViewCursorProp Cursor { get; }
    }

    /// <summary>
    /// Стили значений в программе визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewValueStyles
    {
        void LoadValueStyles(Zenledor.Astd_TndDO.TrendsViewValueStyle[] items);
    }

    /// <summary>
    /// Видимые разработчиком свойства программы визуализации трендов.
    /// </summary>
    public interface IApftvo_TrendsViewViewProp : IApftvo_Update
    {
        /// <summary>
        /// Line settings are kept separately for continuous and discrete trends, and label settings
        /// separately for hand and auto labels, all as get-only sub-objects.
        /// </summary>
        IApftvo_TrendsViewPaneProp Panel { get; }
        IApftvo_TrendsViewAxisProp Axis { get; }
        IApftvo_TrendsViewLineProp LineContinueTrends { get; }
        IApftvo_TrendsViewLineProp LineDiscreteTrends { get; }
        IApftvo_TrendsViewLabelProp LabelHand { get; }
        IApftvo_TrendsViewLabelProp LabelAuto { get; }
        IApftvo_TrendsViewListProp List { get; }
        IApftvo_TrendsViewDateTimeProp DateTime { get; }
    }

    #endregion TrendsView Interfaces
}
