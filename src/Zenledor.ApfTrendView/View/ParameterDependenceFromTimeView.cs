/*
 * Hosts a TrendsView chart in a user control and keeps it in step with three models: a
 * ConfigurationModel for the toolbar, a TrendViewDataModel for behaviour and display properties,
 * and a DataModel whose trend times bound the visible range. The full constructor creates the
 * chart, binds toolbar items to chart actions and copies every model value in once. It then
 * subscribes so that each later model change passes through a handler to a matching setter, and
 * Dispose removes those subscriptions. Chart events flow outward: cursor moves update a sized time
 * label and raise CursorPositionChanged, and range changes are clipped to the loaded data and
 * raised as ActiveTimeRangeChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Zenledor.ApfTrendView;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Model.TrendView;
using Zenledor.ApfTrendView.Tools;
using Astd_TndVO;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.View
{
    internal partial class ParameterDependenceFromTimeView : UserControl, IApftvo_View
    {
        #region Constants
        /// <summary>
        /// The width is multiplied by 11 and divided by 10, which widens the cursor label by 10%
        /// over its measured text.
        /// </summary>
        private const int TIME_LABEL_WIDTH_MULTIPLIER = 11;
        /// <summary>
        /// Paired with the multiplier above. In labelWidth * 11 / 10 the multiplication runs first,
        /// so integer division truncates only once, at the end. Changing either constant changes
        /// the slack: 12 over 10 would give 20%. The divider must stay non-zero, or the sizing step
        /// throws DivideByZeroException on the first cursor event.
        /// </summary>
        private const int TIME_LABEL_WIDTH_DIVIDER = 10;
        #endregion
        #region Event delegates
        #region event ActiveTimeRangeChanged
        /// <summary>
        /// Оперативные события
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> ActiveTimeRangeChanged;
        #endregion
        #region event OnCursorPositionChanged
        /// <summary>
        /// Raised through OnCursorPositionChanged from TrendsView_CursorChanged, and only when the
        /// cursor argument is a DateTime. Non-date arguments still update the label text but raise
        /// nothing. Subscribers receive the raw cursor time, not the formatted text shown in the
        /// label.
        /// </summary>
        internal event EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<DateTime>> CursorPositionChanged;
        #endregion
        #endregion
        #region Fields and Properties
        #region Fields and Properties: Private
        /// <summary>
        /// Source of the behaviour (UserProp) and display (ScreenViewProp, PrinterViewProp) values
        /// that are mirrored into the chart. Its property objects must be the concrete classes that
        /// the subscribe and unsubscribe methods cast to, and they must still be reachable when
        /// Dispose runs.
        /// </summary>
        private TrendViewDataModel m_TrendViewDataModel;
        /// <summary>
        /// In this class it is read only by SetActiveTimeRange, where the trends in FamilyData
        /// supply the earliest and latest stored times. A null FamilyData leaves the requested
        /// range unclipped.
        /// </summary>
        private DataModel m_DataModel;

        /// <summary>
        /// Объект отображения
        /// </summary>
        protected TrendsView m_Control;

        /// <summary>
        /// Интерфейс для объекта отображения
        /// </summary>
        protected ITrendsView m_ViewObject;

        /// <summary>
        /// Диапазон времени, в котором создавались данные, отображяемые в окне.
        /// Если не включено пошаговое чтение данных, то Key = begin, Value = end
        /// </summary>
        private KeyValuePair<DateTime, DateTime> m_ActiveTimeRange;
        /// <summary>
        /// Caches the format the cursor label was last sized for. Null means the label has not been
        /// sized yet.
        /// </summary>
        private string m_CurrentDateTimeFormat = null;
        /// <summary>
        /// Supplies toolbar visibility, large-image and text-style settings. Being readonly, it
        /// stays the instance passed to the full constructor for the view's whole life; the
        /// designer constructor leaves it null.
        /// </summary>
        private readonly ConfigurationModel m_ConfigurationModel;
        #endregion
        #region Fields and Properties: Exposed
        #region ActiveTimeRange
        /// <summary>
        /// Holds the range after it has been clipped to the loaded data, not the raw range the
        /// control reported.
        /// </summary>
        internal KeyValuePair<DateTime, DateTime> ActiveTimeRange
        {
            // Until the first range event is handled, this returns the default pair, whose Key and
            // Value are both DateTime.MinValue.
            get
            {
                // Returns the clipped range that SetActiveTimeRange stored just before it raised
                // ActiveTimeRangeChanged, so a subscriber reading this during the event sees the
                // same pair it was given.
                return m_ActiveTimeRange;
            }
        }
        #endregion
        #region ToolStrip
        /// <summary>
        /// Exposes the designer-created strip to the host. Its top-level items are restyled by
        /// SetConfigurationModelButtonTextStyle, and its visibility follows the configuration
        /// model.
        /// </summary>
        public ToolStrip ToolStrip
        {
            // Returns the designer field itself, so changes a host makes through this reference
            // act directly on this view's toolbar.
            get { return toolStrip; }
        }
        #endregion
        #endregion
        #endregion
        #region Members
        #region Construction and destruction
        /// <summary>
        /// Конструктор
        /// </summary>
        public ParameterDependenceFromTimeView()
        {
            // Инициализация компонентов графического окна
            InitializeComponent();
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public ParameterDependenceFromTimeView
        (
            ConfigurationModel configurationModel, 
            TrendViewDataModel trendViewDataModel, 
            DataModel dataModel
        )
        {
            // These fields must be set before InitializeComponent and InitializeControl, because
            // the calls that follow dereference them. The parameterless constructor leaves them
            // null, so it supports only the designer.
            m_ConfigurationModel = configurationModel;
            m_TrendViewDataModel = trendViewDataModel;
            // In this class m_DataModel is not used during construction. It is read later, when
            // the chart reports its first range change and SetActiveTimeRange clips against the
            // loaded trends.
            m_DataModel = dataModel;

            // Инициализация компонентов графического окна
            InitializeComponent();

            // Инициализация контрола и связывание его с визуальной моделью
            InitializeControl();
            // The data model is bound to the control only after InitializeControl has created it,
            // and before the Refresh calls push model values into it.
            m_TrendViewDataModel.Initialize(m_Control);

            // Обновление внешнего вида элементов панели инструментов
            RefreshConfigurationView();

            // Обновление отображения свойств поведения
            RefreshUserPropView();

            // Обновление отображения свойств представления
            RefreshViewPropView();

            // Подписка на сообщения об изменении значений свойств представления
            SubscribeToViewPropEvents();

            // Подписка на сообщения об изменении значений свойств поведения
            SubscribeToUserPropEvents();

            // Подписка на события контрола
            SubscribeToControlEvents();
        }
        /// <summary>
        /// Обработчик события ItemClicked меню с кнопкой
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsddbAxesXY_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The handler is shared by tsddbAxeX and tsddbAxeY. It assumes the sender is a
            // ToolStripSplitButton, since the "as" cast would give null for any other sender.
            ToolStripSplitButton ddb = sender as ToolStripSplitButton;

            // The last item picked becomes the button's default action, and the button takes that
            // item's image so the user can see which action a click will repeat.
            ddb.DefaultItem = e.ClickedItem;
            // If the clicked item has no image, the button shows none. InitializeControl sets only
            // DefaultItem, so the button keeps its designer image until the user first picks an
            // item.
            ddb.Image = e.ClickedItem.Image;
        }

        /// <summary>
        /// Деструктор
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing here releases the handlers that the long-lived models hold on this
            // view. Without it, the models would keep the disposed view reachable and keep calling
            // into it. The order is the reverse of the subscription order in the constructor.
            if (disposing)
            {
                // Отказ от подписки на события контрола
                UnsubscribeFromControlEvents();

                // Отказ от подписки на сообщения об изменении значений свойств поведения
                UnsubscribeFromUserPropEvents();

                // Отказ от подписки на сообщения об изменении значений свойств представления
                UnsubscribeFromViewPropEvents();

                // Деинициализация контрола
                DeinitializeControl();

                // Уничтожение всех контролов и компонентов
                if (components != null)
                {
                    // Releases the designer components registered in this container. The null
                    // check covers a form whose designer created no components.
                    components.Dispose();
                }
            }
            // The base class disposes the child controls, including m_Control, which was added to
            // panControl.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Инициализация обекта отображения с персональными настройками
        /// </summary>
        private void InitializeControl()
        {
            // Создание нового экземпляра объекта вывода
            m_Control = new TrendsView();

            // Запоминание ссылки на интерфейс объекта отображения
            m_ViewObject = m_Control;

            // Установка исходных значений свойств объекта отображения
            SetControlDefaultSettings();

            // Добавление окна во внутреннюю панель окна
            panControl.Controls.Add(m_Control);
            // Controls.Add already sets Parent, so this assignment has no further effect.
            m_Control.Parent = panControl;

            // Установить окно на все свободное место
            m_Control.Dock = DockStyle.Fill;

            // Установка картинок
            tsddbAxeX.DefaultItem = tsmiZoomAutoX;
            // Without these defaults, a click on the button part of the split buttons would
            // forward to no drop-down item until the user had picked one. The X button starts on
            // automatic X zoom and the Y button on automatic Y zoom, the same items bound to those
            // chart actions in SetControlDefaultSettings.
            tsddbAxeY.DefaultItem = tsmiZoomAutoY;
        }
        /// <summary>
        /// Деинициализация обекта отображения
        /// </summary>
        private void DeinitializeControl()
        {
        }
        /// <summary>
        /// Подписка на события контрола
        /// </summary>
        private void SubscribeToControlEvents()
        {
            // Every subscription here must be matched by one in UnsubscribeFromControlEvents. Each
            // "-=" with a new delegate removes an equal delegate, meaning the same method on the
            // same instance.
            m_Control.CursorChanged += new TrendsViewCursorChangedDelegate(TrendsView_CursorChanged);
            // Range changes reach SetActiveTimeRange through TrendsView_CurrentArgRangeChanged,
            // which converts the OLE Automation bounds first.
            m_Control.CurrentArgRangeChanged += new TrendsViewCurrentArgRangeChangedDelegate(TrendsView_CurrentArgRangeChanged);
            m_Control.ExternalEventMouseClick += new TrendsViewExternalEventMouseClickDelegate(TrendsView_ExternalEventMouseClick);
            // The handler receives the rendered page bitmaps and asks the user where to write
            // them, so this event is the only path by which this view writes files.
            m_Control.SaveToBmp += new TrendsViewSaveToBmpDelegate(TrendsView_SaveToBmp);
            m_Control.PlayStateChanged += new TrendsViewPlayStateChangedDelegate(TrendsView_PlayStateChanged);
            // Configuration toolbar events are subscribed together with the control events and are
            // released in the same method.
            m_ConfigurationModel.Toolbars.VisibleChanged += new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ToolbarVisibleChanged);
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged += new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ButtonLargeImagesChanged);
            // A style change restyles every top-level toolbar item, which can change the strip
            // height and through toolStrip_Resize the cursor label height.
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged += new EventHandler<ValueChangedEventArgs<ApftvoButtonTextStyle>>(ConfigurationModel_ButtonTextStyleChanged);
        }
        /// <summary>
        /// Отказ от подписки на события контрола
        /// </summary>
        private void UnsubscribeFromControlEvents()
        {
            // Runs first in Dispose, so the chart's events stop reaching this view's handlers
            // before the model subscriptions are taken apart.
            m_Control.CursorChanged -= new TrendsViewCursorChangedDelegate(TrendsView_CursorChanged);
            m_Control.CurrentArgRangeChanged -= new TrendsViewCurrentArgRangeChangedDelegate(TrendsView_CurrentArgRangeChanged);
            m_Control.ExternalEventMouseClick -= new TrendsViewExternalEventMouseClickDelegate(TrendsView_ExternalEventMouseClick);
            m_Control.SaveToBmp -= new TrendsViewSaveToBmpDelegate(TrendsView_SaveToBmp);
            m_Control.PlayStateChanged -= new TrendsViewPlayStateChangedDelegate(TrendsView_PlayStateChanged);
            // These three removals drop the configuration model's references to this view's
            // handlers. They pair with the last three subscriptions in SubscribeToControlEvents.
            m_ConfigurationModel.Toolbars.VisibleChanged -= new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ToolbarVisibleChanged);
            m_ConfigurationModel.Toolbars.ButtonLargeImagesChanged -= new EventHandler<ValueChangedEventArgs<bool>>(ConfigurationModel_ButtonLargeImagesChanged);
            m_ConfigurationModel.Toolbars.ButtonTextStyleChanged -= new EventHandler<ValueChangedEventArgs<ApftvoButtonTextStyle>>(ConfigurationModel_ButtonTextStyleChanged);
        }
        #endregion
        #region IApftvoView
        /// <summary>
        /// Тип графического окна
        /// </summary>
        ApftvoView IApftvo_View.ViewType
        {
            // Implemented explicitly, so callers reach this only through an IApftvo_View
            // reference, not through the class type.
            get
            {
                // A fixed value: this class reports the same window kind whatever state it is in.
                return ApftvoView.ParameterDependenceFromTimeView;
            }
        }
        /// <summary>
        /// Вызывается после активации окна в качестве вторичного
        /// </summary>
        public void ActivateControl()
        {
        }
        /// <summary>
        /// Вызывается при деактивации окна как вторичного
        /// </summary>
        public void DeactivateControl()
        {
        }
        /// <summary>
        /// Сохранить UserProp в структурированное хранилище ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void SaveUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // The storage is handed across as the COM interface type that the control expects.
            // Each Save/Load pair must use the same property set, or the data stored under one
            // will be read back into another.
            m_Control.UserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Сохранить ScreenUserProp в структурированное хранилище ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void SaveScreenUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Persists the screen-specific behaviour set, which holds the screen MaxCountAxeY
            // separately from the printer copy.
            m_Control.ScreenUserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Сохранить PrinterUserProp в структурированное хранилище ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void SavePrinterUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Writes the printer copy of the behaviour properties. It is kept apart from the
            // screen copy, so each needs its own save and load.
            m_Control.PrinterUserProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Загрузить UserProp из структурированного хранилища ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void LoadUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Loading writes straight into the control and bypasses m_TrendViewDataModel. The
            // model's values and the control's can then differ until the model raises a change
            // event for a property, which overwrites the loaded value.
            m_Control.UserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Загрузить ScreenUserProp из структурированного хранилища ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void LoadScreenUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Same bypass as LoadUserProp: loaded screen behaviour values stay in the chart until
            // the model's next MaxCountAxeYChanged for the screen set.
            m_Control.ScreenUserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Загрузить PrinterUserProp из структурированного хранилища ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void LoadPrinterUserProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Printer behaviour values are loaded into the chart only; the model is not told of
            // them.
            m_Control.PrinterUserProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Сохранить ScreenViewProp в структурированное хранилище ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void SaveScreenViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Saves the chart's screen display properties, including the DateTimeFormat that
            // CheckDateTimeFormat reads to size the cursor label.
            m_Control.ScreenViewProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Сохранить PrinterViewProp в структурированное хранилище ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void SavePrinterViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // Printer display values, including the default printer palette unless the model
            // replaced it, are written with this set.
            m_Control.PrinterViewProp.SaveToStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Загрузить ScreenViewProp из структурированного хранилища ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void LoadScreenViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // After loading, the screen DateTimeFormat may differ from the cached
            // m_CurrentDateTimeFormat, so the next cursor event measures the label again.
            m_Control.ScreenViewProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        /// <summary>
        /// Загрузить PrinterViewProp из структурированного хранилища ActiveX
        /// </summary>
        /// <param name="storage">Корневой элемент структурированного хранилища ActiveX</param>
        public void LoadPrinterViewProp(Zenledor.ApfTrendView.Tools.UnsafeNativeMethods.IStorage storage)
        {
            // The printer date-time format loaded here has no effect on the cursor label, which
            // reads only the screen format.
            m_Control.PrinterViewProp.LoadFromStorage((Zenledor.Astd_TndDO.IStorage)storage);
        }
        #endregion
        #region Messages
        /// <summary>
        /// A fixed sample time with a multi-digit field in every position. The cursor label is
        /// sized against it so that it can hold any real time in the current format.
        /// </summary>
        private readonly DateTime m_DefaultDateTime = new DateTime(1988, 10, 23, 23, 59, 59, 555);
        #endregion
        #endregion
        #region Event handling
        /// <summary>
        /// Сохранить в BMP файл.
        /// </summary>
        /// <param name="bmp">Картинка</param>
        /// <param name="filePath">Полный путь и имя файла BMP</param>
        private void SaveToFile(Bitmap bmp, string filePath)
        {
            // The file is always written in BMP encoding, whatever extension the user typed.
            bmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Bmp);
        }
        /// <summary>
        /// Обработка изменений положения курсора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TrendsView_CursorChanged
        (
            object sender, 
            TrendsViewCursorChangedEventArgs e
        )
        {
            // This must run before the text is set. It overwrites the label text with the sample
            // value while measuring.
            CheckDateTimeFormat();
            // Отображение текущего положения курсора
            if (e.Argument.GetType() == typeof(DateTime))
            {
                // Formats with the chart's screen DateTimeFormat, the same format the width was
                // just measured with. A null Argument would already have thrown at the GetType
                // call above.
                lbCursorDateTime.Text = FormatDateTime((DateTime)e.Argument);
            }
            else
            {
                // Non-date arguments use their default ToString and are not measured. The label
                // keeps the width sized for the date sample.
                lbCursorDateTime.Text = e.Argument.ToString();
            }
            // Refresh forces an immediate repaint, so the label keeps up with the cursor while the
            // user is dragging it.
            lbCursorDateTime.Refresh();
            // For a boxed DateTime the "is" test agrees with the exact-type test above, so the
            // event fires exactly when the label took the date branch.
            if (e.Argument is DateTime)
                OnCursorPositionChanged((DateTime)e.Argument);
        }
        /// <summary>
        /// Sizes lbCursorDateTime once per screen date-time format. It renders a fixed sample,
        /// reads the auto-sized width, then fixes the width with 10% slack and the height to the
        /// toolbar's. The caller overwrites the sample text right after this returns, so the sample
        /// is never left on screen. Only the sample is measured, never the live values.
        /// </summary>
        private void CheckDateTimeFormat()
        {
            // The label width is measured again only when the screen date-time format string
            // differs from the one it was last sized for. A null cache forces the measurement on
            // the first cursor event.
            if (m_CurrentDateTimeFormat == null || m_CurrentDateTimeFormat != m_Control.ScreenViewProp.DateTime.DateTimeFormat)
            {
                // AutoSize is turned on briefly so Width reflects the text rendered in the current
                // format. It is then turned off so later cursor values of differing length do not
                // make the label resize or jitter.
                lbCursorDateTime.AutoSize = true;
                // A fixed sample value is rendered instead of the live cursor time, so the
                // measured width does not depend on where the cursor happens to be.
                lbCursorDateTime.Text = FormatDateTime(m_DefaultDateTime);
                // Read while AutoSize is still true, so this is the width the label took for the
                // sample text in its current font.
                int labelWidth = lbCursorDateTime.Width;
                lbCursorDateTime.AutoSize = false;
                // Keeps the label the same height as the toolbar beside it in the shared table
                // row. toolStrip_Resize repeats this when the toolbar height changes.
                lbCursorDateTime.Height = toolStrip.Height;
                // Integer arithmetic adds 10% slack. A measured width of 200 px becomes 200*11/10
                // = 220 px, and 205 px becomes 2255/10 = 225 px, truncated.
                lbCursorDateTime.Width = labelWidth * TIME_LABEL_WIDTH_MULTIPLIER / TIME_LABEL_WIDTH_DIVIDER;

                // The cache is filled only when the control exists. Otherwise the width is
                // measured again on every call.
                if (m_Control != null)
                { 
                    // Stores the format the width was just measured against. A later call with the
                    // same format skips the whole measurement.
                    m_CurrentDateTimeFormat = m_Control.ScreenViewProp.DateTime.DateTimeFormat;
                }
            }
        }
        /// <summary>
        /// Обработка событий изменения видимой аргументной области
        /// </summary>
        private void TrendsView_CurrentArgRangeChanged(object sender, TrendsViewCurrentArgRangeChangedEventArgs e)
        {
            // The control reports its argument bounds as OLE Automation dates (doubles).
            // FromOADate throws ArgumentException for values outside the range it supports.
            DateTime dateTimeBegin = DateTime.FromOADate(e.Begin);
            // Both ends are converted the same way, and no order check is made. A begin later than
            // the end passes to SetActiveTimeRange as it is.
            DateTime dateTimeEnd = DateTime.FromOADate(e.End);
            // The pair handed on here is the raw request. The pair that reaches
            // ActiveTimeRangeChanged subscribers is the clipped one.
            SetActiveTimeRange(new KeyValuePair<DateTime, DateTime>(dateTimeBegin, dateTimeEnd));
        }
        /// <summary>
        /// Обработка событий щелчка мыши в местах, помеченных внешними событиями
        /// </summary>
        private void TrendsView_ExternalEventMouseClick(object sender, TrendsViewExternalEventMouseClickEventArgs e)
        {
        }
        /// <summary>
        /// Обработка событий запроса на сохранение содержимого окна в BMP файлы
        /// </summary>
        private void TrendsView_SaveToBmp(object sender, TrendsViewSaveToBmpEventArgs e)
        {
            // The control supplies one bitmap per page. More than one bitmap makes the export add
            // a page number to each file name.
            Bitmap[] bmpArr = e.Bitmaps;

            // A null or empty image set returns before any dialog is shown, so the user is never
            // asked for a file name that would go unused.
            if (bmpArr == null || bmpArr.Length <= 0)
                return;

            // Clearing the name stops the previous export's file name from being offered again.
            saveFileDialog.FileName = String.Empty;
            // The filter is set on every export, so the resource text is applied again each time
            // and any change made to the dialog elsewhere is replaced.
            saveFileDialog.Filter = ResourceLoaderStr.GetString("dlgExportToBmp_Filter");

            // Cancelling the dialog writes nothing.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            // Количество элементов в массиве картинок больше единицы, значит выводить нужно постранично.
            // Для этого формируем имя файла автоматически.
            if (bmpArr.Length == 1)
            {
                // A single image is written to exactly the chosen name, with no page number.
                SaveToFile(bmpArr[0], saveFileDialog.FileName);
            }
            else
            {
                //формируем имя файлов по принципу fileName + pageNumber.bmp
                string ext = System.IO.Path.GetExtension(saveFileDialog.FileName);
                // Passing null removes the extension while keeping the directory. The page number
                // is then inserted before the extension, so "C:\out\plot.bmp" with three pages
                // becomes plot1.bmp, plot2.bmp and plot3.bmp. Numbering starts at 1, and existing
                // files are overwritten.
                string file = System.IO.Path.ChangeExtension(saveFileDialog.FileName, null);

                // i runs from 0 and the number written is i + 1, in array order. If writing one
                // page throws, the loop stops and the pages written before it stay on disk.
                for (int i = 0; i < bmpArr.Length; i++)
                    SaveToFile(bmpArr[i], file + Convert.ToString(i + 1) + ext);
            }
        }
        /// <summary>
        /// Обработка событий изменения состояния приложения -- остановка или начало вывода в реальном времени
        /// </summary>
        private void TrendsView_PlayStateChanged(object sender, TrendsViewPlayStateChangedEventArgs e)
        {
        }

        /// <summary>
        /// Clips the visible range to the span of the loaded trend data and publishes the result
        /// through ActiveTimeRangeChanged.
        /// </summary>
        private void SetActiveTimeRange(KeyValuePair<DateTime, DateTime> range)
        {
            // The requested range is compared, not the clipped range that gets stored. A request
            // that clips to a different stored value therefore never matches and is recomputed and
            // raised again. An identical repeat request stops here, but only when clipping left it
            // unchanged.
            if (range.Equals(m_ActiveTimeRange))
                return;

            // The sentinels start inverted, so the first non-empty trend always replaces both of
            // them. Lines 470 and 471 compare against these same sentinels to tell "no data at
            // all" from a real extreme.
            DateTime minTime = DateTime.MaxValue;
            // MinValue is the start for the maximum, so any real last element is larger and
            // replaces it on the first trend with data.
            DateTime maxTime = DateTime.MinValue;

            // Установка в связанную модель диапазона времени. 
            // Диапазон вычисляют с учетом архива трендов.
            // Если архив трендов не используется, то устанавливается value.
            if (m_DataModel.FamilyData != null)
            {
                // TrendsCount and TrendsIds are read on each pass, and the i-th id is used to
                // fetch the trend. TrendsIds must hold at least TrendsCount entries.
                for (int i = 0; i < m_DataModel.FamilyData.TrendsCount; i++)
                {
                    uint trendID = m_DataModel.FamilyData.TrendsIds[i];
                    // The returned trend is dereferenced without a null check, so every listed id
                    // must resolve to a trend.
                    IApftvTrend trend = m_DataModel.FamilyData.GetTrend(trendID);
                    // The time array is fetched once per trend and then only its ends are read.
                    // Trends with a single point give the same first and last element.
                    DateTime[] timeArray = trend.TimeArray;
                    // Trends with a null or empty time array are skipped. Only the first and last
                    // elements are read, which assumes each TimeArray is sorted in ascending
                    // order.
                    if (timeArray != null && timeArray.Length > 0)
                    {
                        // Keeps the earliest first element across trends. Trends starting at 10:05
                        // and 09:50 leave 09:50.
                        if (minTime > timeArray[0])
                            minTime = timeArray[0];
                        // Keeps the latest last element. Trends ending at 11:00 and 10:40 leave
                        // 11:00.
                        if (maxTime < timeArray[timeArray.Length - 1])
                            maxTime = timeArray[timeArray.Length - 1];
                    }
                }
            }
            // If no trend supplied any time points, minTime is still DateTime.MaxValue and the
            // requested begin is used unchanged. Otherwise the begin is clipped so it never falls
            // before the earliest stored point. For example, a request from 10:00 against data
            // starting at 10:05 yields 10:05, while a request from 10:10 stays 10:10.
            minTime = (minTime == DateTime.MaxValue) ? range.Key : new DateTime(Math.Max(minTime.Ticks, range.Key.Ticks));
            // This mirrors the begin bound: the requested end is kept when no trend had data, and
            // otherwise it is clipped to the latest stored point. With data ending at 11:00, a
            // request to 11:30 becomes 11:00. If the request lies wholly outside the data, begin
            // can end up later than end.
            maxTime = (maxTime == DateTime.MinValue) ? range.Value : new DateTime(Math.Min(maxTime.Ticks, range.Value.Ticks));
            // Stored before the event, so the ActiveTimeRange getter agrees with the event
            // argument. The next request is compared against this clipped value.
            m_ActiveTimeRange = new KeyValuePair<DateTime, DateTime>(minTime, maxTime);

            // This is raised after m_ActiveTimeRange is updated, so subscribers reading
            // ActiveTimeRange see the new value.
            OnActiveTimeRangeChanged(m_ActiveTimeRange);
        }
        /// <summary>
        /// Used both for the live cursor value and for the sizing sample, so both are formatted
        /// with the identical format string. A custom format that DateTime.ToString rejects throws
        /// FormatException here, from inside the cursor event.
        /// </summary>
        private string FormatDateTime(DateTime dateTime)
        {
            // Returns an empty string while the control is not yet created, such as during
            // InitializeComponent in the designer constructor.
            if (m_Control == null)
                return String.Empty;
            // Reads the format from the chart, not from the model. After a LoadScreenViewProp the
            // two can differ, and the chart's value wins.
            return dateTime.ToString(m_Control.ScreenViewProp.DateTime.DateTimeFormat);
        }
        #endregion
        #region Event raisers
        /// <summary>
        /// Called only from SetActiveTimeRange, after the clip, with this view as the sender.
        /// </summary>
        private void OnActiveTimeRangeChanged(KeyValuePair<DateTime, DateTime> range)
        {
            // The handler is copied to a local first, so that a subscriber detaching between the
            // null check and the call cannot cause a NullReferenceException.
            EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> ea = ActiveTimeRangeChanged;
            if (ea != null)
            {
                // Handlers run synchronously on the calling thread, inside the chart's
                // range-change event. The chart's call does not return until every subscriber has
                // finished.
                ea(this, new ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>(range));
            }
        }
        /// <summary>
        /// Called only for DateTime cursor positions, after the label text has been set and
        /// repainted.
        /// </summary>
        private void OnCursorPositionChanged(DateTime dt)
        {
            // The handler is copied to a local before the null check for the same reason.
            EventHandler<Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<DateTime>> ea = CursorPositionChanged;
            if (ea != null)
                ea(this, new Zenledor.ApfTrendView.Tools.ValueChangedEventArgs<DateTime>(dt));
        }
        #endregion
        #region Event handler bridges (Control)
        /// <summary>
        /// Обработчик события изменения размера виджета, содержащего ToolsStrip
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrip_Resize(object sender, EventArgs e)
        {
            // Keeps the cursor label the same height as the toolbar whenever the toolbar is
            // resized, for example when the button text style changes.
            lbCursorDateTime.Height = toolStrip.Height;
        }
        #endregion
        #region Settings
        #region Settings: HandVisual
        /// <summary>
        /// Applies the fixed images, the toolbar bindings and the default palettes before the model
        /// values are pushed by RefreshViewPropView, which can then override the colours.
        /// </summary>
        private void SetControlDefaultSettings()
        {
            // Each action image must be loaded under the key of its own TrendsViewImage member.
            // The control draws these images itself, independently of the designer images on the
            // toolbar items.
            m_Control.LoadImages(TrendsViewImage.ZoomAutoXY, ResourceLoaderGra.GetGraphics("ZoomAutoXY"));
            // The order of these calls does not matter, since each call names its own
            // TrendsViewImage slot.
            m_Control.LoadImages(TrendsViewImage.ZoomAutoX, ResourceLoaderGra.GetGraphics("ZoomAutoX"));
            m_Control.LoadImages(TrendsViewImage.ZoomAutoY, ResourceLoaderGra.GetGraphics("ZoomAutoY"));
            m_Control.LoadImages(TrendsViewImage.ZoomInX, ResourceLoaderGra.GetGraphics("ZoomInX"));
            m_Control.LoadImages(TrendsViewImage.ZoomInY, ResourceLoaderGra.GetGraphics("ZoomInY"));
            m_Control.LoadImages(TrendsViewImage.ZoomOutX, ResourceLoaderGra.GetGraphics("ZoomOutX"));
            m_Control.LoadImages(TrendsViewImage.ZoomOutY, ResourceLoaderGra.GetGraphics("ZoomOutY"));
            m_Control.LoadImages(TrendsViewImage.ZoomShowOptions, ResourceLoaderGra.GetGraphics("ZoomShowOptions"));
            // Here the enum member and the resource key differ: CursorOptions is loaded from
            // "Cursor", LabelsOptions from "Labels" and ViewOptions from "View".
            m_Control.LoadImages(TrendsViewImage.CursorOptions, ResourceLoaderGra.GetGraphics("Cursor"));
            m_Control.LoadImages(TrendsViewImage.LabelsOptions, ResourceLoaderGra.GetGraphics("Labels"));
            m_Control.LoadImages(TrendsViewImage.ViewOptions, ResourceLoaderGra.GetGraphics("View"));
            m_Control.LoadImages(TrendsViewImage.PrnOptions, ResourceLoaderGra.GetGraphics("PrnOptions"));
            m_Control.LoadImages(TrendsViewImage.ScrOptions, ResourceLoaderGra.GetGraphics("ScrOptions"));
            // Print, Save, Undo and Redo use resource keys identical to their enum members.
            m_Control.LoadImages(TrendsViewImage.Print, ResourceLoaderGra.GetGraphics("Print"));
            m_Control.LoadImages(TrendsViewImage.Save, ResourceLoaderGra.GetGraphics("Save"));
            m_Control.LoadImages(TrendsViewImage.Undo, ResourceLoaderGra.GetGraphics("Undo"));
            m_Control.LoadImages(TrendsViewImage.Redo, ResourceLoaderGra.GetGraphics("Redo"));

            // Привязка элементов панели инструментов
            m_Control.BindToAction(TrendsViewUserAction.Undo, tsbUndo);
            // Each call pairs one chart action with the toolbar or menu item passed to it. The
            // split buttons tsddbAxeX and tsddbAxeY are not bound themselves, while their
            // drop-down items are, and InitializeControl picks which of those a button click
            // repeats.
            m_Control.BindToAction(TrendsViewUserAction.Redo, tsbRedo);
            m_Control.BindToAction(TrendsViewUserAction.ZoomAutoXY, tsbZoomAutoXY);
            m_Control.BindToAction(TrendsViewUserAction.ZoomAutoX, tsmiZoomAutoX);
            m_Control.BindToAction(TrendsViewUserAction.ZoomAutoY, tsmiZoomAutoY);
            m_Control.BindToAction(TrendsViewUserAction.ZoomInX, tsmiZoomInX);
            m_Control.BindToAction(TrendsViewUserAction.ZoomInY, tsmiZoomInY);
            m_Control.BindToAction(TrendsViewUserAction.ZoomOutX, tsmiZoomOutX);
            m_Control.BindToAction(TrendsViewUserAction.ZoomOutY, tsmiZoomOutY);
            m_Control.BindToAction(TrendsViewUserAction.ZoomShowOptionsX, tsmiZoomShowOptionsX);
            m_Control.BindToAction(TrendsViewUserAction.ZoomShowOptionsY, tsmiZoomShowOptionsY);
            // The cursor group binds six modes, including the separate fixed and non-fixed items.
            // Each item is tied to its own enum value.
            m_Control.BindToAction(TrendsViewUserAction.CursorSetCommon, tsmiCursorSetCommon);
            m_Control.BindToAction(TrendsViewUserAction.CursorSetDiff, tsmiCursorSetDiff);
            m_Control.BindToAction(TrendsViewUserAction.CursorSetShow, tsmiCursorSetShow);
            m_Control.BindToAction(TrendsViewUserAction.CursorSetShowLabels, tsmiCursorSetShowLabels);
            m_Control.BindToAction(TrendsViewUserAction.CursorSetFixed, tsmiCursorSetFixed);
            m_Control.BindToAction(TrendsViewUserAction.CursorSetNonFixed, tsmiCursorSetNonFixed);
            m_Control.BindToAction(TrendsViewUserAction.CursorSearch, tsmiCursorSearch);
            // Label actions cover adding, deleting one, deleting all and showing extremes. The
            // view options that follow choose how labels are drawn.
            m_Control.BindToAction(TrendsViewUserAction.LabelAdd, tsmiLabelAdd);
            m_Control.BindToAction(TrendsViewUserAction.LabelDelete, tsmiLabelDelete);
            m_Control.BindToAction(TrendsViewUserAction.LabelDeleteAll, tsmiLabelDeleteAll);
            m_Control.BindToAction(TrendsViewUserAction.LabelShowExtremums, tsmiLabelShowExtremums);
            m_Control.BindToAction(TrendsViewUserAction.LabelViewVertical, tsmiLabelViewVertical);
            m_Control.BindToAction(TrendsViewUserAction.LabelViewHorizontal, tsmiLabelViewHorizontal);
            m_Control.BindToAction(TrendsViewUserAction.LabelViewShowValue, tsmiLabelViewShowValue);
            m_Control.BindToAction(TrendsViewUserAction.LabelViewShowArgument, tsmiLabelViewShowArgument);
            m_Control.BindToAction(TrendsViewUserAction.LabelViewShowComments, tsmiLabelViewShowComments);
            m_Control.BindToAction(TrendsViewUserAction.LabelComments, tsmiLabelComments);
            m_Control.BindToAction(TrendsViewUserAction.ShowLongApproximation, tsmiShowLongApproximation);
            m_Control.BindToAction(TrendsViewUserAction.ShowShortApproximation, tsmiShowShortApproximation);
            m_Control.BindToAction(TrendsViewUserAction.ShowLongPrognosis, tsmiShowLongPrognosis);
            m_Control.BindToAction(TrendsViewUserAction.ShowShortPrognosis, tsmiShowShortPrognosis);
            m_Control.BindToAction(TrendsViewUserAction.ShowPrognosisDialog, tsmiShowApproximationDialog);
            m_Control.BindToAction(TrendsViewUserAction.ShowPrognosisDialog, tsmiShowPrognosisDialog);
            m_Control.BindToAction(TrendsViewUserAction.ShowThresholds, tsmiShowThresholds);
            m_Control.BindToAction(TrendsViewUserAction.ViewShowExternalEvents, tsmiViewShowExternalEvents);
            // The general panels-layout item and the four numbered layout items are bound to five
            // distinct actions.
            m_Control.BindToAction(TrendsViewUserAction.ViewPanelsLayout, tsmiViewPanelsLayout);
            m_Control.BindToAction(TrendsViewUserAction.ViewPanelsLayout1, tsmiViewPanelsLayout1);
            m_Control.BindToAction(TrendsViewUserAction.ViewPanelsLayout2, tsmiViewPanelsLayout2);
            m_Control.BindToAction(TrendsViewUserAction.ViewPanelsLayout3, tsmiViewPanelsLayout3);
            m_Control.BindToAction(TrendsViewUserAction.ViewPanelsLayout4, tsmiViewPanelsLayout4);
            m_Control.BindToAction(TrendsViewUserAction.ViewShowDiscreteTrends, tsmiViewShowDiscreteTrends);
            m_Control.BindToAction(TrendsViewUserAction.ViewShowHistogram, tsmiViewShowHistogram);
            m_Control.BindToAction(TrendsViewUserAction.ViewScrOptionsShowDialog, tsmiViewScrOptionsShowDialog);
            m_Control.BindToAction(TrendsViewUserAction.ViewPrnOptionsShowDialog, tsmiViewPrnOptionsShowDialog);
            m_Control.BindToAction(TrendsViewUserAction.PrintPageSetupShowDialog, tsmiPrintPageSetupShowDialog);
            m_Control.BindToAction(TrendsViewUserAction.PrintPreviewShowDialog, tsmiPrintPreviewShowDialog);
            m_Control.BindToAction(TrendsViewUserAction.PrintShowDialog, tsmiPrintShowDialog);
            // Export actions to BMP, Excel and CSV are bound here. Only the BMP path comes back
            // into this view, through the SaveToBmp event.
            m_Control.BindToAction(TrendsViewUserAction.SaveToBmp, tsmiSaveToBMP);
            m_Control.BindToAction(TrendsViewUserAction.SaveToExcel, tsmiSaveToExcel);
            m_Control.BindToAction(TrendsViewUserAction.SaveToCsv, tsmiSaveToCSV);

            // Подготовка цветов графиков
            Color[] colorsContinueScr = new Color[16] { Color.Black, Color.Maroon, Color.Purple, Color.Orange, Color.Navy, Color.Green, Color.Teal, Color.Blue, Color.Red, Color.Lime, Color.Black, Color.Yellow, Color.Blue, Color.Fuchsia, Color.Aqua, Color.Purple };
            // The discrete screen palette has 8 entries and the continuous one has 16. Which entry
            // a given trend takes is decided by the chart.
            Color[] colorsDiscreteScr = new Color[8] { Color.Red, Color.Black, Color.Lime, Color.Blue, Color.Yellow, Color.Fuchsia, Color.Purple, Color.Lime };
            // FromWin32 reads the value as 0x00BBGGRR, so the byte order is the reverse of an HTML
            // colour.
            Color[] colorsPrinter = new Color[16] { ColorTranslator.FromWin32(0x00000000), ColorTranslator.FromWin32(0x00800000), ColorTranslator.FromWin32(0x00ff0000), ColorTranslator.FromWin32(0x00000080), ColorTranslator.FromWin32(0x00800080), ColorTranslator.FromWin32(0x00008000), ColorTranslator.FromWin32(0x00808000), ColorTranslator.FromWin32(0x00ff00ff), ColorTranslator.FromWin32(0x00008080), ColorTranslator.FromWin32(0x00808080), ColorTranslator.FromWin32(0x0000ff00), ColorTranslator.FromWin32(0x00a4a0a0), ColorTranslator.FromWin32(0x00ffff00), ColorTranslator.FromWin32(0x00f0caa6), ColorTranslator.FromWin32(0x00c0dcc0), ColorTranslator.FromWin32(0x0000ffff) };

            // Экран
            m_Control.ScreenViewProp.LineContinueTrends.GraphColor = colorsContinueScr;
            // These screen defaults are replaced straight after by RefreshViewPropView, which
            // copies the model's GraphColor arrays into the same properties.
            m_Control.ScreenViewProp.LineDiscreteTrends.GraphColor = colorsDiscreteScr;

            // Принтер
            m_Control.PrinterViewProp.LineContinueTrends.GraphColor = colorsPrinter;
            // Both printer line kinds receive the same 16-entry palette here, before the model's
            // printer arrays are copied over them.
            m_Control.PrinterViewProp.LineDiscreteTrends.GraphColor = colorsPrinter;

            // Скрыть гистограммы по умолчанию
            m_Control.UserProp.Layout.ShowHistogram = false;
        }
        #endregion
        #region Settings: Toolbars
        /// <summary>
        /// Called once from the constructor, before any subscription, so the toolbar starts out
        /// matching the configuration.
        /// </summary>
        private void RefreshConfigurationView()
        {
            // Applies the current toolbar configuration once. The matching change handlers keep it
            // in step afterwards.
            SetConfigurationModelToolbarVisible(m_ConfigurationModel.Toolbars.Visible);
            SetConfigurationModelButtonLargeImages(m_ConfigurationModel.Toolbars.ButtonLargeImages);
            // A text style outside the three handled values throws here during construction if the
            // strip has items.
            SetConfigurationModelButtonTextStyle(m_ConfigurationModel.Toolbars.ButtonTextStyle);
        }

        private void SetConfigurationModelToolbarVisible(bool visible)
        {
            // Hiding the strip hides all its items with it. The cursor label's visibility is not
            // changed here.
            toolStrip.Visible = visible;
        }

        private void ConfigurationModel_ToolbarVisibleChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            // Forwards only the new visibility; the previous value in the event arguments is not
            // used.
            SetConfigurationModelToolbarVisible(e.NewValue);
        }

        private void SetConfigurationModelButtonLargeImages(bool largeImages)
        {
        }

        private void ConfigurationModel_ButtonLargeImagesChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetConfigurationModelButtonLargeImages(e.NewValue);
        }

        private void SetConfigurationModelButtonTextStyle(ApftvoButtonTextStyle style)
        {
            // Every item on the strip is restyled, including separators and the split and
            // drop-down buttons. Items inside the drop-downs are left unchanged.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                // The switch sits inside the loop, so the style is tested again for each item.
                // Every item ends with the same display settings.
                switch (style)
                {
                    case ApftvoButtonTextStyle.None:
                        // Image-only mode hides the item text while keeping it, so tooltips and
                        // the other modes still have text to show.
                        item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                        break;
                    case ApftvoButtonTextStyle.Right:
                        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        // ImageBeforeText puts the image on the leading side, which is the left in
                        // a left-to-right layout.
                        item.TextImageRelation = TextImageRelation.ImageBeforeText;
                        break;
                    case ApftvoButtonTextStyle.Bottom:
                        item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                        // Stacking the text under the image can make the items taller, which
                        // raises the strip height and, through toolStrip_Resize, the label height.
                        item.TextImageRelation = TextImageRelation.ImageAboveText;
                        break;
                    default:
                        // An enum value outside the three cases throws. Because the check sits
                        // inside the loop, it throws only when the strip has at least one item.
                        throw new ArgumentException("Unexpected ButtonTextStyle = " + style);
                }
            }
        }

        private void ConfigurationModel_ButtonTextStyleChanged(object sender, ValueChangedEventArgs<ApftvoButtonTextStyle> e)
        {
            // Forwards the new style. An unexpected value throws from the setter inside this event
            // handler.
            SetConfigurationModelButtonTextStyle(e.NewValue);
        }
        #endregion
        #region Settings: UserProp
        #region ConfigurationModel
        /// <summary>
        /// Copies every behaviour property from the data model into the control. It must stay in
        /// step with SubscribeToUserPropEvents, which keeps the same properties in step afterwards.
        /// </summary>
        private void RefreshUserPropView()
        {
            // Behaviour values are pushed in layout, list-box, cursor, then per-device order,
            // matching the order of the subscriptions.
            SetUserPropLayoutPanelsLayout(m_TrendViewDataModel.UserProp.Layout.PanelsLayout);
            SetUserPropLayoutShowDiscreteTrends(m_TrendViewDataModel.UserProp.Layout.ShowDiscreteTrends);
            SetUserPropLayoutShowHistogram(m_TrendViewDataModel.UserProp.Layout.ShowHistogram);
            SetUserPropListBoxShowUncheckedContinueTrends(m_TrendViewDataModel.UserProp.ListBox.ShowUncheckedContinueTrends);
            SetUserPropListBoxShowUncheckedDiscreteTrends(m_TrendViewDataModel.UserProp.ListBox.ShowUncheckedDiscreteTrends);
            // The three cursor flags (show, fixed, show labels) are separate properties, and each
            // has its own change event.
            SetUserPropCursorShowCursor(m_TrendViewDataModel.UserProp.Cursor.ShowCursor);
            SetUserPropCursorFixedCursor(m_TrendViewDataModel.UserProp.Cursor.FixedCursor);
            SetUserPropCursorShowCursorLabels(m_TrendViewDataModel.UserProp.Cursor.ShowCursorLabels);
            // Screen and printer each hold their own MaxCountAxeY, copied from the matching model
            // set.
            SetScreenUserPropMaxCountAxeY(m_TrendViewDataModel.ScreenUserProp.MaxCountAxeY);
            SetPrinterUserPropMaxCountAxeY(m_TrendViewDataModel.PrinterUserProp.MaxCountAxeY);
        }
        /// <summary>
        /// The casts assume the model exposes the concrete property classes. A different
        /// implementation would throw InvalidCastException here, during construction.
        /// </summary>
        private void SubscribeToUserPropEvents()
        {
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).PanelsLayoutChanged += new EventHandler<ValueChangedEventArgs<TrendsViewPanelsLayout>>(UserProp_Layout_PanelsLayoutChanged);
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).ShowDiscreteTrendsChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Layout_ShowDiscreteTrendsChanged);
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).ShowHistogramChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Layout_ShowHistogramChanged);
            ((TrendsViewListBoxProp)m_TrendViewDataModel.UserProp.ListBox).ShowUncheckedContinueTrendsChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_ListBox_ShowUncheckedContinueTrendsChanged);
            ((TrendsViewListBoxProp)m_TrendViewDataModel.UserProp.ListBox).ShowUncheckedDiscreteTrendsChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_ListBox_ShowUncheckedDiscreteTrendsChanged);

            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).ShowCursorChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_ShowCursorChanged);
            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).FixedCursorChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_FixedCursorChanged);
            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).ShowCursorLabelsChanged += new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_ShowCursorLabelsChanged);
            ((TrendsViewDevUserProp)m_TrendViewDataModel.ScreenUserProp).MaxCountAxeYChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenUserProp_MaxCountAxeYChanged);
            ((TrendsViewDevUserProp)m_TrendViewDataModel.PrinterUserProp).MaxCountAxeYChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterUserProp_MaxCountAxeYChanged);
        }
        /// <summary>
        /// Each removal must match a subscription in SubscribeToUserPropEvents. The casts run
        /// again, so the model's property objects must still be available during Dispose.
        /// </summary>
        private void UnsubscribeFromUserPropEvents()
        {
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).PanelsLayoutChanged -= new EventHandler<ValueChangedEventArgs<TrendsViewPanelsLayout>>(UserProp_Layout_PanelsLayoutChanged);
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).ShowDiscreteTrendsChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Layout_ShowDiscreteTrendsChanged);
            ((TrendsViewLayout)m_TrendViewDataModel.UserProp.Layout).ShowHistogramChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Layout_ShowHistogramChanged);
            ((TrendsViewListBoxProp)m_TrendViewDataModel.UserProp.ListBox).ShowUncheckedContinueTrendsChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_ListBox_ShowUncheckedContinueTrendsChanged);
            ((TrendsViewListBoxProp)m_TrendViewDataModel.UserProp.ListBox).ShowUncheckedDiscreteTrendsChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_ListBox_ShowUncheckedDiscreteTrendsChanged);

            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).ShowCursorChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_ShowCursorChanged);
            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).FixedCursorChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_FixedCursorChanged);
            ((TrendsViewCursorProp)m_TrendViewDataModel.UserProp.Cursor).ShowCursorLabelsChanged -= new EventHandler<ValueChangedEventArgs<bool>>(UserProp_Cursor_ShowCursorLabelsChanged);
            ((TrendsViewDevUserProp)m_TrendViewDataModel.ScreenUserProp).MaxCountAxeYChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenUserProp_MaxCountAxeYChanged);
            ((TrendsViewDevUserProp)m_TrendViewDataModel.PrinterUserProp).MaxCountAxeYChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterUserProp_MaxCountAxeYChanged);
        }
        #endregion
        #region UserProp: Layout
        private void SetUserPropLayoutPanelsLayout(TrendsViewPanelsLayout value)
        {
            // Runs once at construction and again on every PanelsLayoutChanged. The control
            // receives the value with no comparison against its current one.
            m_Control.UserProp.Layout.PanelsLayout = value;
        }
        private void UserProp_Layout_PanelsLayoutChanged(object sender, ValueChangedEventArgs<TrendsViewPanelsLayout> e)
        {
            // Forwards NewValue only. Every handler below follows this shape, pairing one model
            // event with one setter.
            SetUserPropLayoutPanelsLayout(e.NewValue);
        }
        private void SetUserPropLayoutShowDiscreteTrends(bool value)
        {
            // Whether discrete trends are shown is set from the model, on top of the fixed
            // defaults applied earlier.
            m_Control.UserProp.Layout.ShowDiscreteTrends = value;
        }
        private void UserProp_Layout_ShowDiscreteTrendsChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropLayoutShowDiscreteTrends(e.NewValue);
        }
        private void SetUserPropLayoutShowHistogram(bool value)
        {
            // SetControlDefaultSettings set this to false first. The model's value copied here
            // replaces that default.
            m_Control.UserProp.Layout.ShowHistogram = value;
        }
        private void UserProp_Layout_ShowHistogramChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            // Histogram visibility follows the model after construction through this handler.
            SetUserPropLayoutShowHistogram(e.NewValue);
        }
        #endregion
        #region UserProp: TrendsViewListBoxProp
        private void SetUserPropListBoxShowUncheckedContinueTrends(bool value)
        {
            // Controls whether unchecked continuous trends stay listed. It is separate from the
            // discrete flag below.
            m_Control.UserProp.ListBox.ShowUncheckedContinueTrends = value;
        }
        private void UserProp_ListBox_ShowUncheckedContinueTrendsChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropListBoxShowUncheckedContinueTrends(e.NewValue);
        }
        private void SetUserPropListBoxShowUncheckedDiscreteTrends(bool value)
        {
            // The discrete counterpart of the continuous flag. Both are copied from the model in
            // RefreshUserPropView.
            m_Control.UserProp.ListBox.ShowUncheckedDiscreteTrends = value;
        }
        private void UserProp_ListBox_ShowUncheckedDiscreteTrendsChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropListBoxShowUncheckedDiscreteTrends(e.NewValue);
        }
        #endregion
        #region UserProp: Cursor
        private void SetUserPropCursorShowCursor(bool value)
        {
            // Cursor visibility follows the model's ShowCursor. Cursor events may still arrive
            // while it is hidden, depending on the chart.
            m_Control.UserProp.Cursor.ShowCursor = value;
        }
        private void UserProp_Cursor_ShowCursorChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropCursorShowCursor(e.NewValue);
        }
        private void SetUserPropCursorFixedCursor(bool value)
        {
            // Switches the chart between fixed and non-fixed cursor from the model, the same
            // setting the fixed and non-fixed menu items act on.
            m_Control.UserProp.Cursor.FixedCursor = value;
        }
        private void UserProp_Cursor_FixedCursorChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropCursorFixedCursor(e.NewValue);
        }
        private void SetUserPropCursorShowCursorLabels(bool value)
        {
            // Controls the cursor labels drawn inside the chart, not the lbCursorDateTime label on
            // the toolbar row.
            m_Control.UserProp.Cursor.ShowCursorLabels = value;
        }
        private void UserProp_Cursor_ShowCursorLabelsChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetUserPropCursorShowCursorLabels(e.NewValue);
        }
        #endregion
        #region ScreenUserProp
        private void SetScreenUserPropMaxCountAxeY(int value)
        {
            // Writes only the screen behaviour set. The printer limit is set separately below.
            m_Control.ScreenUserProp.MaxCountAxeY = value;
        }
        private void ScreenUserProp_MaxCountAxeYChanged(object sender, ValueChangedEventArgs<int> e)
        {
            // Fires only for the screen set; the printer set has its own event and handler.
            SetScreenUserPropMaxCountAxeY(e.NewValue);
        }
        #endregion
        #region PrinterUserProp
        private void SetPrinterUserPropMaxCountAxeY(int value)
        {
            // Printer limit, held in PrinterUserProp and persisted by SavePrinterUserProp.
            m_Control.PrinterUserProp.MaxCountAxeY = value;
        }
        private void PrinterUserProp_MaxCountAxeYChanged(object sender, ValueChangedEventArgs<int> e)
        {
            // Forwards the printer set's new maximum.
            SetPrinterUserPropMaxCountAxeY(e.NewValue);
        }
        #endregion
        #endregion
        #region Settings: ViewProp
        #region ConfigurationModel
        /// <summary>
        /// Copies every screen and printer display property from the model into the control. Each
        /// line must have a matching handler subscription in SubscribeToViewPropEvents, or later
        /// changes to that property will not reach the control.
        /// </summary>
        private void RefreshViewPropView()
        {
            // Screen values go first, in the same property order as the subscriptions, and the
            // printer block follows with the same order.
            SetScreenViewPropPanelVisibleGrid(m_TrendViewDataModel.ScreenViewProp.Panel.VisibleGrid);
            SetScreenViewPropPanelBackColor(m_TrendViewDataModel.ScreenViewProp.Panel.BackColor);
            SetScreenViewPropPanelFrameColor(m_TrendViewDataModel.ScreenViewProp.Panel.FrameColor);
            SetScreenViewPropAxisAxisColor(m_TrendViewDataModel.ScreenViewProp.Axis.AxisColor);
            SetScreenViewPropAxisTextColor(m_TrendViewDataModel.ScreenViewProp.Axis.TextColor);
            SetScreenViewPropAxisTextHeight(m_TrendViewDataModel.ScreenViewProp.Axis.TextHeight);
            SetScreenViewPropAxisScalingColor(m_TrendViewDataModel.ScreenViewProp.Axis.ScalingColor);
            // The model's colour array replaces the default continuous screen palette set in
            // SetControlDefaultSettings.
            SetScreenViewPropLineContinueTrendsGraphColor(m_TrendViewDataModel.ScreenViewProp.LineContinueTrends.GraphColor);
            SetScreenViewPropLineContinueTrendsGraphStyle(m_TrendViewDataModel.ScreenViewProp.LineContinueTrends.GraphStyle);
            SetScreenViewPropLineContinueTrendsCursorColor(m_TrendViewDataModel.ScreenViewProp.LineContinueTrends.CursorColor);
            SetScreenViewPropLineContinueTrendsGraphLineWidth(m_TrendViewDataModel.ScreenViewProp.LineContinueTrends.GraphLineWidth);
            SetScreenViewPropLineContinueTrendsActiveGraphLineWidth(m_TrendViewDataModel.ScreenViewProp.LineContinueTrends.ActiveGraphLineWidth);
            // The model's discrete array replaces the 8-entry default palette.
            SetScreenViewPropLineDiscreteTrendsGraphColor(m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends.GraphColor);
            SetScreenViewPropLineDiscreteTrendsGraphStyle(m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends.GraphStyle);
            SetScreenViewPropLineDiscreteTrendsCursorColor(m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends.CursorColor);
            SetScreenViewPropLineDiscreteTrendsGraphLineWidth(m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends.GraphLineWidth);
            SetScreenViewPropLineDiscreteTrendsActiveGraphLineWidth(m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends.ActiveGraphLineWidth);
            SetScreenViewPropLabelHandTextColor(m_TrendViewDataModel.ScreenViewProp.LabelHand.TextColor);
            SetScreenViewPropLabelHandBackColor(m_TrendViewDataModel.ScreenViewProp.LabelHand.BackColor);
            SetScreenViewPropLabelHandTransparent(m_TrendViewDataModel.ScreenViewProp.LabelHand.Transparent);
            SetScreenViewPropLabelHandTextHeight(m_TrendViewDataModel.ScreenViewProp.LabelHand.TextHeight);
            SetScreenViewPropLabelAutoTextColor(m_TrendViewDataModel.ScreenViewProp.LabelAuto.TextColor);
            SetScreenViewPropLabelAutoBackColor(m_TrendViewDataModel.ScreenViewProp.LabelAuto.BackColor);
            SetScreenViewPropLabelAutoTransparent(m_TrendViewDataModel.ScreenViewProp.LabelAuto.Transparent);
            SetScreenViewPropLabelAutoTextHeight(m_TrendViewDataModel.ScreenViewProp.LabelAuto.TextHeight);
            // The "as" cast yields null for any other List type, and reading NameFont from null
            // then throws a NullReferenceException.
            SetScreenViewPropListNameFont((m_TrendViewDataModel.ScreenViewProp.List as TrendsViewListProp).NameFont);
            SetScreenViewPropListValueFont((m_TrendViewDataModel.ScreenViewProp.List as TrendsViewListProp).ValueFont);
            SetScreenViewPropListUnitFont((m_TrendViewDataModel.ScreenViewProp.List as TrendsViewListProp).UnitFont);
            // DateFormat, TimeFormat and DateTimeFormat are separate settings. Only DateTimeFormat
            // drives the cursor label text and width in this class.
            SetScreenViewPropDateTimeDateFormat(m_TrendViewDataModel.ScreenViewProp.DateTime.DateFormat);
            SetScreenViewPropDateTimeTimeFormat(m_TrendViewDataModel.ScreenViewProp.DateTime.TimeFormat);
            // Setting this before any cursor event means the first CheckDateTimeFormat measures
            // against the model's format.
            SetScreenViewPropDateTimeDateTimeFormat(m_TrendViewDataModel.ScreenViewProp.DateTime.DateTimeFormat);
            // Printer values start here and mirror the screen block line for line.
            SetPrinterViewPropPanelVisibleGrid(m_TrendViewDataModel.PrinterViewProp.Panel.VisibleGrid);
            SetPrinterViewPropPanelBackColor(m_TrendViewDataModel.PrinterViewProp.Panel.BackColor);
            SetPrinterViewPropPanelFrameColor(m_TrendViewDataModel.PrinterViewProp.Panel.FrameColor);
            SetPrinterViewPropAxisAxisColor(m_TrendViewDataModel.PrinterViewProp.Axis.AxisColor);
            SetPrinterViewPropAxisTextColor(m_TrendViewDataModel.PrinterViewProp.Axis.TextColor);
            SetPrinterViewPropAxisTextHeight(m_TrendViewDataModel.PrinterViewProp.Axis.TextHeight);
            SetPrinterViewPropAxisScalingColor(m_TrendViewDataModel.PrinterViewProp.Axis.ScalingColor);
            // Replaces the shared printer palette assigned in SetControlDefaultSettings with the
            // model's continuous printer colours.
            SetPrinterViewPropLineContinueTrendsGraphColor(m_TrendViewDataModel.PrinterViewProp.LineContinueTrends.GraphColor);
            SetPrinterViewPropLineContinueTrendsGraphStyle(m_TrendViewDataModel.PrinterViewProp.LineContinueTrends.GraphStyle);
            SetPrinterViewPropLineContinueTrendsCursorColor(m_TrendViewDataModel.PrinterViewProp.LineContinueTrends.CursorColor);
            SetPrinterViewPropLineContinueTrendsGraphLineWidth(m_TrendViewDataModel.PrinterViewProp.LineContinueTrends.GraphLineWidth);
            SetPrinterViewPropLineContinueTrendsActiveGraphLineWidth(m_TrendViewDataModel.PrinterViewProp.LineContinueTrends.ActiveGraphLineWidth);
            SetPrinterViewPropLineDiscreteTrendsGraphColor(m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends.GraphColor);
            SetPrinterViewPropLineDiscreteTrendsGraphStyle(m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends.GraphStyle);
            SetPrinterViewPropLineDiscreteTrendsCursorColor(m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends.CursorColor);
            SetPrinterViewPropLineDiscreteTrendsGraphLineWidth(m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends.GraphLineWidth);
            SetPrinterViewPropLineDiscreteTrendsActiveGraphLineWidth(m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends.ActiveGraphLineWidth);
            SetPrinterViewPropLabelHandTextColor(m_TrendViewDataModel.PrinterViewProp.LabelHand.TextColor);
            SetPrinterViewPropLabelHandBackColor(m_TrendViewDataModel.PrinterViewProp.LabelHand.BackColor);
            SetPrinterViewPropLabelHandTransparent(m_TrendViewDataModel.PrinterViewProp.LabelHand.Transparent);
            SetPrinterViewPropLabelHandTextHeight(m_TrendViewDataModel.PrinterViewProp.LabelHand.TextHeight);
            SetPrinterViewPropLabelAutoTextColor(m_TrendViewDataModel.PrinterViewProp.LabelAuto.TextColor);
            SetPrinterViewPropLabelAutoBackColor(m_TrendViewDataModel.PrinterViewProp.LabelAuto.BackColor);
            SetPrinterViewPropLabelAutoTransparent(m_TrendViewDataModel.PrinterViewProp.LabelAuto.Transparent);
            SetPrinterViewPropLabelAutoTextHeight(m_TrendViewDataModel.PrinterViewProp.LabelAuto.TextHeight);
            // Same "as" cast pattern as the screen fonts, so the printer List must also be a
            // TrendsViewListProp.
            SetPrinterViewPropListNameFont((m_TrendViewDataModel.PrinterViewProp.List as TrendsViewListProp).NameFont);
            SetPrinterViewPropListValueFont((m_TrendViewDataModel.PrinterViewProp.List as TrendsViewListProp).ValueFont);
            SetPrinterViewPropListUnitFont((m_TrendViewDataModel.PrinterViewProp.List as TrendsViewListProp).UnitFont);
            SetPrinterViewPropDateTimeDateFormat(m_TrendViewDataModel.PrinterViewProp.DateTime.DateFormat);
            SetPrinterViewPropDateTimeTimeFormat(m_TrendViewDataModel.PrinterViewProp.DateTime.TimeFormat);
            // The printer date-time format is pushed to the chart but does not affect the cursor
            // label.
            SetPrinterViewPropDateTimeDateTimeFormat(m_TrendViewDataModel.PrinterViewProp.DateTime.DateTimeFormat);
        }
        /// <summary>
        /// This handles the screen and printer property sets separately, and each group mirrors
        /// RefreshViewPropView.
        /// </summary>
        private void SubscribeToViewPropEvents()
        {
            #region Screen
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).VisibleGridChanged += new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_Panel_VisibleGridChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Panel_BackColorChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).FrameColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Panel_FrameColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).AxisColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_AxisColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_TextColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_Axis_TextHeightChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).ScalingColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_ScalingColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphColorChanged += new EventHandler<ValueChangedEventArgs<Color[]>>(ScreenViewProp_LineContinueTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphStyleChanged += new EventHandler<ValueChangedEventArgs<DashStyle[]>>(ScreenViewProp_LineContinueTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).CursorColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LineContinueTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineContinueTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).ActiveGraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineContinueTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphColorChanged += new EventHandler<ValueChangedEventArgs<Color[]>>(ScreenViewProp_LineDiscreteTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphStyleChanged += new EventHandler<ValueChangedEventArgs<DashStyle[]>>(ScreenViewProp_LineDiscreteTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).CursorColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LineDiscreteTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineDiscreteTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).ActiveGraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelHand_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelHand_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TransparentChanged += new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_LabelHand_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LabelHand_TextHeightChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelAuto_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelAuto_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TransparentChanged += new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_LabelAuto_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LabelAuto_TextHeightChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).NameFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_NameFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).ValueFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_ValueFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).UnitFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_UnitFontChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).DateFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_DateFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).TimeFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_TimeFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).DateTimeFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_DateTimeFormatChanged);
            #endregion
            #region Printer
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).VisibleGridChanged += new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_Panel_VisibleGridChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Panel_BackColorChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).FrameColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Panel_FrameColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).AxisColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_AxisColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_TextColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_Axis_TextHeightChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).ScalingColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_ScalingColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphColorChanged += new EventHandler<ValueChangedEventArgs<Color[]>>(PrinterViewProp_LineContinueTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphStyleChanged += new EventHandler<ValueChangedEventArgs<DashStyle[]>>(PrinterViewProp_LineContinueTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).CursorColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LineContinueTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineContinueTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).ActiveGraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineContinueTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphColorChanged += new EventHandler<ValueChangedEventArgs<Color[]>>(PrinterViewProp_LineDiscreteTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphStyleChanged += new EventHandler<ValueChangedEventArgs<DashStyle[]>>(PrinterViewProp_LineDiscreteTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).CursorColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LineDiscreteTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineDiscreteTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).ActiveGraphLineWidthChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelHand_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelHand_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TransparentChanged += new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_LabelHand_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LabelHand_TextHeightChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TextColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelAuto_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).BackColorChanged += new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelAuto_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TransparentChanged += new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_LabelAuto_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TextHeightChanged += new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LabelAuto_TextHeightChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).NameFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_NameFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).ValueFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_ValueFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).UnitFontChanged += new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_UnitFontChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).DateFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_DateFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).TimeFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_TimeFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).DateTimeFormatChanged += new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_DateTimeFormatChanged);
            #endregion
        }
        /// <summary>
        /// The removals mirror SubscribeToViewPropEvents one for one.
        /// </summary>
        private void UnsubscribeFromViewPropEvents()
        {
            #region Screen
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).VisibleGridChanged -= new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_Panel_VisibleGridChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Panel_BackColorChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.ScreenViewProp.Panel).FrameColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Panel_FrameColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).AxisColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_AxisColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_TextColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_Axis_TextHeightChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.ScreenViewProp.Axis).ScalingColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_Axis_ScalingColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphColorChanged -= new EventHandler<ValueChangedEventArgs<Color[]>>(ScreenViewProp_LineContinueTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphStyleChanged -= new EventHandler<ValueChangedEventArgs<DashStyle[]>>(ScreenViewProp_LineContinueTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).CursorColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LineContinueTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).GraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineContinueTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineContinueTrends).ActiveGraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineContinueTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphColorChanged -= new EventHandler<ValueChangedEventArgs<Color[]>>(ScreenViewProp_LineDiscreteTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphStyleChanged -= new EventHandler<ValueChangedEventArgs<DashStyle[]>>(ScreenViewProp_LineDiscreteTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).CursorColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LineDiscreteTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).GraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineDiscreteTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.ScreenViewProp.LineDiscreteTrends).ActiveGraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelHand_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelHand_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TransparentChanged -= new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_LabelHand_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelHand).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LabelHand_TextHeightChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelAuto_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(ScreenViewProp_LabelAuto_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TransparentChanged -= new EventHandler<ValueChangedEventArgs<bool>>(ScreenViewProp_LabelAuto_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.ScreenViewProp.LabelAuto).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(ScreenViewProp_LabelAuto_TextHeightChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).NameFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_NameFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).ValueFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_ValueFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.ScreenViewProp.List).UnitFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(ScreenViewProp_List_UnitFontChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).DateFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_DateFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).TimeFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_TimeFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.ScreenViewProp.DateTime).DateTimeFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(ScreenViewProp_DateTime_DateTimeFormatChanged);
            #endregion
            #region Printer
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).VisibleGridChanged -= new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_Panel_VisibleGridChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Panel_BackColorChanged);
            ((TrendsViewPaneProp)m_TrendViewDataModel.PrinterViewProp.Panel).FrameColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Panel_FrameColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).AxisColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_AxisColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_TextColorChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_Axis_TextHeightChanged);
            ((TrendsViewAxisProp)m_TrendViewDataModel.PrinterViewProp.Axis).ScalingColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_Axis_ScalingColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphColorChanged -= new EventHandler<ValueChangedEventArgs<Color[]>>(PrinterViewProp_LineContinueTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphStyleChanged -= new EventHandler<ValueChangedEventArgs<DashStyle[]>>(PrinterViewProp_LineContinueTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).CursorColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LineContinueTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).GraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineContinueTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineContinueTrends).ActiveGraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineContinueTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphColorChanged -= new EventHandler<ValueChangedEventArgs<Color[]>>(PrinterViewProp_LineDiscreteTrends_GraphColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphStyleChanged -= new EventHandler<ValueChangedEventArgs<DashStyle[]>>(PrinterViewProp_LineDiscreteTrends_GraphStyleChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).CursorColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LineDiscreteTrends_CursorColorChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).GraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineDiscreteTrends_GraphLineWidthChanged);
            ((TrendsViewLineProp)m_TrendViewDataModel.PrinterViewProp.LineDiscreteTrends).ActiveGraphLineWidthChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelHand_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelHand_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TransparentChanged -= new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_LabelHand_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelHand).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LabelHand_TextHeightChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TextColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelAuto_TextColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).BackColorChanged -= new EventHandler<ValueChangedEventArgs<Color>>(PrinterViewProp_LabelAuto_BackColorChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TransparentChanged -= new EventHandler<ValueChangedEventArgs<bool>>(PrinterViewProp_LabelAuto_TransparentChanged);
            ((TrendsViewLabelProp)m_TrendViewDataModel.PrinterViewProp.LabelAuto).TextHeightChanged -= new EventHandler<ValueChangedEventArgs<int>>(PrinterViewProp_LabelAuto_TextHeightChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).NameFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_NameFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).ValueFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_ValueFontChanged);
            ((TrendsViewListProp)m_TrendViewDataModel.PrinterViewProp.List).UnitFontChanged -= new EventHandler<ValueChangedEventArgs<Font>>(PrinterViewProp_List_UnitFontChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).DateFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_DateFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).TimeFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_TimeFormatChanged);
            ((TrendsViewDateTimeProp)m_TrendViewDataModel.PrinterViewProp.DateTime).DateTimeFormatChanged -= new EventHandler<ValueChangedEventArgs<string>>(PrinterViewProp_DateTime_DateTimeFormatChanged);
            #endregion
        }
        #region UserProp: Screen
        /// <summary>
        /// Called once from RefreshViewPropView and then from
        /// ScreenViewProp_Panel_VisibleGridChanged. The value is written with no comparison, so an
        /// unchanged value is written again.
        /// </summary>
        private void SetScreenViewPropPanelVisibleGrid(bool value)
        {
            m_Control.ScreenViewProp.Panel.VisibleGrid = value;
        }
        /// <summary>
        /// Forwards the new grid flag; the previous value carried in the arguments is ignored.
        /// </summary>
        private void ScreenViewProp_Panel_VisibleGridChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetScreenViewPropPanelVisibleGrid(e.NewValue);
        }
        private void SetScreenViewPropPanelBackColor(Color value)
        {
            // Screen panel background. The printer background is a separate property, so this does
            // not change printed output.
            m_Control.ScreenViewProp.Panel.BackColor = value;
        }
        private void ScreenViewProp_Panel_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            // Forwards the model's new screen background colour.
            SetScreenViewPropPanelBackColor(e.NewValue);
        }
        private void SetScreenViewPropPanelFrameColor(Color value)
        {
            // Screen frame colour, set independently of the background.
            m_Control.ScreenViewProp.Panel.FrameColor = value;
        }
        private void ScreenViewProp_Panel_FrameColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropPanelFrameColor(e.NewValue);
        }
        private void SetScreenViewPropAxisAxisColor(Color value)
        {
            // Colour of the axis lines on screen. Axis text colour and text height are separate
            // properties below.
            m_Control.ScreenViewProp.Axis.AxisColor = value;
        }
        private void ScreenViewProp_Axis_AxisColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropAxisAxisColor(e.NewValue);
        }
        private void SetScreenViewPropAxisTextColor(Color value)
        {
            // Axis text colour for screen output only.
            m_Control.ScreenViewProp.Axis.TextColor = value;
        }
        private void ScreenViewProp_Axis_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropAxisTextColor(e.NewValue);
        }
        private void SetScreenViewPropAxisTextHeight(int value)
        {
            // Axis text height as an int, passed unchanged from the model.
            m_Control.ScreenViewProp.Axis.TextHeight = value;
        }
        private void ScreenViewProp_Axis_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            // Forwards the new axis text height.
            SetScreenViewPropAxisTextHeight(e.NewValue);
        }
        private void SetScreenViewPropAxisScalingColor(Color value)
        {
            // Scaling colour on the screen axis, set independently of the axis line colour.
            m_Control.ScreenViewProp.Axis.ScalingColor = value;
        }
        private void ScreenViewProp_Axis_ScalingColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropAxisScalingColor(e.NewValue);
        }
        /// <summary>
        /// The array reference is passed on as it is.
        /// </summary>
        private void SetScreenViewPropLineContinueTrendsGraphColor(Color[] value)
        {
            // Model changes replace the whole array here; nothing is merged with the previous
            // colours.
            m_Control.ScreenViewProp.LineContinueTrends.GraphColor = value;
        }
        private void ScreenViewProp_LineContinueTrends_GraphColorChanged(object sender, ValueChangedEventArgs<Color[]> e)
        {
            // Forwards the model's new continuous colour array.
            SetScreenViewPropLineContinueTrendsGraphColor(e.NewValue);
        }
        private void SetScreenViewPropLineContinueTrendsGraphStyle(DashStyle[] value)
        {
            // GraphStyle is a per-line DashStyle array, passed on like the colour array.
            m_Control.ScreenViewProp.LineContinueTrends.GraphStyle = value;
        }
        private void ScreenViewProp_LineContinueTrends_GraphStyleChanged(object sender, ValueChangedEventArgs<DashStyle[]> e)
        {
            // Forwards the new continuous dash styles.
            SetScreenViewPropLineContinueTrendsGraphStyle(e.NewValue);
        }
        private void SetScreenViewPropLineContinueTrendsCursorColor(Color value)
        {
            // Cursor colour for continuous trends. Discrete trends have their own cursor colour
            // below.
            m_Control.ScreenViewProp.LineContinueTrends.CursorColor = value;
        }
        private void ScreenViewProp_LineContinueTrends_CursorColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLineContinueTrendsCursorColor(e.NewValue);
        }
        private void SetScreenViewPropLineContinueTrendsGraphLineWidth(int value)
        {
            // Normal line width for continuous trends; the active-trend width is a separate
            // property.
            m_Control.ScreenViewProp.LineContinueTrends.GraphLineWidth = value;
        }
        private void ScreenViewProp_LineContinueTrends_GraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLineContinueTrendsGraphLineWidth(e.NewValue);
        }
        private void SetScreenViewPropLineContinueTrendsActiveGraphLineWidth(int value)
        {
            // Width used for the active continuous trend, set independently of the normal width.
            m_Control.ScreenViewProp.LineContinueTrends.ActiveGraphLineWidth = value;
        }
        private void ScreenViewProp_LineContinueTrends_ActiveGraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLineContinueTrendsActiveGraphLineWidth(e.NewValue);
        }
        private void SetScreenViewPropLineDiscreteTrendsGraphColor(Color[] value)
        {
            // Discrete screen colours from the model replace the 8-entry default palette.
            m_Control.ScreenViewProp.LineDiscreteTrends.GraphColor = value;
        }
        private void ScreenViewProp_LineDiscreteTrends_GraphColorChanged(object sender, ValueChangedEventArgs<Color[]> e)
        {
            // Forwards the new discrete colour array.
            SetScreenViewPropLineDiscreteTrendsGraphColor(e.NewValue);
        }
        private void SetScreenViewPropLineDiscreteTrendsGraphStyle(DashStyle[] value)
        {
            // Dash styles for discrete trends, separate from the continuous styles.
            m_Control.ScreenViewProp.LineDiscreteTrends.GraphStyle = value;
        }
        private void ScreenViewProp_LineDiscreteTrends_GraphStyleChanged(object sender, ValueChangedEventArgs<DashStyle[]> e)
        {
            SetScreenViewPropLineDiscreteTrendsGraphStyle(e.NewValue);
        }
        private void SetScreenViewPropLineDiscreteTrendsCursorColor(Color value)
        {
            // Cursor colour for discrete trends on screen.
            m_Control.ScreenViewProp.LineDiscreteTrends.CursorColor = value;
        }
        private void ScreenViewProp_LineDiscreteTrends_CursorColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLineDiscreteTrendsCursorColor(e.NewValue);
        }
        private void SetScreenViewPropLineDiscreteTrendsGraphLineWidth(int value)
        {
            // Normal line width for discrete trends.
            m_Control.ScreenViewProp.LineDiscreteTrends.GraphLineWidth = value;
        }
        private void ScreenViewProp_LineDiscreteTrends_GraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLineDiscreteTrendsGraphLineWidth(e.NewValue);
        }
        private void SetScreenViewPropLineDiscreteTrendsActiveGraphLineWidth(int value)
        {
            // Active line width for discrete trends.
            m_Control.ScreenViewProp.LineDiscreteTrends.ActiveGraphLineWidth = value;
        }
        private void ScreenViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLineDiscreteTrendsActiveGraphLineWidth(e.NewValue);
        }
        private void SetScreenViewPropLabelHandTextColor(Color value)
        {
            // LabelHand and LabelAuto are separate label groups, and each carries its own text
            // colour, background, transparency and text height.
            m_Control.ScreenViewProp.LabelHand.TextColor = value;
        }
        private void ScreenViewProp_LabelHand_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLabelHandTextColor(e.NewValue);
        }
        private void SetScreenViewPropLabelHandBackColor(Color value)
        {
            // Background of the LabelHand group on screen.
            m_Control.ScreenViewProp.LabelHand.BackColor = value;
        }
        private void ScreenViewProp_LabelHand_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLabelHandBackColor(e.NewValue);
        }
        private void SetScreenViewPropLabelHandTransparent(bool value)
        {
            // Transparency flag for the LabelHand group, set independently of its background
            // colour.
            m_Control.ScreenViewProp.LabelHand.Transparent = value;
        }
        private void ScreenViewProp_LabelHand_TransparentChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetScreenViewPropLabelHandTransparent(e.NewValue);
        }
        private void SetScreenViewPropLabelHandTextHeight(int value)
        {
            // Text height for the LabelHand group, passed unchanged.
            m_Control.ScreenViewProp.LabelHand.TextHeight = value;
        }
        private void ScreenViewProp_LabelHand_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLabelHandTextHeight(e.NewValue);
        }
        private void SetScreenViewPropLabelAutoTextColor(Color value)
        {
            // Text colour of the LabelAuto group on screen.
            m_Control.ScreenViewProp.LabelAuto.TextColor = value;
        }
        private void ScreenViewProp_LabelAuto_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLabelAutoTextColor(e.NewValue);
        }
        private void SetScreenViewPropLabelAutoBackColor(Color value)
        {
            // Background of the LabelAuto group.
            m_Control.ScreenViewProp.LabelAuto.BackColor = value;
        }
        private void ScreenViewProp_LabelAuto_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetScreenViewPropLabelAutoBackColor(e.NewValue);
        }
        private void SetScreenViewPropLabelAutoTransparent(bool value)
        {
            // Transparency flag of the LabelAuto group.
            m_Control.ScreenViewProp.LabelAuto.Transparent = value;
        }
        private void ScreenViewProp_LabelAuto_TransparentChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetScreenViewPropLabelAutoTransparent(e.NewValue);
        }
        private void SetScreenViewPropLabelAutoTextHeight(int value)
        {
            // Text height of the LabelAuto group.
            m_Control.ScreenViewProp.LabelAuto.TextHeight = value;
        }
        private void ScreenViewProp_LabelAuto_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetScreenViewPropLabelAutoTextHeight(e.NewValue);
        }
        private void SetScreenViewPropListNameFont(Font value)
        {
            // The font size is rounded to a whole number by Convert.ToInt32, using banker's
            // rounding. A size of 8.5 becomes 8, and 9.5 becomes 10. A null Font throws a
            // NullReferenceException.
            m_Control.ScreenViewProp.List.SetNameFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void ScreenViewProp_List_NameFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            // The model's new Font arrives here. A null NewValue throws inside the setter.
            SetScreenViewPropListNameFont(e.NewValue);
        }
        private void SetScreenViewPropListValueFont(Font value)
        {
            // Same rounding as the name font: a size of 10.5 becomes 10 and 11.5 becomes 12.
            m_Control.ScreenViewProp.List.SetValueFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void ScreenViewProp_List_ValueFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            SetScreenViewPropListValueFont(e.NewValue);
        }
        private void SetScreenViewPropListUnitFont(Font value)
        {
            // Only the name, the rounded size and the bold, italic and underline flags are passed.
            // Strikeout and the size unit are not, so a font measured in another unit arrives as
            // its raw Size number.
            m_Control.ScreenViewProp.List.SetUnitFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void ScreenViewProp_List_UnitFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            // Forwards the new unit font for the screen list.
            SetScreenViewPropListUnitFont(e.NewValue);
        }
        private void SetScreenViewPropDateTimeDateFormat(string value)
        {
            // DateFormat is forwarded but is not read by the cursor label logic in this class.
            m_Control.ScreenViewProp.DateTime.DateFormat = value;
        }
        private void ScreenViewProp_DateTime_DateFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            SetScreenViewPropDateTimeDateFormat(e.NewValue);
        }
        private void SetScreenViewPropDateTimeTimeFormat(string value)
        {
            // TimeFormat is forwarded in the same way and is also not read by the label logic.
            m_Control.ScreenViewProp.DateTime.TimeFormat = value;
        }
        private void ScreenViewProp_DateTime_TimeFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            SetScreenViewPropDateTimeTimeFormat(e.NewValue);
        }
        private void SetScreenViewPropDateTimeDateTimeFormat(string value)
        {
            // Changing this makes the next cursor event measure the label again, because
            // CheckDateTimeFormat compares the control's format with its cache.
            m_Control.ScreenViewProp.DateTime.DateTimeFormat = value;
        }
        private void ScreenViewProp_DateTime_DateTimeFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            // Only the format is updated here; the label keeps its old text and width until the
            // next cursor event.
            SetScreenViewPropDateTimeDateTimeFormat(e.NewValue);
        }

        #endregion
        #region UserProp: Printer
        private void SetPrinterViewPropPanelVisibleGrid(bool value)
        {
            // Printer counterpart of the screen grid setter. It writes m_Control.PrinterViewProp,
            // which SavePrinterViewProp persists.
            m_Control.PrinterViewProp.Panel.VisibleGrid = value;
        }
        private void PrinterViewProp_Panel_VisibleGridChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            // Forwards the printer grid flag.
            SetPrinterViewPropPanelVisibleGrid(e.NewValue);
        }
        private void SetPrinterViewPropPanelBackColor(Color value)
        {
            // Printer panel background, independent of the screen background.
            m_Control.PrinterViewProp.Panel.BackColor = value;
        }
        private void PrinterViewProp_Panel_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropPanelBackColor(e.NewValue);
        }
        private void SetPrinterViewPropPanelFrameColor(Color value)
        {
            // Printer frame colour.
            m_Control.PrinterViewProp.Panel.FrameColor = value;
        }
        private void PrinterViewProp_Panel_FrameColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropPanelFrameColor(e.NewValue);
        }
        private void SetPrinterViewPropAxisAxisColor(Color value)
        {
            // Printer axis line colour.
            m_Control.PrinterViewProp.Axis.AxisColor = value;
        }
        private void PrinterViewProp_Axis_AxisColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropAxisAxisColor(e.NewValue);
        }
        private void SetPrinterViewPropAxisTextColor(Color value)
        {
            // Printer axis text colour.
            m_Control.PrinterViewProp.Axis.TextColor = value;
        }
        private void PrinterViewProp_Axis_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropAxisTextColor(e.NewValue);
        }
        private void SetPrinterViewPropAxisTextHeight(int value)
        {
            // Printer axis text height, passed unchanged as an int.
            m_Control.PrinterViewProp.Axis.TextHeight = value;
        }
        private void PrinterViewProp_Axis_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropAxisTextHeight(e.NewValue);
        }
        private void SetPrinterViewPropAxisScalingColor(Color value)
        {
            // Printer scaling colour.
            m_Control.PrinterViewProp.Axis.ScalingColor = value;
        }
        private void PrinterViewProp_Axis_ScalingColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropAxisScalingColor(e.NewValue);
        }
        private void SetPrinterViewPropLineContinueTrendsGraphColor(Color[] value)
        {
            // Replaces the default palette set for the printer in SetControlDefaultSettings with
            // the model's continuous printer colours.
            m_Control.PrinterViewProp.LineContinueTrends.GraphColor = value;
        }
        private void PrinterViewProp_LineContinueTrends_GraphColorChanged(object sender, ValueChangedEventArgs<Color[]> e)
        {
            // Forwards the printer continuous colour array.
            SetPrinterViewPropLineContinueTrendsGraphColor(e.NewValue);
        }
        private void SetPrinterViewPropLineContinueTrendsGraphStyle(DashStyle[] value)
        {
            // Printer continuous dash styles.
            m_Control.PrinterViewProp.LineContinueTrends.GraphStyle = value;
        }
        private void PrinterViewProp_LineContinueTrends_GraphStyleChanged(object sender, ValueChangedEventArgs<DashStyle[]> e)
        {
            SetPrinterViewPropLineContinueTrendsGraphStyle(e.NewValue);
        }
        private void SetPrinterViewPropLineContinueTrendsCursorColor(Color value)
        {
            // Printer cursor colour for continuous trends.
            m_Control.PrinterViewProp.LineContinueTrends.CursorColor = value;
        }
        private void PrinterViewProp_LineContinueTrends_CursorColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLineContinueTrendsCursorColor(e.NewValue);
        }
        private void SetPrinterViewPropLineContinueTrendsGraphLineWidth(int value)
        {
            // Printer normal line width for continuous trends.
            m_Control.PrinterViewProp.LineContinueTrends.GraphLineWidth = value;
        }
        private void PrinterViewProp_LineContinueTrends_GraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLineContinueTrendsGraphLineWidth(e.NewValue);
        }
        private void SetPrinterViewPropLineContinueTrendsActiveGraphLineWidth(int value)
        {
            // Printer active line width for continuous trends.
            m_Control.PrinterViewProp.LineContinueTrends.ActiveGraphLineWidth = value;
        }
        private void PrinterViewProp_LineContinueTrends_ActiveGraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLineContinueTrendsActiveGraphLineWidth(e.NewValue);
        }
        private void SetPrinterViewPropLineDiscreteTrendsGraphColor(Color[] value)
        {
            // The discrete printer colours start from the same default palette as the continuous
            // ones, and are then replaced here by the model's array.
            m_Control.PrinterViewProp.LineDiscreteTrends.GraphColor = value;
        }
        private void PrinterViewProp_LineDiscreteTrends_GraphColorChanged(object sender, ValueChangedEventArgs<Color[]> e)
        {
            // Forwards the printer discrete colour array.
            SetPrinterViewPropLineDiscreteTrendsGraphColor(e.NewValue);
        }
        private void SetPrinterViewPropLineDiscreteTrendsGraphStyle(DashStyle[] value)
        {
            // Printer discrete dash styles.
            m_Control.PrinterViewProp.LineDiscreteTrends.GraphStyle = value;
        }
        private void PrinterViewProp_LineDiscreteTrends_GraphStyleChanged(object sender, ValueChangedEventArgs<DashStyle[]> e)
        {
            SetPrinterViewPropLineDiscreteTrendsGraphStyle(e.NewValue);
        }
        private void SetPrinterViewPropLineDiscreteTrendsCursorColor(Color value)
        {
            // Printer cursor colour for discrete trends.
            m_Control.PrinterViewProp.LineDiscreteTrends.CursorColor = value;
        }
        private void PrinterViewProp_LineDiscreteTrends_CursorColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLineDiscreteTrendsCursorColor(e.NewValue);
        }
        private void SetPrinterViewPropLineDiscreteTrendsGraphLineWidth(int value)
        {
            // Printer normal line width for discrete trends.
            m_Control.PrinterViewProp.LineDiscreteTrends.GraphLineWidth = value;
        }
        private void PrinterViewProp_LineDiscreteTrends_GraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLineDiscreteTrendsGraphLineWidth(e.NewValue);
        }
        private void SetPrinterViewPropLineDiscreteTrendsActiveGraphLineWidth(int value)
        {
            // Printer active line width for discrete trends.
            m_Control.PrinterViewProp.LineDiscreteTrends.ActiveGraphLineWidth = value;
        }
        private void PrinterViewProp_LineDiscreteTrends_ActiveGraphLineWidthChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLineDiscreteTrendsActiveGraphLineWidth(e.NewValue);
        }
        private void SetPrinterViewPropLabelHandTextColor(Color value)
        {
            // Printer LabelHand text colour.
            m_Control.PrinterViewProp.LabelHand.TextColor = value;
        }
        private void PrinterViewProp_LabelHand_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLabelHandTextColor(e.NewValue);
        }
        private void SetPrinterViewPropLabelHandBackColor(Color value)
        {
            // Printer LabelHand background.
            m_Control.PrinterViewProp.LabelHand.BackColor = value;
        }
        private void PrinterViewProp_LabelHand_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLabelHandBackColor(e.NewValue);
        }
        private void SetPrinterViewPropLabelHandTransparent(bool value)
        {
            // Printer LabelHand transparency flag.
            m_Control.PrinterViewProp.LabelHand.Transparent = value;
        }
        private void PrinterViewProp_LabelHand_TransparentChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetPrinterViewPropLabelHandTransparent(e.NewValue);
        }
        private void SetPrinterViewPropLabelHandTextHeight(int value)
        {
            // Printer LabelHand text height.
            m_Control.PrinterViewProp.LabelHand.TextHeight = value;
        }
        private void PrinterViewProp_LabelHand_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLabelHandTextHeight(e.NewValue);
        }
        private void SetPrinterViewPropLabelAutoTextColor(Color value)
        {
            // Printer LabelAuto text colour.
            m_Control.PrinterViewProp.LabelAuto.TextColor = value;
        }
        private void PrinterViewProp_LabelAuto_TextColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLabelAutoTextColor(e.NewValue);
        }
        private void SetPrinterViewPropLabelAutoBackColor(Color value)
        {
            // Printer LabelAuto background.
            m_Control.PrinterViewProp.LabelAuto.BackColor = value;
        }
        private void PrinterViewProp_LabelAuto_BackColorChanged(object sender, ValueChangedEventArgs<Color> e)
        {
            SetPrinterViewPropLabelAutoBackColor(e.NewValue);
        }
        private void SetPrinterViewPropLabelAutoTransparent(bool value)
        {
            // Printer LabelAuto transparency flag.
            m_Control.PrinterViewProp.LabelAuto.Transparent = value;
        }
        private void PrinterViewProp_LabelAuto_TransparentChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            SetPrinterViewPropLabelAutoTransparent(e.NewValue);
        }
        private void SetPrinterViewPropLabelAutoTextHeight(int value)
        {
            // Printer LabelAuto text height.
            m_Control.PrinterViewProp.LabelAuto.TextHeight = value;
        }
        private void PrinterViewProp_LabelAuto_TextHeightChanged(object sender, ValueChangedEventArgs<int> e)
        {
            SetPrinterViewPropLabelAutoTextHeight(e.NewValue);
        }
        private void SetPrinterViewPropListNameFont(Font value)
        {
            // Same font conversion as the screen list fonts, including the rounding of Size to an
            // int. A null Font throws here.
            m_Control.PrinterViewProp.List.SetNameFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void PrinterViewProp_List_NameFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            // Forwards the printer name font.
            SetPrinterViewPropListNameFont(e.NewValue);
        }
        private void SetPrinterViewPropListValueFont(Font value)
        {
            // Printer value font, converted the same way as the name font.
            m_Control.PrinterViewProp.List.SetValueFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void PrinterViewProp_List_ValueFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            SetPrinterViewPropListValueFont(e.NewValue);
        }
        private void SetPrinterViewPropListUnitFont(Font value)
        {
            // Printer unit font, converted the same way.
            m_Control.PrinterViewProp.List.SetUnitFont(value.Name, Convert.ToInt32(value.Size), value.Bold, value.Italic, value.Underline);
        }
        private void PrinterViewProp_List_UnitFontChanged(object sender, ValueChangedEventArgs<Font> e)
        {
            SetPrinterViewPropListUnitFont(e.NewValue);
        }
        private void SetPrinterViewPropDateTimeDateFormat(string value)
        {
            // Printer date format, forwarded to the chart only.
            m_Control.PrinterViewProp.DateTime.DateFormat = value;
        }
        private void PrinterViewProp_DateTime_DateFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            SetPrinterViewPropDateTimeDateFormat(e.NewValue);
        }
        private void SetPrinterViewPropDateTimeTimeFormat(string value)
        {
            // Printer time format, forwarded to the chart only.
            m_Control.PrinterViewProp.DateTime.TimeFormat = value;
        }
        private void PrinterViewProp_DateTime_TimeFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            SetPrinterViewPropDateTimeTimeFormat(e.NewValue);
        }
        private void SetPrinterViewPropDateTimeDateTimeFormat(string value)
        {
            // The printer date-time format does not affect the cursor label, which reads only the
            // screen format.
            m_Control.PrinterViewProp.DateTime.DateTimeFormat = value;
        }
        private void PrinterViewProp_DateTime_DateTimeFormatChanged(object sender, ValueChangedEventArgs<string> e)
        {
            // Last of the printer handlers. Its removal in UnsubscribeFromViewPropEvents completes
            // the mirror of the subscriptions.
            SetPrinterViewPropDateTimeDateTimeFormat(e.NewValue);
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
