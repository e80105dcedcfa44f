/*
 * Hosts one DtvoDynamicTrackView in a window that shows no icon, no taskbar entry and no minimize
 * box. The constructor stores the five models it receives and later passes them unchanged to the
 * view. The view is created when the form loads and torn down when the form starts closing. The
 * window title follows the data model's UseStopwaySearch flag. It is set once during construction
 * and again each time the model raises UseStopwaySearchChanged.
 */
using System;
using System.Windows.Forms;

using SysaBex;

using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.View
{
    using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
    /// <summary>
    /// Форма для отображения окна динамического анализа, открываемая при выборе
    /// соответствующего меню в окне DtvoCommonTrackView.
    /// </summary>
    internal partial class DtvoDynamicTrackForm : Form
    {
        #region Констурукторы

        public DtvoDynamicTrackForm(
            DtvoInitPropModel initPropModel,
            DtvoConfigurationModel configurationModel,
            DtvoViewPropModel viewPropModel,
            DtvoUserPropModel userPropModel,
            DtvoDataModel dataModel)
        {
            // The models must be stored before the Load event, because InitializeView reads them
            // to build the view.
            m_InitPropModel = initPropModel;
            m_ConfigurationModel = configurationModel;
            m_ViewPropModel = viewPropModel;
            m_UserPropModel = userPropModel;
            m_DataModel = dataModel;

            InitializeComponent();
            // This must run after InitializeComponent, which sets a placeholder title; in the
            // other order the placeholder text would stay.
            LocalizeComponent(m_DataModel.UseStopwaySearch);

            m_DataModel.UseStopwaySearchChanged +=
                DataModel_UseStopwaySearchChanged;
        }

        #endregion

        #region Подготовка компонента для работы на различных языках

        /// <summary>
        /// The flag picks the resource key: true gives the stopway title and false gives the common
        /// title.
        /// </summary>
        private void LocalizeComponent(bool useStopwaySearch)
        {
            this.Text = ResourceLoaderStr.GetString(
                useStopwaySearch ?
                "titleStopwayDynamicTrackViewForm" :
                "titleCommonDynamicTrackViewForm");
        }

        #endregion

        #region Инициализация и деинициализация интерфейса пользователя

        private void InitializeView()
        {
            // Disposes any view left from an earlier call, so the form never holds two views at
            // once.
            DeinitializeView();

            this.SuspendLayout();

            m_DynamicTrackView =
                new DtvoDynamicTrackView(
                    m_InitPropModel,
                    m_ConfigurationModel,
                    m_ViewPropModel,
                    m_UserPropModel,
                    m_DataModel);

            // The view stays hidden while it is docked and added, and is shown only after it is in
            // place.
            m_DynamicTrackView.Visible = false;
            m_DynamicTrackView.Dock = DockStyle.Fill;
            this.Controls.Add(m_DynamicTrackView);
            m_DynamicTrackView.Visible = true;

            this.ResumeLayout();
            this.PerformLayout();

            // Activation comes after the control is in the form and laid out; ActivateControl sets
            // the view object's work mode, panels and frequency unit.
            m_DynamicTrackView.ActivateControl();
        }

        private void DeinitializeView()
        {
            if (m_DynamicTrackView != null)
            {
                // Teardown reverses InitializeView: hide, deactivate, remove, then dispose.
                // Nulling the field makes a second call do nothing.
                m_DynamicTrackView.Visible = false;

                m_DynamicTrackView.DeactivateControl();

                this.Controls.Remove(m_DynamicTrackView);
                m_DynamicTrackView.Dispose();
                m_DynamicTrackView = null;
            }
        }

        #endregion

        #region События класса DtvoDynamicTrackForm

        #region Реализация событий формы

        private void DtvoDynamicTrackForm_Load(object sender, EventArgs e)
        {
            InitializeView();
        }

        /// <summary>
        /// Frees the view while the form is still open, before the form itself is disposed.
        /// </summary>
        private void DtvoDynamicTrackForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DeinitializeView();
        }

        #endregion

        #region Обработка событий DtvoDataModel

        private void DataModel_UseStopwaySearchChanged(object sender, ValueChangedEventArgs<bool> e)
        {
            LocalizeComponent(e.NewValue);
        }

        #endregion

        #endregion

        #region Освобождение ресурсов, занятых формой

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Инициализация компонента

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 566);
            this.MinimizeBox = false;
            this.Name = "DtvoDynamicTrackForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DtvoDynamicTrackViewForm";
            this.Load += new EventHandler(this.DtvoDynamicTrackForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.DtvoDynamicTrackForm_FormClosing);

            this.ResumeLayout(false);
        }

        #endregion

        #region Поля Windows-формы

        /// <summary>
        /// These models are handed in by the creator; the form only forwards them to the view.
        /// </summary>
        private readonly DtvoInitPropModel m_InitPropModel;
        private readonly DtvoConfigurationModel m_ConfigurationModel;
        private readonly DtvoViewPropModel m_ViewPropModel;
        private readonly DtvoUserPropModel m_UserPropModel;
        private readonly DtvoDataModel m_DataModel;
        private DtvoDynamicTrackView m_DynamicTrackView;

        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
