using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Zenledor.ApfTrendView.Controller;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Model.TrendView;
using Zenledor.ApfTrendView.Tools;
using Zenledor.ApfTrendView.View;

namespace Zenledor.ApfTrendView
{
	/// <summary>
	/// Визуальный элемент управления. Реализует движок
	/// "АФЧХ с зависимостью амплитуды и фазы от времени" (trend) прибора "Вибротренд-2".
	/// Взаимодействие с внешней средой осуществляется с помощью
	/// компонентных интерфейсов, поддержанных данным ActiveX.
	/// Техническая реализация графического интерфейса и жизненного цикла компонента построены 
	/// согласно архитектуре MVC.
	/// Альтернативный вариант архитектуры - так называемый Supervising Controller.
	/// Элемент управления работает в режиме оконного приложения.
	/// </summary>
	[CLSCompliant(false)]
	public class ApfTrendViewControl : UserControl, IApftvo_TrendsView, IApfTrendViewObject
	{
		private IContainer components;
		private Panel pnlViews;
		private Panel pnlMainToolbar;
		private Button btnDynamicTrackView;
		private Button btnStationaryTrackView;
		private Button btnParameterDependenceFromFreqView;
		private ToolTip tipMainToolbar;

		private InitPropModel m_InitPropModel;						// Хранилище значений присваемых свойств
		private ConfigurationModel m_ConfigurationModel;			// Модель компонента - хранилище данных конфигурации
		private ViewPropModel m_ViewPropModel;						// Хранилище значений свойств визуального представления 
		private UserPropModel m_UserPropModel;						// Хранилище значений свойств пользователя и управление интерфейсом настроек пользователя
		private DataModel m_DataModel;								// Хранилище данных семейств лент отображения
		private TrendViewDataModel m_TrendViewDataModel;			// Данные, требуемые ActiveX-компонентом "Результаты измерений вибрации ( TrendView ActiveX )"

		private ParameterDependenceFromTimeView m_ParameterDependenceFromTimeView;			// Представление, соответствующее форме "АФЧХ с зависимостью амплитуды и фазы от времени"
		private DynamicTrackForm m_DynamicTrackForm;										// Представление, соответствующее форме "АФЧХ выбега"
		private ParameterDependenceFromFreqForm m_ParameterDependenceFromFreqForm;			// Представление, соответствующее форме "Зависимость амплитуды и фазы от частоты"
		private StationaryTrackForm m_StationaryTrackForm;									// Представление, соответствующее форме "Диаграмма Найквиста"

        private bool m_ToolTipParameterDependenceShowing;			// Отображается ли подсказка для кнопки "Зависимость амплитуды и фазы от частоты"
		private string m_ToolTipParameterDependenceString;			// Строка с текстом подсказки для кнопки "Зависимость амплитуды и фазы от частоты"

		private bool m_ToolTipStationaryTrackShowing;				// Отображается ли подсказка для кнопки "Диаграмма Найквиста"
		private string m_ToolTipStationaryTrackString;				// Строка с текстом подсказки для кнопки "Диаграмма Найквиста"

		private bool m_ToolTipDynamicTrackShowing;					// Отображается ли подсказка для кнопки "АФЧХ выбега"
		private string m_ToolTipDynamicTrackString;					// Строка с текстом подсказки для кнопки "АФЧХ выбега"

		private StateController m_StateController;  				// Контроллер глобальных событий "Эффект бабочки"
		private PropStorageController m_PropStorageController;		// Контроллер, обеспечивающий клиентское сохранение и восстановление настроек пользователя
		private DataController m_DataController;					// Контроллер данных семейств лент отображения

		/// <summary>
		/// Освобождение занятых ресурсов
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only components created by the designer container, which holds the tooltip, are
			// disposed here; the child controls are disposed by the base class.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Построить и инициализировать используемые визуальные и невизуальные компоненты.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlViews = new System.Windows.Forms.Panel();
			this.pnlMainToolbar = new System.Windows.Forms.Panel();
			this.btnDynamicTrackView = new System.Windows.Forms.Button();
			this.btnStationaryTrackView = new System.Windows.Forms.Button();
			this.btnParameterDependenceFromFreqView = new System.Windows.Forms.Button();
			this.tipMainToolbar = new System.Windows.Forms.ToolTip(this.components);
			this.pnlMainToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlViews
			// 
			this.pnlViews.AutoScroll = true;
			this.pnlViews.AutoSize = true;
			this.pnlViews.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlViews.Location = new System.Drawing.Point(0, 30);
			this.pnlViews.Name = "pnlViews";
			this.pnlViews.Size = new System.Drawing.Size(500, 450);
			this.pnlViews.TabIndex = 1;
			// 
			// pnlMainToolbar
			// 
			this.pnlMainToolbar.Controls.Add(this.btnDynamicTrackView);
			this.pnlMainToolbar.Controls.Add(this.btnStationaryTrackView);
			this.pnlMainToolbar.Controls.Add(this.btnParameterDependenceFromFreqView);
			this.pnlMainToolbar.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlMainToolbar.Location = new System.Drawing.Point(0, 0);
			this.pnlMainToolbar.MinimumSize = new System.Drawing.Size(500, 30);
			this.pnlMainToolbar.Name = "pnlMainToolbar";
			this.pnlMainToolbar.Size = new System.Drawing.Size(500, 30);
			this.pnlMainToolbar.TabIndex = 0;
			this.pnlMainToolbar.MouseLeave += new System.EventHandler(this.OnToolBarMouseLeave);
			this.pnlMainToolbar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnToolBarMouseMove);
			// 
			// btnDynamicTrackView
			// 
			this.btnDynamicTrackView.Enabled = false;
			this.btnDynamicTrackView.Location = new System.Drawing.Point(5, 4);
			this.btnDynamicTrackView.Name = "btnDynamicTrackView";
			this.btnDynamicTrackView.Size = new System.Drawing.Size(160, 23);
			this.btnDynamicTrackView.TabIndex = 0;
			this.btnDynamicTrackView.Text = "АФЧХ выбега";
			this.btnDynamicTrackView.UseVisualStyleBackColor = true;
			this.btnDynamicTrackView.Click += new System.EventHandler(this.ViewSelected);
			// 
			// btnStationaryTrackView
			// 
			this.btnStationaryTrackView.Enabled = false;
			this.btnStationaryTrackView.Location = new System.Drawing.Point(337, 4);
			this.btnStationaryTrackView.Name = "btnStationaryTrackView";
			this.btnStationaryTrackView.Size = new System.Drawing.Size(160, 23);
			this.btnStationaryTrackView.TabIndex = 2;
			this.btnStationaryTrackView.Text = "Диаграмма Найквиста";
			this.btnStationaryTrackView.UseVisualStyleBackColor = true;
			this.btnStationaryTrackView.Click += new System.EventHandler(this.ViewSelected);
			// 
			// btnParameterDependenceFromFreqView
			// 
			this.btnParameterDependenceFromFreqView.Enabled = false;
			this.btnParameterDependenceFromFreqView.Location = new System.Drawing.Point(171, 4);
			this.btnParameterDependenceFromFreqView.Name = "btnParameterDependenceFromFreqView";
			this.btnParameterDependenceFromFreqView.Size = new System.Drawing.Size(160, 23);
			this.btnParameterDependenceFromFreqView.TabIndex = 1;
			this.btnParameterDependenceFromFreqView.Text = "Зависимость от частоты";
			this.btnParameterDependenceFromFreqView.UseVisualStyleBackColor = true;
			this.btnParameterDependenceFromFreqView.Click += new System.EventHandler(this.ViewSelected);
			// 
			// ApfTrendViewControl
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.Controls.Add(this.pnlViews);
			this.Controls.Add(this.pnlMainToolbar);
			this.DoubleBuffered = true;
			this.Name = "ApfTrendViewControl";
			this.Size = new System.Drawing.Size(500, 480);
			this.pnlMainToolbar.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Конструктор
		/// </summary>
		public ApfTrendViewControl()
		{
			// Order matters: views take the models in their constructors, and the controllers take
			// both models and views, so models must exist first, then views, then controllers.
			this.InitializeModel();
			this.InitializeView();
			this.InitializeController();

			// The trend view's tool strip exists only after InitializeView, so this assignment
			// must follow it.
			this.m_ConfigurationModel.Toolbars.ToolBarTimeView = this.m_ParameterDependenceFromTimeView.ToolStrip; 
		}

		/// <summary>
		/// Построить и инициализировать используемые модели
		/// </summary>
		private void InitializeModel()
		{
			this.m_InitPropModel = new InitPropModel();
			this.m_ConfigurationModel = new ConfigurationModel();
			this.m_ViewPropModel = new ViewPropModel();
			this.m_UserPropModel = new UserPropModel();
			this.m_DataModel = new DataModel();
			this.m_TrendViewDataModel = new TrendViewDataModel();

			// These handlers drive button enabling and hint texts; they are attached here, before
			// any view or controller can change the data model.
			this.m_DataModel.FamilyDataChanged += this.DataModel_FamilyDataChanged;
			this.m_DataModel.ParametersForStationaryTrackChanged += this.DataModel_ParametersForStationaryTrackChanged;
			this.m_DataModel.ParametersForDependenceFromFreqChanged += this.DataModel_ParametersForDependenceFromFreqChanged;
			this.m_DataModel.ParametersForDynamicTrackChanged += this.DataModel_ParametersForDynamicTrackChanged;
			this.m_DataModel.UseStopwaySearchChanged += this.DataModel_UseStopwaySearchChanged;
		}

		/// <summary>
		/// Инициализировать параметры главной панели инструментов
		/// </summary>
		private void InitializeToolbar()
		{
			this.btnParameterDependenceFromFreqView.Tag = ApftvoView.ParameterDependenceFromFreqView;
			this.btnStationaryTrackView.Tag = ApftvoView.StationaryTrackView;
			this.btnDynamicTrackView.Tag = ApftvoView.DynamicTrackView;
		}

		/// <summary>
		/// Инициализировать область окна для размещения содержимого доступных видов
		/// </summary>
		private void InitializePane()
		{
			this.pnlViews.SuspendLayout();

			this.m_ParameterDependenceFromTimeView = new ParameterDependenceFromTimeView(
				this.m_ConfigurationModel, this.m_TrendViewDataModel, 
				this.m_DataModel);
			this.m_ParameterDependenceFromTimeView.Visible = false;
			this.m_ParameterDependenceFromTimeView.Dock = DockStyle.Fill;
			this.pnlViews.Controls.Add(this.m_ParameterDependenceFromTimeView);

			this.m_ParameterDependenceFromTimeView.Visible = true;

			this.pnlViews.ResumeLayout();
			this.pnlViews.PerformLayout();
		}

		/// <summary>
		/// Инициализировать формы для размещения содержимого
		/// доступных видов
		/// </summary>
		private void InitializeForms()
		{
			this.m_DynamicTrackForm = new DynamicTrackForm(
				this.m_InitPropModel, this.m_ConfigurationModel, this.m_ViewPropModel, this.m_UserPropModel,
				this.m_DataModel);
			this.m_ParameterDependenceFromFreqForm = new ParameterDependenceFromFreqForm(
				this.m_InitPropModel, this.m_ConfigurationModel, this.m_ViewPropModel, this.m_UserPropModel,
				this.m_DataModel);
			this.m_StationaryTrackForm = new StationaryTrackForm(
				this.m_InitPropModel, this.m_ConfigurationModel, this.m_ViewPropModel, this.m_UserPropModel,
				this.m_DataModel);
		}

		/// <summary>
		/// Построить и инициализировать используемые визуальные компоненты
		/// </summary>
		private void InitializeView()
		{
			// InitializeComponent creates the panels and buttons that the following steps fill, so
			// it runs first.
			this.InitializeComponent();
			this.InitializeToolbar();
			this.InitializePane();
			this.InitializeForms();
			// Content stays hidden until ActivateControl is called by the host.
			this.HideContent(true);
		}

		/// <summary>
		/// Построить и инициализировать используемые контроллеры
		/// </summary>
		private void InitializeController()
		{
			// Every model that raises update events is handed to the state controller, which
			// watches them for this control.
			List<IApftvo_UpdateEvents> uiEventSources = new List<IApftvo_UpdateEvents>();
			uiEventSources.Add(this.m_InitPropModel);
            uiEventSources.Add(this.m_ConfigurationModel);
            uiEventSources.Add(this.m_ViewPropModel);
            uiEventSources.Add(this.m_UserPropModel);
            uiEventSources.Add(this.m_DataModel);
			this.m_StateController 
				= new StateController(
					this, 
					uiEventSources);

			this.m_PropStorageController 
				= new PropStorageController(
					this.m_InitPropModel,
					new IApftvo_View[] { this.m_ParameterDependenceFromTimeView }
					);

			this.m_DataController
				= new DataController(
					this.m_DataModel,
					this.m_TrendViewDataModel,
					this.m_ParameterDependenceFromTimeView,
					this.m_ParameterDependenceFromFreqForm,
					this.m_StationaryTrackForm,
					this.m_DynamicTrackForm
					);
		}

		/// <summary>
		/// Локализовать отображение элементов графического интерфейса согласно 
		/// своему первичному состоянию.
		/// </summary>
		private void LocalizeComponent()
		{
			this.btnParameterDependenceFromFreqView.Text 
				= ResourceLoaderStr.GetString("tsbParameterDependenceFromFreqView");

			this.btnStationaryTrackView.Text 
				= ResourceLoaderStr.GetString("tsbStationaryTrackView");

			// The dynamic-track button text depends on the current stopway search mode, so it is
			// chosen here rather than fixed.
			this.SetDynamicTrackButtonText(this.m_DataModel.UseStopwaySearch);

			// Until data arrives, all three buttons hint that nothing is loaded.
			this.m_ToolTipParameterDependenceString 
				= ResourceLoaderStr.GetString("hintNoDataLoaded");

			this.m_ToolTipStationaryTrackString 
				= ResourceLoaderStr.GetString("hintNoDataLoaded");

			this.m_ToolTipDynamicTrackString 
				= ResourceLoaderStr.GetString("hintNoDataLoaded");
		}

		/// <summary>
		/// Установка текста всплывающей подсказки (кнопка "АФЧХ выбега"),
		/// в зависимости от режима.
		/// </summary>
		/// <param name="enabled">Доступна ли панель "АФЧХ выбега"</param>
		/// <param name="useStopwaySearch">Использовать ли анализ выбега</param>
		private void SetDynamicTrackButtonTooltip(bool enabled, bool useStopwaySearch)
		{
			// An enabled button gets an empty hint. When disabled, the reason depends on the mode:
			// with stopway search the missing item is the run-down track, otherwise the arguments.
			this.m_ToolTipDynamicTrackString = enabled
				?
				""
				:
				ResourceLoaderStr.GetString(useStopwaySearch ? "hintNoDynamicTrackLoaded" : "hintNoArgumentsLoaded");
		}

		/// <summary>
		/// Установка текста кнопки "АФЧХ выбега"
		/// в зависимости от режима.
		/// </summary>
		/// <param name="useStopwaySearch">Использовать ли анализ выбега</param>
		private void SetDynamicTrackButtonText(bool useStopwaySearch)
		{
			this.btnDynamicTrackView.Text = ResourceLoaderStr.GetString(
				useStopwaySearch ? "tsbStopwayDynamicTrackView" : "tsbCommonDynamicTrackView");
		}

		/// <summary>
		/// Установка текста всплывающей подсказки (кнопка "Зависимость от частоты"),
		/// в зависимости от режима.
		/// </summary>
		/// <param name="enabled">Доступна ли панель "Зависимость от частоты"</param>
		/// <param name="useStopwaySearch">Использовать ли анализ выбега</param>
		private void SetParameterDependenceButtonTooltip(bool enabled, bool useStopwaySearch)
		{
		    // With stopway search the frequency view needs monotonous arguments, so its disabled
		    // hint differs from the normal mode.
		    this.m_ToolTipParameterDependenceString = enabled
				?
				""
				:
				ResourceLoaderStr.GetString(useStopwaySearch ? "hintNoMonotonousArgumentsLoaded" : "hintNoArgumentsLoaded");
		}

		/// <summary>
		/// Активировать элемент управления
		/// </summary>
		internal void ActivateControl()
		{
			// Deactivating first makes activation repeatable: content is hidden and the trend view
			// is stopped before being restarted, so a second activation does not stack on the
			// first.
			this.DeactivateControl();

			// The culture must be set before localizing, because LocalizeComponent reads its
			// strings through ResourceLoaderStr, which uses this culture.
			this.ActivateCulture();
			this.LocalizeComponent();
			this.HideContent(false);

			// All view buttons start disabled after activation; only the DataModel parameter
			// events enable them once non-empty parameter sets arrive.
			this.btnParameterDependenceFromFreqView.Enabled = false;
			this.btnStationaryTrackView.Enabled = false;
			this.btnDynamicTrackView.Enabled = false;
			this.m_ParameterDependenceFromTimeView.ActivateControl();
		}

		/// <summary>
		/// Деактивировать элемент управления
		/// </summary>
		internal void DeactivateControl()
		{
			this.HideContent(true);
			this.m_ParameterDependenceFromTimeView.DeactivateControl();
			this.btnParameterDependenceFromFreqView.Enabled = false;
			this.btnStationaryTrackView.Enabled = false;
			this.btnDynamicTrackView.Enabled = false;
		}

		/// <summary>
		/// Определение используемого языка пользовательского интерфейса
		/// </summary>
		private void ActivateCulture()
		{
			// Language is cast to an int and used as a culture identifier; a value that is not a
			// known culture makes the CultureInfo constructor throw.
			CultureInfo cultureInfo = new CultureInfo((int)this.m_InitPropModel.Language);
			ResourceLoaderStr.CultureInfo = cultureInfo;
			ResourceLoaderGra.CultureInfo = cultureInfo;
		}

		/// <summary>
		/// Перейти к заданному виду - открыть форму, соответствующую заданному виду
		/// </summary>
		internal void SwitchToView(ApftvoView view)
		{
			// The embedded trend view is stopped while a modal form is open and restarted when
			// ShowDialog returns, so only one view is active at a time. An unknown view value
			// opens nothing but still restarts the trend view.
			this.m_ParameterDependenceFromTimeView.DeactivateControl();
			switch (view)
			{
				case ApftvoView.ParameterDependenceFromFreqView:
					this.m_ParameterDependenceFromFreqForm.ShowDialog(this);
					break;
				case ApftvoView.StationaryTrackView:
					this.m_StationaryTrackForm.ShowDialog(this);
					break;
				case ApftvoView.DynamicTrackView:
					this.m_DynamicTrackForm.ShowDialog(this);
					break;
			}
			this.m_ParameterDependenceFromTimeView.ActivateControl();
		}

		/// <summary>
		/// Скрыть или отобразить видимые компоненты
		/// </summary>
		private void HideContent(bool hide)
		{
			this.pnlMainToolbar.Visible = !hide;
			this.pnlViews.Visible = !hide;
		}

		/// <summary>
		/// Обработать событие перемещения мышки по панели основного меню. 
		/// Отобразить всплывающую подсказку при наведении мышки на кнопку,
		/// если соответствующий ей вид не доступен.
		/// </summary>
		private void OnToolBarMouseMove(object sender, MouseEventArgs e)
		{
			// Disabled buttons raise no mouse events of their own, so hover over them is detected
			// on the toolbar panel by hit-testing the cursor position against its children.
			Control foundControl = this.pnlMainToolbar.GetChildAtPoint(e.Location);

			// Over empty toolbar space all flags are cleared so that re-entering any button shows
			// its tip again.
			if (foundControl == null)
			{
				this.m_ToolTipParameterDependenceShowing = false;
				this.m_ToolTipStationaryTrackShowing = false;
				this.m_ToolTipDynamicTrackShowing = false;
				this.tipMainToolbar.Active = false;
				return;
			}
				
			// The showing flag makes each button's tip appear only once per hover; without it
			// every mouse move would re-show the tip and restart its timer. An empty text is shown
			// for enabled buttons, which leaves no visible hint.
			if (this.btnParameterDependenceFromFreqView.Equals(foundControl) && 
				!this.m_ToolTipParameterDependenceShowing)
			{
				this.m_ToolTipParameterDependenceShowing = true;
				ShowToolTip(this.tipMainToolbar, foundControl, this.m_ToolTipParameterDependenceString);
				return;
			}
			if (this.btnStationaryTrackView.Equals(foundControl) && 
				!this.m_ToolTipStationaryTrackShowing)
			{
				this.m_ToolTipStationaryTrackShowing = true;
				ShowToolTip(this.tipMainToolbar, foundControl, this.m_ToolTipStationaryTrackString);
				return;
			}
			if (this.btnDynamicTrackView.Equals(foundControl) && 
				!this.m_ToolTipDynamicTrackShowing)
			{
				this.m_ToolTipDynamicTrackShowing = true;
				ShowToolTip(this.tipMainToolbar, foundControl, this.m_ToolTipDynamicTrackString);
			}
		}

		/// <summary>
		/// Обработать событие перемещения мышки за пределы панели основного меню. 
		/// Скрыть всплывающие подсказки.
		/// </summary>
		private void OnToolBarMouseLeave(object sender, EventArgs e)
		{
			this.m_ToolTipParameterDependenceShowing = false;
			this.m_ToolTipStationaryTrackShowing = false;
			this.m_ToolTipDynamicTrackShowing = false;
			this.tipMainToolbar.Active = false;
		}

		/// <summary>
		/// Отобразить всплывающую подсказку
		/// </summary>
		/// <param name="toolTip">Всплывающая подсказка</param>
		/// <param name="control">Элемент управления для отображения подсказки</param>
		/// <param name="message">Текст подсказки</param>
		private static void ShowToolTip(ToolTip toolTip, Control control, string message)
		{
            if (toolTip == null || control == null)
            {
                return;
            }

            // Hiding the tip first and showing an empty text resets any tip already open, so the
            // new text appears at once for the button just entered rather than waiting for the
            // initial delay or keeping the previous button's text.
            toolTip.Active = false;
            toolTip.Show("", control);
            toolTip.Active = true;
            // The tip is placed at the button's left edge, one button height down, so it sits just
            // below the button and does not cover it; it stays for AutoPopDelay milliseconds.
            toolTip.Show(message, control, 0, control.Bounds.Height, toolTip.AutoPopDelay);
		}

		/// <summary>
		/// Установка всплывающих подсказок кнопок
		/// при перемене данных прибора
		/// </summary>
		private void DataModel_FamilyDataChanged(object sender, ValueChangedEventArgs<IApftvFamilyData> e)
		{
			// Only the hint texts change here; button enabling is left to the parameter events, so
			// a button can show an empty hint while still disabled.
			bool enabled = (e.NewValue != null);

			this.m_ToolTipParameterDependenceString 
				= enabled 
				? 
				"" 
				: 
				ResourceLoaderStr.GetString("hintNoDataLoaded");

			this.m_ToolTipStationaryTrackString 
				= enabled 
				? 
				"" 
				: 
				ResourceLoaderStr.GetString("hintNoDataLoaded");

			this.m_ToolTipDynamicTrackString 
				= enabled 
				? 
				"" 
				: 
				ResourceLoaderStr.GetString("hintNoDataLoaded");
		}

		/// <summary>
		/// Режим активации и деактивации
		/// панели "Диаграмма Найквиста" при перемене 
		/// входных данных относительно параметров
		/// </summary>
		private void DataModel_ParametersForStationaryTrackChanged(
			object sender, ValueChangedEventArgs<System.Collections.Generic.ICollection<uint>> e)
		{
			// Both a null and an empty parameter collection disable the button.
			bool enabled = ((e.NewValue != null) && (e.NewValue.Count != 0));
			this.btnStationaryTrackView.Enabled = enabled;

			this.m_ToolTipStationaryTrackString 
				= enabled 
				? 
				"" 
				: 
				ResourceLoaderStr.GetString("hintNoDataLoaded");
		}

		/// <summary>
		/// Режим активации и деактивации
		/// панели "Зависимость от частоты" при перемене 
		/// входных данных относительно параметров
		/// </summary>
		private void DataModel_ParametersForDependenceFromFreqChanged
			(object sender, ValueChangedEventArgs<System.Collections.Generic.ICollection<uint>> e)
		{
			bool enabled = ((e.NewValue != null) && (e.NewValue.Count != 0));

			this.btnParameterDependenceFromFreqView.Enabled = enabled;

			this.SetParameterDependenceButtonTooltip(enabled, this.m_DataModel.UseStopwaySearch);
		}

		/// <summary>
		/// Режим активации и деактивации
		/// панели "АФЧХ выбега" при перемене 
		/// входных данных относительно параметров
		/// </summary>
		private void DataModel_ParametersForDynamicTrackChanged(
			object sender, ValueChangedEventArgs<System.Collections.Generic.ICollection<uint>> e)
		{
			bool enabled = (e.NewValue != null) && (e.NewValue.Count != 0);

			this.btnDynamicTrackView.Enabled = enabled;

			this.SetDynamicTrackButtonTooltip(enabled, this.m_DataModel.UseStopwaySearch);
		}

		/// <summary>
		/// Обновление текста кнопки "АФЧХ выбега" и всплывающих подсказок
		/// при перемене режима анализа выбега
		/// </summary>
		private void DataModel_UseStopwaySearchChanged
			(object sender, ValueChangedEventArgs<bool> e)
		{
			this.SetDynamicTrackButtonText(e.NewValue);

			// Hints are recomputed from the buttons' current enabled state, because only the mode
			// changed and the data did not.
			this.SetDynamicTrackButtonTooltip(this.btnDynamicTrackView.Enabled, e.NewValue);
			this.SetParameterDependenceButtonTooltip(this.btnParameterDependenceFromFreqView.Enabled, e.NewValue);
		}

		/// <summary>
		/// Соответствует перемене вида на странице главной панели моделей данных  - 
		/// отобразить запрошенный вид если он доступен
		/// </summary>
		private void ViewSelected(object sender, EventArgs e)
		{
			Control paneControl = sender as Control;
			if (paneControl == null || paneControl.Tag == null)
			{
				return;
			}

			// Only tags that are defined ApftvoView values are accepted; InitializeToolbar gives
			// each button its tag, and any other sender is ignored.
			if (!Enum.IsDefined(typeof(ApftvoView), paneControl.Tag))
			{
				return;
			}

			ApftvoView newView = (ApftvoView)paneControl.Tag;

			CancelEventArgs cancelModelDataArgs = new CancelEventArgs();
			// The state controller may set Cancel to veto the switch before any form is opened.
			this.m_StateController.OnBeforeSwitchToView(newView, cancelModelDataArgs);

			if (!cancelModelDataArgs.Cancel)
			{
				this.SwitchToView(newView);
			}

			return;
		}

		#region IApftvo_TrendsView Members

		IApftvo_TrendsViewInit IApftvo_TrendsView.Init
		{
			get { return this.m_TrendViewDataModel.Init; }
		}

		IApftvo_TrendsViewManager IApftvo_TrendsView.Manager
		{
			get { return this.m_TrendViewDataModel.Manager; }
		}

		IApftvo_TrendsViewUserProp IApftvo_TrendsView.UserProp
		{
			get { return this.m_TrendViewDataModel.UserProp; }
		}

		IApftvo_TrendsViewDevUserProp IApftvo_TrendsView.ScreenUserProp
		{
			get { return this.m_TrendViewDataModel.ScreenUserProp; }
		}

		IApftvo_TrendsViewDevUserProp IApftvo_TrendsView.PrinterUserProp
		{
			get { return this.m_TrendViewDataModel.PrinterUserProp; }
		}

		IApftvo_TrendsViewViewProp IApftvo_TrendsView.ScreenViewProp
		{
			get { return this.m_TrendViewDataModel.ScreenViewProp; }
		}

		IApftvo_TrendsViewViewProp IApftvo_TrendsView.PrinterViewProp
		{
			get { return this.m_TrendViewDataModel.PrinterViewProp; }
		}

		IApftvo_TrendsViewUISetup IApftvo_TrendsView.UISetup
		{
			get { return this.m_TrendViewDataModel.UISetup; }
		}

		IApftvo_TrendsViewRefTables IApftvo_TrendsView.RefTables
		{
			get { return this.m_TrendViewDataModel.RefTables; }
		}

		IApftvo_TrendsViewValueStyles IApftvo_TrendsView.ValueStyles
		{
			get { return this.m_TrendViewDataModel.ValueStyles; }
		}

		IApftvo_TrendsViewEvents IApftvo_TrendsView.Events
		{
			get { return this.m_TrendViewDataModel.Events; }
		}

		#endregion

		#region IApfTrendViewObject Members

		IApftvo_Init IApfTrendViewObject.Init
		{
			get { return m_InitPropModel; }
		}
		
		IApftvo_Algorithm IApfTrendViewObject.Algorithm
		{
			get { return this.m_DataModel; }
		}

		IApftvo_Configuration IApfTrendViewObject.Configuration
		{
			get { return m_ConfigurationModel; }
		}
		
		IApftvo_ViewProp IApfTrendViewObject.ViewProp
		{
			get { return this.m_ViewPropModel; }
		}

		IApftvo_UserProp IApfTrendViewObject.UserProp
		{
			get { return m_UserPropModel; }
		}

		IApftvo_PropStorage IApfTrendViewObject.PropStorage
		{
			get { return this.m_PropStorageController; }
		}

		IApftvo_Data IApfTrendViewObject.Data
		{
			get { return this.m_DataModel; }
		}

		IApftvo_DataState IApfTrendViewObject.DataState
		{
			get { return this.m_DataModel; }
		}

		/// <summary>
		/// Order on shutdown: family data is cleared first, then interaction ends, and finally the
		/// user settings are written to the property streams.
		/// </summary>
		void IApfTrendViewObject.ShutDown()
		{
			this.m_DataController.ClearFamilyData();
			this.m_StateController.EndInteraction();
            this.m_PropStorageController.UpdatePropStreams();
		}

		#endregion
	}
}
