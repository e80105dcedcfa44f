/*
 * A Windows Forms dialog that hosts one DtvoParameterDependenceFromFreqView, docked to fill its
 * client area. The five models given to the constructor are kept and passed unchanged to each new
 * view. The view is built when the form loads and torn down when the form is closing.
 * InitializeView always calls DeinitializeView first, so at most one view is attached at a time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.DeviceTrendView.Model;
using Zenledor.DeviceTrendView.Tools;

namespace Zenledor.DeviceTrendView.View
{
    /// <summary>
    /// Stellt das Fenster PararameterDependenceFromFreqFenster dar.
    /// </summary>
    internal class DtvoParameterDependenceFromFreqForm : Form
    {
        /// <summary>
        /// These model references are only stored here and forwarded to the view; the form itself
        /// never reads them.
        /// </summary>
        private readonly DtvoInitPropModel m_InitPropModel; // Das InitPropModel
        private readonly DtvoConfigurationModel m_ConfigurationModel; // Das CkonfigurationModel
        private readonly DtvoViewPropModel m_ViewPropModel; // Das ViewPropModel
        private readonly DtvoUserPropModel m_UserPropModel; // Das UserPropModel
        private readonly DtvoDataModel m_DataModel; // Das DataModel

        /// <summary>
        /// This is null before Load and after DeinitializeView; otherwise it holds the single
        /// docked view in Controls.
        /// </summary>
        private DtvoParameterDependenceFromFreqView m_ParameterDependenceFromFreqView; // Zeigt die Abhängigkeit eines Parameters von der Frequenz.

        /// <summary>
        /// Nothing is ever added to this container, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Erstelle ein Fenster der Abhängigkeit eines Parameters von der Frequenz.
        /// </summary>
        /// <param name="initPropModel">Das InitPropModel.</param>
        /// <param name="configurationModel">Das ConfigurationModel</param>
        /// <param name="viewPropModel">Das ViewPropModel.</param>
        /// <param name="userPropModel">Das UserPropModel.</param>
        /// <param name="dataModel">Das DataModel.</param>
        public DtvoParameterDependenceFromFreqForm(DtvoInitPropModel initPropModel, DtvoConfigurationModel configurationModel, DtvoViewPropModel viewPropModel, DtvoUserPropModel userPropModel, DtvoDataModel dataModel)
        {
            m_InitPropModel = initPropModel;
            m_ConfigurationModel = configurationModel;
            m_ViewPropModel = viewPropModel;
            m_UserPropModel = userPropModel;
            m_DataModel = dataModel;

            InitializeComponent();
            // This must follow InitializeComponent, which sets a placeholder Text that this call
            // overwrites.
            LocalizeComponent();
        }

        //--

        /// <summary>
        /// Lokalisiert die Controls.
        /// </summary>
        private void LocalizeComponent()
        {
            Text = ResourceLoaderStr.GetString("titleParameterDependenceFromFreqForm");
        }

        /// <summary>
        /// Intialisiert die Ansicht.
        /// </summary>
        private void InitializeView()
        {
            // Any earlier view is removed first, so a repeated call does not stack two docked
            // views.
            DeinitializeView();

            //--
            
            SuspendLayout();

            //--
            
            m_ParameterDependenceFromFreqView = new DtvoParameterDependenceFromFreqView(m_InitPropModel, m_ConfigurationModel, m_ViewPropModel, m_UserPropModel, m_DataModel);
            // The view is added hidden while layout is suspended, so it is only shown after Fill
            // docking is in place.
            m_ParameterDependenceFromFreqView.Visible = false;
            m_ParameterDependenceFromFreqView.Dock = DockStyle.Fill;
            Controls.Add(m_ParameterDependenceFromFreqView);

            //--

            m_ParameterDependenceFromFreqView.Visible = true;
            ResumeLayout();

            // Layout is forced now so the docked view is sized before ActivateControl is called.
            PerformLayout();

            //--

            m_ParameterDependenceFromFreqView.ActivateControl();
        }

        /// <summary>
        /// Deintialisiert die Ansicht.
        /// </summary>
        private void DeinitializeView()
        {
            if (m_ParameterDependenceFromFreqView != null)
            {
                m_ParameterDependenceFromFreqView.Visible = false;

                // Deactivation comes before removal and Dispose, reversing the order in which
                // InitializeView activates the view last.
                m_ParameterDependenceFromFreqView.DeactivateControl();

                Controls.Remove(m_ParameterDependenceFromFreqView);
                m_ParameterDependenceFromFreqView.Dispose();
                // Clearing the field makes a second call do nothing, for example on closing after
                // the view was already released.
                m_ParameterDependenceFromFreqView = null;
            }
        }

        //--


        private void DtvoParameterDependenceFromFreqForm_Load(object sender, EventArgs e)
        {
            InitializeView();
        }

        private void DtvoParameterDependenceFromFreqForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DeinitializeView();
        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base call also disposes any child controls still in Controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erstellt das Layout des Fensters.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(802, 566);
            MinimizeBox = false;
            Name = "DtvoParameterDependenceFromFreqForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "DtvoParameterDependenceFromParameterForm";
            Load += new EventHandler(DtvoParameterDependenceFromFreqForm_Load);
            FormClosing += new FormClosingEventHandler(DtvoParameterDependenceFromFreqForm_FormClosing);

            ResumeLayout(false);
        }
    }
}
