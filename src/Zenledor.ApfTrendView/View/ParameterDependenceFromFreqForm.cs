/*
 * Dialog that hosts a ParameterDependenceFromFreqView filling its client area, built from the five
 * models passed to the constructor. The view is created on Load and torn down on FormClosing, not
 * in the constructor. Around that lifetime, the form saves the value returned by _controlfp(0, 0)
 * at Load and passes it back to _controlfp when it closes, after the view is gone.
 */
#region namespace Zenledor.ApfTrendView.View
namespace Zenledor.ApfTrendView.View
#endregion
{
#region Using Directives

using System.Windows.Forms;

using Model = Zenledor.ApfTrendView.Model;
using Tools = Zenledor.ApfTrendView.Tools;

using SysCom = System.ComponentModel;

#endregion

    internal class ParameterDependenceFromFreqForm : Form
    {
        private readonly Model.InitPropModel m_InitPropModel;
        private readonly Model.ConfigurationModel m_ConfigurationModel;
        private readonly Model.ViewPropModel m_ViewPropModel;
        private readonly Model.UserPropModel m_UserPropModel;
        private readonly Model.DataModel m_DataModel;
        private ParameterDependenceFromFreqView m_ParameterDependenceFromFreqView;
        private int m_DefaultControlFP;
        private SysCom.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(802, 566);
            this.MinimizeBox = false;
            this.Name = "ParameterDependenceFromFreqForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ParameterDependenceFromParameterForm";
            this.Load += new System.EventHandler(this.ParameterDependenceFromFreqForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParameterDependenceFromFreqForm_FormClosing);
            this.ResumeLayout(false);
        }

        public ParameterDependenceFromFreqForm(Model.InitPropModel initPropModel, Model.ConfigurationModel configurationModel, Model.ViewPropModel viewPropModel, Model.UserPropModel userPropModel, Model.DataModel dataModel)
        {
            m_InitPropModel = initPropModel;
            m_ConfigurationModel = configurationModel;
            m_ViewPropModel = viewPropModel;
            m_UserPropModel = userPropModel;
            m_DataModel = dataModel;

            InitializeComponent();
            // Runs after InitializeComponent so the localized title replaces the designer's text;
            // if the string resource file is missing, the title becomes ####.
            LocalizeComponent();
        }

        private void LocalizeComponent()
        {
            this.Text = Tools.ResourceLoaderStr.GetString("titleParameterDependenceFromFreqForm");
        }

        private void InitializeView()
        {
            // Clearing any existing view first keeps at most one view in Controls, even if this
            // runs twice.
            DeinitializeView();
            this.SuspendLayout();
            m_ParameterDependenceFromFreqView = new ParameterDependenceFromFreqView(m_InitPropModel, m_ConfigurationModel, m_ViewPropModel, m_UserPropModel, m_DataModel);
            // The view stays hidden while it is docked and added inside the suspended layout, and
            // is shown only once it is part of the form.
            m_ParameterDependenceFromFreqView.Visible = false;
            m_ParameterDependenceFromFreqView.Dock = DockStyle.Fill;
            this.Controls.Add(m_ParameterDependenceFromFreqView);
            m_ParameterDependenceFromFreqView.Visible = true;
            this.ResumeLayout();
            this.PerformLayout();
            // Activated only after PerformLayout, so the view already has its docked size.
            m_ParameterDependenceFromFreqView.ActivateControl();
        }

        private void DeinitializeView()
        {
            // The null check makes repeated calls harmless. The view is deactivated before it is
            // removed and disposed.
            if (null != m_ParameterDependenceFromFreqView)
            {
                m_ParameterDependenceFromFreqView.Visible = false;
                m_ParameterDependenceFromFreqView.DeactivateControl();
                this.Controls.Remove(m_ParameterDependenceFromFreqView);
                m_ParameterDependenceFromFreqView.Dispose();
                m_ParameterDependenceFromFreqView = null;
            }
        }

        #region Common Changed Event Handler
        private void ParameterDependenceFromFreqForm_Load(object sender, System.EventArgs e)
        {
            m_DefaultControlFP = Tools.UnsafeNativeMethods._controlfp(0, 0);
            InitializeView();
        }

        private void ParameterDependenceFromFreqForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DeinitializeView();
            // The saved value is written back only after DeinitializeView, so the view's teardown
            // finishes first.
            Tools.UnsafeNativeMethods._controlfp(m_DefaultControlFP, 0xFFFFF);
        }
        #endregion
    }
}
