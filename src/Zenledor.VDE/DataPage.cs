/*
 * Base user control for data-editing pages, which derived pages extend by overriding the virtual
 * load, save, read-only and toolbar hooks. The constructor subscribes to the static
 * toolbar-settings event, and BeforeDestroy must be called to unsubscribe it and clear the page's
 * commands. Entering the page turns validation on and focuses the first top-level control with an
 * error. Leaving turns it off. While validation is on, the validating handler blocks focus changes
 * whenever the error provider holds a message for any control, including controls nested in panels
 * and group boxes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenledor.VDECommon;
using Zenledor.AstdGUITools;
using Zenledor.VDEFacade;
using Zenledor.VDECommonGUI;
using System.Resources;

namespace Zenledor.VDE {
	internal class DataPage : UserControl
	{                                   
		public static string CaptionResName = "<DataPage>";
		public static string IconResName = "<DataPage>";
        protected static readonly Color s_ColorReadOnlyCell = Color.FromArgb(254, 248, 236);
		protected CmdController	m_PageCmdController;
		private bool		m_IsChanged;

		private IContainer components;
		private ToolTip tipMaxLength;
		protected ErrorProvider errorProvider;

		public event EventHandler ExternalDataChanged;

		#region Constructors
		
		public DataPage()
		{
			InitializeComponent();
			m_PageCmdController = new CmdController();
			// Static event subscription; it holds a reference to this page until BeforeDestroy
			// removes it.
			ToolBarSettings.CurrentChanged += CommonToolbarSettingsChanged;
		}

		#endregion Constructors
		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DataPage));
			this.errorProvider = new ErrorProvider(this.components);
			this.tipMaxLength = new ToolTip(this.components);
			((ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			this.errorProvider.Icon = ((Icon)(resources.GetObject("errorProvider.Icon")));
			// 
			// tipMaxLength
			// 
			this.tipMaxLength.IsBalloon = true;
			this.tipMaxLength.ToolTipIcon = ToolTipIcon.Info;
			this.tipMaxLength.ToolTipTitle = "Максимальное количество символов";
			// 
			// DataPage
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.AutoScroll = true;
			this.AutoScrollMargin = new Size(14, 14);
			this.BackColor = Color.Transparent;
			this.DoubleBuffered = true;
			this.Name = "DataPage";
			this.Size = new Size(500, 500);
			this.Load += new EventHandler(this.DataPageLoadEventHandler);
			this.Leave += new EventHandler(this.DataPageLeaveEventHandler);
			this.Enter += new EventHandler(this.DataPageEnterEventHandler);
			((ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
		#region Event Handlers
		
		private void DataPageLoadEventHandler(object sender, EventArgs e)
		{
			// Resource strings are read only at run time. The Tag holds the format string later
			// used to build the max-length tip text.
			if (!DesignMode) {
				tipMaxLength.ToolTipTitle = ResourceLoaderStr.GetString("TextBoxMaxLengthReachedTipTitle");
				tipMaxLength.Tag = ResourceLoaderStr.GetString("TextBoxMaxLengthReachedTipTextFmt");
				LocalizeAndLoadImages();
			}
		}

		private void DataPageEnterEventHandler(object sender, EventArgs e)
		{
			CausesValidation = true;
			
			// Only direct children are scanned here. Selection stops at the first one with a
			// non-empty error message.
			foreach (Control control in Controls) {
				string message = errorProvider.GetError(control);
				if (message != "") {
					control.Select();
					break;
				}
			}
		}

		private void DataPageLeaveEventHandler(object sender, EventArgs e)
		{
			CausesValidation = false;
		}
		
		#endregion Event Handlers
		#region Implementation
		
		protected RefTable RefTable
		{
			get {
				return ModeWindow1DB.RefTable;
			}
		}

		protected void DataChangedEventHandler(object sender, EventArgs e)
		{
			IsChanged = true;
		}
		
		protected void DataValidatingEventHandler(object sender, CancelEventArgs e)
		{
			// CausesValidation is false after Leave, so switching away from the page is never
			// blocked by a pending error.
			if (!CausesValidation) return;
			e.Cancel = IsDataError();
		}

		/// <summary>
		/// Lets the box accept one character past its nominal limit, so that overflow can be
		/// detected, undone and explained with a tip. For example, MaxLength 32 becomes 33. When
		/// the text reaches 33 characters, the character before the caret is removed and the tip
		/// reports 32. After the bump, the limit no longer matches a case, so it is not raised
		/// again.
		/// </summary>
		protected void LimitedTextBoxTextChangedEventHandler(object sender, EventArgs e) {
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;
			
			switch (textBox.MaxLength) {
				case 3 :
					textBox.MaxLength = 4;
					break;
				case 32 :
					textBox.MaxLength = 33;
					break;
				case 128 :
					textBox.MaxLength = 129;
					break;
				case 1024 :
					textBox.MaxLength = 1025;
					break;
			}
			
			if (textBox.Text.Length == textBox.MaxLength) {
				// The caret sits just after the character that was typed, so the character at
				// caret minus one is the one removed.
				int selectionStart						= textBox.SelectionStart - 1;
				textBox.Text							= textBox.Text.Remove(selectionStart, 1);
				textBox.SelectionStart					= selectionStart;
				textBox.SelectionLength					= 0;
				textBox.ScrollToCaret();
				
				string tipText = String.Format(tipMaxLength.Tag.ToString(), textBox.MaxLength - 1);
				ToolTipEx.ShowToolTip(tipMaxLength, textBox, tipText);
			} else {
				// An empty text is passed when the text is under the limit.
				ToolTipEx.ShowToolTip(tipMaxLength, textBox, "");
			}
		}
		
		/// <summary>
		/// Children of panels and group boxes are checked before the container's own error message.
		/// </summary>
		protected bool IsDataErrorIn(Control control) {
			if (control is Panel || control is GroupBox) {
				foreach (Control subControl in control.Controls) {
					if (IsDataErrorIn(subControl)) {
						return true;
					}
				}
			}

			if (errorProvider.GetError(control) != "") {
				return true;
			}
			
			return false;
			
		}

		/// <summary>
		/// The fixed name is the lookup key for the message label. The label is reused if present
		/// and created at (20,20) otherwise. An empty or null message restores every other child. A
		/// non-empty message hides them.
		/// </summary>
		protected static void ShowHideMessageLabel(Control control, string message) {
			// пытаемся найти метку с текстом сообщения
			Label messageLabel = control.Controls["E86B6845_7F07_4287_86A4_4DA407D18B89"] as Label;

			if (String.IsNullOrEmpty(message)) {
				// если сообщение не задано, скрываем метку
				if (messageLabel != null) {
					messageLabel.Hide();
				}

				// и показываем все другие элементы управления
				foreach (Control subControl in control.Controls) {
					if (subControl.Name != "E86B6845_7F07_4287_86A4_4DA407D18B89") {
						subControl.Show();
					}
				}
			} else {
				// иначе создаем или показываем метку и текст в ней
				if (messageLabel == null) {
					messageLabel = new Label();
					messageLabel.Name = "E86B6845_7F07_4287_86A4_4DA407D18B89";
					control.Controls.Add(messageLabel);
				}
				messageLabel.Location = new Point(20, 20);
				messageLabel.AutoSize = true;
				messageLabel.Visible = true;
				messageLabel.Text = message;

				// и скрываем все другие элементы управления на переданной форме
				foreach (Control subControl in control.Controls) {
					if (subControl.Name != "E86B6845_7F07_4287_86A4_4DA407D18B89") {
						subControl.Hide();
					}
				}
			}
		}

		/// <summary>
		/// Raises ExternalDataChanged only when it has subscribers.
		/// </summary>
		protected void OnExternalDataChanged(EventArgs args) {
			if (ExternalDataChanged != null) {
				ExternalDataChanged(this, args);
			}
		}

		protected virtual void LocalizeAndLoadImages() { }

		protected virtual void CommonToolbarSettingsChanged(object sender, EventArgs e) { }
		#endregion Implementation

		#region Properties

    public static Color get_ColorReadOnlyCell() {
      return s_ColorReadOnlyCell;
    }

    public bool IsChanged
    {
      get { return m_IsChanged; }
      set { m_IsChanged = value; }
    }

    public virtual ToolStrip MainToolbar
    {
      get { return null; }
    }

    #endregion Properties

    #region Methods

    public virtual void MakeReadOnly()
    {
    }

    /// <summary>
    /// Returns true at the first control whose subtree has an error. With no controls it returns
    /// false.
    /// </summary>
    public virtual bool IsDataError()
    {
      bool err = false;
      
      foreach (Control c in Controls) {
        err = IsDataErrorIn(c);
        if (err) break;
      }
      return err;
    }

    public virtual void LoadDataFrom(object dataObject)
    {
    }

    public virtual void ObjectRenamed(string newName)
    {
    }

    public virtual bool SaveDataTo(object dataObject)
    {
      return true; 
    }
   
    public virtual void FreeDataLoaded()
    {
    }

    /// <summary>
    /// Must run before disposal. Otherwise the static event keeps calling this page's handler.
    /// </summary>
    public virtual void BeforeDestroy()
    {
      m_PageCmdController.Commands.Clear();
			ToolBarSettings.CurrentChanged -= CommonToolbarSettingsChanged;
    }

		public virtual void UpdateToolBarLook() { }

    #endregion Methods
  }
}
