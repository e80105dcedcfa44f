/*
 * Hosts a portable-device viewer for a structure node, shown only to users whose rights contain
 * "W". LoadDataFrom checks the rights. When they are missing, it destroys any existing viewer and
 * shows a message. Otherwise it creates and initializes the viewer once and reuses it on later
 * loads, and FreeDataLoaded destroys it.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Zenledor.VDEFacade;
using Zenledor.VDEaxPDVO;
using Zenledor.VDEHModel;
#endregion

namespace Zenledor.VDE
{
    internal class DPPortDevConnect : DataPage
    {
        public static String CaptionResName = "DPPortDevConnect_Title";
        public static String IconResName = "DeviceConnection";

        /// <summary>
        /// Null whenever no viewer exists, which is how LoadDataFrom creates it only once.
        /// </summary>
        PortableDeviceViewerWorkerBase m_pdv;

        private System.ComponentModel.IContainer components;

        public DPPortDevConnect()
            : base()
        {
            InitializeComponent();
            this.BackColor = SystemColors.Control;
        }

        public override void LoadDataFrom(Object dataObject)
        {
            StructNode node = dataObject as StructNode;

            // Arguments that are not StructNode are ignored.
            if (node == null) return;

            // Проверка прав пользователя на доступ к формуляру

            if (MainForm.TheForm.UserRights != null)
            {
                // When UserRights is null the check is skipped and the viewer is created. Without
                // "W" an existing viewer is destroyed and a message takes its place; with it, any
                // earlier message is cleared.
                bool haveRight = MainForm.TheForm.UserRights.Contains("W");
                if (!haveRight)
                {
                    if (m_pdv != null)
                    {
                        m_pdv.DestroyActiveX();
                        m_pdv = null;
                    }

                    string message = ResourceLoaderStr.GetString("DPPortDevConnect_NoRights");
                    DataPage.ShowHideMessageLabel(this, message);
                    return;
                }
                else
                    DataPage.ShowHideMessageLabel(this, "");
            }

            // Инициализация
            if (m_pdv == null)
            {
                // Created only when absent, so a later load keeps the viewer initialized with the
                // first node; OnExternalDataChanged is handed over as its update callback.
                m_pdv = new PortableDeviceViewerWorkerBase();
                m_pdv.CreateActiveX(this);
                m_pdv.Initialize(MainForm.CurConnectController, node,
                    new UpdateExternalData(this.OnExternalDataChanged));
            }
        }
        public override void FreeDataLoaded()
        {
            if (m_pdv == null) return;

            m_pdv.DestroyActiveX();
            m_pdv = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // DPPortDevConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DPPortDevConnect";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
