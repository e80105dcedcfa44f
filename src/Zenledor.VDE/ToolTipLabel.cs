using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.VDE
{
    /// <summary>
    /// Напдис с настраиваемым всплывающим текстом.
    /// </summary>
    internal class ToolTipLabel : UserControl
    {
        #region Support enums

        /// <summary> Вертикальное положение надписи по вертикали. </summary>
        public enum enumVerticalAlign
        {
            /// <summary> По верху. </summary>
            AlignTop = 0,

            /// <summary> По центру. </summary>
            AlignCenter = 4,

            /// <summary> По низу. </summary>
            AlignBottom = 8,
        }

        /// <summary> Многоточие на конце строки. </summary>
        public enum enumEllipsisValue
        {
            /// <summary> Нет многоточия. </summary>
            NoEllipsis = 0,

            /// <summary> Многоточие по левому краю (для пути вроде) - начало отрезается. </summary>
            PathEllipsis = 0x00004000,

            /// <summary> На конце. </summary>
            EndEllipsis = 0x00008000,
        }

        #endregion

        /// <summary> Текст надписи. </summary>
        private string m_Caption;

        /// <summary> Многоточие в конце строки, если не помещается? </summary>
        private enumEllipsisValue m_EllipsisValue;

        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip;
        private ContextMenuStrip cmnuMain;
        private ToolStripMenuItem mnuCopy;

        /// <summary> Показывать всплывающий текст? </summary>
        private bool m_ShowToolTip = true;

        /// <summary> Вертикальный выравнивания текста. </summary>
        private enumVerticalAlign m_VerticalAlign = enumVerticalAlign.AlignCenter;

        /// <summary>
        /// Создает новый TooltipLabel
        /// </summary>
        public ToolTipLabel()
        {
            // Must run before Caption is set, because the Caption setter uses toolTip and mnuCopy.
            InitializeComponent();

            // Изначально текст равен имени контрола
            this.Caption = this.Name;
        }

        /// <summary>
        /// Cоздаёт ToolTip
        /// </summary>
        private void SetToolTip()
        {
            // Назначение подсказки
            if (m_ShowToolTip)
            {
                // The tip is shown only when the text is at least as wide as the client area, i.e.
                // clipped. In a 283 px control, 300 px of text gets a tip and 200 px does not.
                if (TextRenderer.MeasureText(m_Caption, this.Font).Width >= this.ClientRectangle.Width)
                {
                    // Nothing is removed here when the text fits, so the setters call RemoveAll
                    // before this.
                    toolTip.SetToolTip(this, m_Caption);
                }
            }
        }

        /// <summary> После загрузки формы - чтобы был ресурс. </summary>
        private void ToolTipLabel_Load(object sender, EventArgs e)
        {
            SetToolTip();

            // The resource loader is bypassed in the designer. Copy is enabled only for non-empty
            // text.
            mnuCopy.Text = ( this.DesignMode ) ? "&Копировать" : ResourceLoaderStr.GetString("mnuEditCopyText");
            mnuCopy.Enabled = !string.IsNullOrEmpty(m_Caption);
        }

        /// <summary> При изменении формы надо обновить ToolTip. </summary>
        private void ToolTipLabel_Paint(object sender, PaintEventArgs e)
        {
            // The enum values equal TextFormatFlags bits (Top 0, VerticalCenter 4, Bottom 8,
            // PathEllipsis 0x4000, EndEllipsis 0x8000), so the casts map directly and horizontal
            // alignment stays Left. Keep the numbers in step.
            TextFormatFlags flags = (TextFormatFlags) m_EllipsisValue | (TextFormatFlags) m_VerticalAlign;

            // The text is drawn only here. Caption, not Control.Text, is what is shown.
            TextRenderer.DrawText(e.Graphics, m_Caption, this.Font, this.ClientRectangle, this.ForeColor, flags);
        }

        /// <summary> При выделении мышью - сделает так. </summary>
        private void ToolTipLabel_MouseEnter(object sender, EventArgs e)
        {
            SetToolTip();
        }

        /// <summary> При снятии указателя.Дабы пропала подсказка. </summary>
        private void ToolTipLabel_MouseLeave(object sender, EventArgs e)
        {
            // Any tip is dropped on leave, and the width check runs again on the next enter, so
            // resizes are picked up.
            toolTip.RemoveAll();
        }

        /// <summary> Копируем текст в буфер. </summary>
        private void mnuCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // The clipboard can be held by another process and throw; a failed copy is ignored
                // so the menu click never raises.
                Clipboard.SetText(m_Caption, TextDataFormat.UnicodeText);
            }
            catch
            { }
        }

        #region Publics

        /// <summary> Установить/получить текст надписи. </summary>
        public string Caption
        {
            get { return m_Caption; }
            set
            {
                m_Caption = value;

                toolTip.RemoveAll();
                SetToolTip();

                // Refresh repaints at once, because the text exists only in Paint.
                this.Refresh();
                // An empty or null caption leaves Copy disabled.
                mnuCopy.Enabled = !string.IsNullOrEmpty(m_Caption);        
            }
        }

        /// <summary> Показывать всплывающий текст? </summary>
        public bool ShowToolTip 
        {
            get { return m_ShowToolTip; }
            set
            {
                m_ShowToolTip = value;

                toolTip.RemoveAll();
                SetToolTip();
            }
        }

        /// <summary> Многоточие в конце. </summary>
        public enumEllipsisValue Ellipsis 
        {
            get { return m_EllipsisValue; }
            set
            {
                m_EllipsisValue = value;
                Refresh();
            }
        }

        /// <summary> Вертикальный выравнивания текста. </summary>
        public enumVerticalAlign VerticalAlign 
        {
            get { return m_VerticalAlign; }
            set
            {
                m_VerticalAlign = value;
                Refresh();
            }
        }

        /// <summary> Удалить подсказку и обнулить текст. </summary>
        public void Clear()
        {
            Caption = "";
            Refresh();
        }

        #endregion

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmnuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmnuMain
            // 
            this.cmnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopy});
            this.cmnuMain.Name = "cmnuMain";
            this.cmnuMain.ShowImageMargin = false;
            this.cmnuMain.Size = new System.Drawing.Size(86, 26);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(85, 22);
            this.mnuCopy.Text = "Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // ToolTipLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ContextMenuStrip = this.cmnuMain;
            this.Name = "ToolTipLabel";
            this.Size = new System.Drawing.Size(283, 26);
            this.Load += new System.EventHandler(this.ToolTipLabel_Load);
            this.MouseLeave += new System.EventHandler(this.ToolTipLabel_MouseLeave);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ToolTipLabel_Paint);
            this.MouseEnter += new System.EventHandler(this.ToolTipLabel_MouseEnter);
            this.cmnuMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
