/*
 * A user control that paints a word-wrapped caption itself and adds a vertical scroll bar when the
 * text is taller than the control. CalculateSpace measures the caption with TextRenderer, decides
 * whether the scroll bar is needed and sets its range in whole text lines. The Paint handler then
 * draws the text moved up by the scroll position times the line height. Setting Caption, Clear,
 * resizing and Load recalculate this, while scroll-bar events and the mouse wheel change the
 * position and repaint. A context menu copies the caption to the clipboard, and WndProc draws a
 * one-pixel frame over the border when BorderStyle is FixedSingle.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zenledor.VDE
{
    internal class ScrollableLabel : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private VScrollBar vScrollBar;
        private ContextMenuStrip cmnuMain;
        private ToolStripMenuItem mnuCopy;

        public ScrollableLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by measuring and drawing, so the wrap used for the scroll range matches the
        /// painted text.
        /// </summary>
        private const TextFormatFlags m_TextFormatFlags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl;

        private string	m_Caption = "";
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public string Caption
        {
            get { return m_Caption; }
            set 
            {
                m_Caption = value;
                // Recalculates before Refresh so the scroll bar state is current when the new text
                // is painted.
                CalculateSpace();
                Refresh();

                // Show Copy menu item only for non empty text
                mnuCopy.Enabled = !string.IsNullOrEmpty(m_Caption);
            }
        }
        public void Clear()
        {
            m_Caption = "";
            CalculateSpace();
            Refresh();
        }

    	/// <summary>
    	/// Height of one text line in pixels; one scroll step moves the text by this much.
    	/// </summary>
    	private int m_HeigtString = 0;

		private void ScrollableLabel_Load(object sender, System.EventArgs e)
		{
    		CalculateSpace();

            // In the designer the resource lookup is not used and a fixed caption is shown
            // instead.
            mnuCopy.Text = this.DesignMode ? "&Копировать" : ResourceLoaderStr.GetString("mnuEditCopyText");
            // This follows the current Caption, which may already have been set.
            mnuCopy.Enabled = !string.IsNullOrEmpty(m_Caption); // Copy to clipboard will be available only for non empty text in label.
		}

		private void CalculateSpace()
		{
			// Line height comes from measuring a single character. A non-positive height returns
			// early and leaves the scroll bar as it was.
			Size sz = TextRenderer.MeasureText("s",this.Font);
			m_HeigtString = sz.Height;
			if(m_HeigtString <= 0) return;
			
			Size szClient = new Size(ClientRectangle.Width, ClientRectangle.Height);
			Size sz2 = TextRenderer.MeasureText(m_Caption, this.Font, szClient, 
				TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			
			int i = 0;
			if (m_HeigtString != 0)
				i = sz2.Height / m_HeigtString;
            // A measured height below one line, such as for an empty caption, hides the scroll
            // bar.
            if (i == 0)
            {
                vScrollBar.Visible = false;
                return;
            }
            if (sz2.Height > ClientRectangle.Height)
            {
                // Measures again with the scroll bar's width removed, since the bar narrows the
                // text and can add lines. The range counts the hidden pixels in whole lines,
                // rounded up: 30 hidden pixels at 13 pixels a line give 29/13+1 = 3 steps. Value
                // is reset to 0, so each recalculation returns to the top.
                sz2 = TextRenderer.MeasureText(m_Caption, this.Font,
                    new Size(ClientRectangle.Width - vScrollBar.Width, ClientRectangle.Height), m_TextFormatFlags);
                int delta = sz2.Height - ClientRectangle.Height;
                vScrollBar.Minimum = 0;
                vScrollBar.Value = 0;
                vScrollBar.Maximum = (delta - 1) / m_HeigtString + 1;
                vScrollBar.SmallChange = 1;
                vScrollBar.LargeChange = 1;
                vScrollBar.Visible = true;
            }
            else
            {
                vScrollBar.Visible = false;
            }
		}
		
		void VScrollBarScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Only queues a repaint; the position itself is applied through ValueChanged.
			Invalidate();
		}

		void ScrollableLabelResize(object sender, System.EventArgs e)
		{
			CalculateSpace();
			Refresh();
		}
		
		void VScrollBarValueChanged(object sender, System.EventArgs e)
		{
			// Repaints for every value change, including those made in OnMouseWheel that raise no
			// Scroll event.
			Refresh();
			vScrollBar.Refresh();
		}

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Without a visible scroll bar the wheel is passed on unchanged.
            if (!vScrollBar.Visible)
            {
                base.OnMouseWheel(e);
                return;
            }
            // A positive delta moves up one line. Every other delta moves down one
            // line. The bound checks keep Value within 0..Maximum.
            if (e.Delta > 0)
            {
                if (vScrollBar.Value > 0)
                    vScrollBar.Value -= 1;
            }
            else
            {
                if (vScrollBar.Value < vScrollBar.Maximum)
                    vScrollBar.Value += 1;
            }
            base.OnMouseWheel(e);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == (int) Windows_BuildEnums.WM_NCPAINT)
            {
                // Default non-client painting runs first, then a one-pixel frame is drawn over it
                // through the window DC, which includes the border area. With a visual theme
                // active the frame uses the scroll-bar colour, otherwise the button-shadow colour.
                base.WndProc(ref m);

                if (BorderStyle == BorderStyle.FixedSingle && VDE.Windows_UxTheme.IsThemeActive() != 0)
                {
                    IntPtr hDC = VDE.Windows_User32.GetWindowDC(this.Handle);
                    if (hDC != IntPtr.Zero)
                    {
                        Graphics g = Graphics.FromHdc(hDC);
                        g.DrawRectangle(new Pen(SystemColors.ScrollBar, 1),
                                        0, 0, g.VisibleClipBounds.Width - 1, g.VisibleClipBounds.Height - 1);
                        g.Dispose();
                        // The DC from GetWindowDC is released after the Graphics built on it is
                        // disposed.
                        VDE.Windows_User32.ReleaseDC(this.Handle, hDC);
                    }
                }
                else if (BorderStyle == BorderStyle.FixedSingle) 
                {
                    IntPtr hDC = VDE.Windows_User32.GetWindowDC(this.Handle);
                    if (hDC != IntPtr.Zero)
                    {
                        Graphics g = Graphics.FromHdc(hDC);
                        g.DrawRectangle(new Pen(SystemColors.ButtonShadow, 1),
                                        0, 0, g.VisibleClipBounds.Width - 1, g.VisibleClipBounds.Height - 1);
                        g.Dispose();
                        VDE.Windows_User32.ReleaseDC(this.Handle, hDC);
                    }
                }

                return;
            }
            base.WndProc(ref m);
        }

        private void ScrollableLabel_Paint(object sender, PaintEventArgs e)
		{
			int delta = 0;
			if (vScrollBar.Visible)
			{
				// Narrows the text area by the scroll bar's width while the bar is visible.
				delta = vScrollBar.Width;
			}			
			// The layout rectangle starts Value lines above the client area and grows by the same
			// amount, so the text is drawn moved up: Value 2 with 13-pixel lines puts the top at
			// -26.
			Rectangle clipRect = new Rectangle(ClientRectangle.Left, -vScrollBar.Value * m_HeigtString,
			                                   ClientRectangle.Width - delta, ClientRectangle.Height + vScrollBar.Value * m_HeigtString);
			TextRenderer.DrawText(e.Graphics, m_Caption, this.Font, clipRect, this.ForeColor, TextFormatFlags.WordBreak |TextFormatFlags.TextBoxControl );
		}

        private void mnuCopy_Click(object sender, EventArgs e)
        {
            // Any exception from Clipboard.SetText is swallowed, so a failed copy shows nothing to
            // the user.
            try
            {
                // Copy the caption to the Clipboard
                Clipboard.SetText(m_Caption, TextDataFormat.UnicodeText);
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.cmnuMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(196, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 52);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.VScrollBarValueChanged);
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.VScrollBarScroll);
            // 
            // cmnuMain
            // 
            this.cmnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCopy});
            this.cmnuMain.Name = "cmnuMain";
            this.cmnuMain.ShowImageMargin = false;
            this.cmnuMain.Size = new System.Drawing.Size(128, 48);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Name = "mnuCopy";
            this.mnuCopy.Size = new System.Drawing.Size(110, 22);
            this.mnuCopy.Text = "Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // ScrollableLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ContextMenuStrip = this.cmnuMain;
            this.Controls.Add(this.vScrollBar);
            this.Name = "ScrollableLabel";
            this.Size = new System.Drawing.Size(213, 52);
            this.Load += new System.EventHandler(this.ScrollableLabel_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScrollableLabel_Paint);
            this.Resize += new System.EventHandler(this.ScrollableLabelResize);
            this.cmnuMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
	}
}
