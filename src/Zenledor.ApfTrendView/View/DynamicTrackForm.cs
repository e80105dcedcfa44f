/*
 * Hosts one DynamicTrackView in a window and keeps the window title in step with the data model's
 * UseStopwaySearch flag. The five models passed to the constructor are kept only to be handed to
 * each new view. The view is built on Load and torn down on FormClosing. InitializeView tears down
 * any existing view first, so at most one is attached at a time. The title comes from a resource
 * string chosen by the flag and is updated through the model's change event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;


namespace Zenledor.ApfTrendView.View
{
    /// <summary>Форма динамического тренда.</summary>
    /// <remarks>
    /// Отображает трек динамического тренда.
    /// </remarks>
    internal class DynamicTrackForm : Form
    {
        #region Поля

        /// <summary>Модель данных инициализации.</summary>
        private readonly InitPropModel      m_InitPropModel;
        /// <summary>Модель данных конфигурации.</summary>
        private readonly ConfigurationModel m_ConfigurationModel;
        /// <summary>Модель данных внешнего вида.</summary>
        private readonly ViewPropModel      m_ViewPropModel;
        /// <summary>Модель данных пользовательских свойств.</summary>
        private readonly UserPropModel      m_UserPropModel;
        /// <summary>Модель данных.</summary>
        private readonly DataModel          m_DataModel;

        /// <summary>Элемент управления отображения динамического тренда.</summary>
        private DynamicTrackView            m_DynamicTrackView;

        /// <summary>Контейнер компонентов.</summary>
        private IContainer components;

        #endregion


        #region Методы - конструкторы, деструкторы

        /// <summary>Конструктор.</summary>
        public DynamicTrackForm(InitPropModel initPropModel,
                                ConfigurationModel configurationModel,
                                ViewPropModel viewPropModel,
                                UserPropModel userPropModel,
                                DataModel dataModel)
        {
            // параметры
            m_InitPropModel =         initPropModel;
            m_ConfigurationModel =    configurationModel;
            m_ViewPropModel =         viewPropModel;
            m_UserPropModel =         userPropModel;
            m_DataModel =             dataModel;

            // инициализация компонентов формы
            InitializeComponent();

            // задание строк ресурсов
            LocalizeComponent(m_DataModel.UseStopwaySearch);

            // подключение обработчиков событий
            m_DataModel.UseStopwaySearchChanged +=   DataModel_UseStopwaySearchChanged;
        }

        /// <summary>Деструктор.</summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed on an explicit Dispose. The hosted view is
            // removed and disposed by DeinitializeView when the form closes.
            if (disposing && (components != null))
            { components.Dispose(); }

            base.Dispose(disposing);
        }

        #endregion


        #region Методы - создание

        /// <summary>Задание строк ресурсов.</summary>
        private void LocalizeComponent(bool useStopwaySearch)
        {
            // The flag picks the key: true selects the stopway title, false the common one. This
            // runs once at construction and again on every flag change.
            Text =  ResourceLoaderStr.GetString(useStopwaySearch
                                                ? "titleStopwayDynamicTrackViewForm"
                                                : "titleCommonDynamicTrackViewForm");
        }

        #endregion


        #region Методы - управление

        /// <summary>Инициализация элемента отображения динамического тренда.</summary>
        private void InitializeView()
        {
            // Clearing first makes a repeated load replace the view instead of stacking a second
            // one on the form.
            DeinitializeView();

            // отображение элемента управления
            SuspendLayout();

            // The view receives the same model instances as the form, so both observe the same
            // DataModel events.
            m_DynamicTrackView =  new DynamicTrackView(m_InitPropModel,
                                                       m_ConfigurationModel,
                                                       m_ViewPropModel,
                                                       m_UserPropModel,
                                                       m_DataModel);
            // The view stays hidden while it is docked and added, and is shown only afterwards,
            // inside the suspended layout.
            m_DynamicTrackView.Visible =      false;
            // Fill docking makes the view take the whole client area.
            m_DynamicTrackView.Dock =         DockStyle.Fill;

            Controls.Add(m_DynamicTrackView);

            m_DynamicTrackView.Visible =      true;

            ResumeLayout();
            // Forces layout after resuming, so the docked view is sized before ActivateControl
            // runs.
            PerformLayout();

            // активизация элемента управления
            m_DynamicTrackView.ActivateControl();
        }

        /// <summary>Деинициализация элемента отображения динамического тренда.</summary>
        private void DeinitializeView()
        {
            // Returns early when no view exists, so closing before Load, or a second call, does
            // nothing.
            if (m_DynamicTrackView == null)
            { return; }

            // The view is hidden and deactivated before removal, the reverse order of
            // InitializeView.
            m_DynamicTrackView.Visible =  false;

            // деактивизация элемента управления
            m_DynamicTrackView.DeactivateControl();

            Controls.Remove(m_DynamicTrackView);

            // DynamicTrackView.Dispose also detaches the view from DataModel events. Nulling the
            // field lets the next InitializeView start clean.
            m_DynamicTrackView.Dispose();
            m_DynamicTrackView =          null;
        }

        #endregion


        #region Методы - обработчики событий

        /// <summary>Обработчик события загрузки формы.</summary>
        private void DynamicTrackForm_Load(object sender, EventArgs e)
        { InitializeView(); }

        /// <summary>Обработчик события закрытия формы.</summary>
        private void DynamicTrackForm_FormClosing(object sender, FormClosingEventArgs e)
        { DeinitializeView(); }

        /// <summary>Обработчик события изменения флага использования поиска по стоповкам.</summary>
        private void DataModel_UseStopwaySearchChanged(object sender, ValueChangedEventArgs<bool> e)
        { LocalizeComponent(e.NewValue); }

        #endregion


        #region Методы - инициализация компонентов

        /// <summary>Инициализация компонентов формы.</summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DynamicTrackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 566);
            this.MinimizeBox = false;
            this.Name = "DynamicTrackForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DynamicTrackViewForm";
            this.Load += new System.EventHandler(this.DynamicTrackForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DynamicTrackForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
