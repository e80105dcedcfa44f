using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenledor.ASTDMessages
{
	/// <summary>
	/// Message dialog: an icon, the message (plain text or RTF) and an OK button, with a Details
	/// button that shows or hides the details under the message. A details object is shown in a
	/// property grid, a details string as read-only text.
	/// </summary>
	public class MessageForm : Form
	{
		private const int DetailsHeight = 200;

		private readonly PictureBox m_picIcon;
		private readonly RichTextBox m_rtbMessage;
		private readonly Button m_butOk;
		private readonly Button m_butDetails;
		private readonly Panel m_panDetails;
		private readonly PropertyGrid m_grdDetails;
		private readonly TextBox m_txtDetails;
		private MessageBoxIcon m_MessageIcon = MessageBoxIcon.None;
		private object m_Details;

		public MessageForm()
		{
			m_picIcon = new PictureBox();
			m_rtbMessage = new RichTextBox();
			m_butOk = new Button();
			m_butDetails = new Button();
			m_panDetails = new Panel();
			m_grdDetails = new PropertyGrid();
			m_txtDetails = new TextBox();
			SuspendLayout();

			m_picIcon.Location = new Point(12, 12);
			m_picIcon.Size = new Size(32, 32);
			m_picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			m_picIcon.Name = "picIcon";

			m_rtbMessage.Location = new Point(56, 12);
			m_rtbMessage.Size = new Size(376, 96);
			m_rtbMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_rtbMessage.BorderStyle = BorderStyle.None;
			m_rtbMessage.ReadOnly = true;
			m_rtbMessage.TabStop = false;
			m_rtbMessage.BackColor = SystemColors.Control;
			m_rtbMessage.Name = "rtbMessage";

			m_butDetails.Location = new Point(12, 118);
			m_butDetails.Size = new Size(75, 23);
			m_butDetails.Text = "Details";
			m_butDetails.Name = "butDetails";
			m_butDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			m_butDetails.Click += new EventHandler(DetailsClickHandler);

			m_butOk.Location = new Point(357, 118);
			m_butOk.Size = new Size(75, 23);
			m_butOk.Text = "OK";
			m_butOk.Name = "butOk";
			m_butOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_butOk.DialogResult = DialogResult.OK;

			m_grdDetails.Dock = DockStyle.Fill;
			m_grdDetails.HelpVisible = false;
			m_grdDetails.ToolbarVisible = false;
			m_grdDetails.Name = "grdDetails";

			m_txtDetails.Dock = DockStyle.Fill;
			m_txtDetails.Multiline = true;
			m_txtDetails.ReadOnly = true;
			m_txtDetails.ScrollBars = ScrollBars.Both;
			m_txtDetails.WordWrap = false;
			m_txtDetails.Visible = false;
			m_txtDetails.Name = "txtDetails";

			m_panDetails.Location = new Point(12, 151);
			m_panDetails.Size = new Size(420, DetailsHeight - 10);
			m_panDetails.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_panDetails.Controls.Add(m_grdDetails);
			m_panDetails.Controls.Add(m_txtDetails);
			m_panDetails.Visible = false;
			m_panDetails.Name = "panDetails";

			ClientSize = new Size(444, 151);
			Controls.Add(m_picIcon);
			Controls.Add(m_rtbMessage);
			Controls.Add(m_butDetails);
			Controls.Add(m_butOk);
			Controls.Add(m_panDetails);
			AcceptButton = m_butOk;
			CancelButton = m_butOk;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "MessageForm";
			ResumeLayout(false);
		}

		/// <summary>
		/// Caption of the dialog.
		/// </summary>
		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// The message; a text that begins with "{\rtf" is taken as RTF.
		/// </summary>
		public string MessageText
		{
			get { return m_rtbMessage.Text; }
			set
			{
				if (value != null && value.StartsWith(@"{\rtf", StringComparison.Ordinal))
				{
					m_rtbMessage.Rtf = value;
				}
				else
				{
					m_rtbMessage.Text = value;
				}
			}
		}

		/// <summary>
		/// The system icon shown beside the message; None shows no icon.
		/// </summary>
		public MessageBoxIcon MessageIcon
		{
			get { return m_MessageIcon; }
			set
			{
				m_MessageIcon = value;
				Icon icon = null;
				switch (value)
				{
					case MessageBoxIcon.Error:
						icon = SystemIcons.Error;
						break;
					case MessageBoxIcon.Question:
						icon = SystemIcons.Question;
						break;
					case MessageBoxIcon.Warning:
						icon = SystemIcons.Warning;
						break;
					case MessageBoxIcon.Information:
						icon = SystemIcons.Information;
						break;
				}
				m_picIcon.Image = icon != null ? icon.ToBitmap() : null;
			}
		}

		/// <summary>
		/// What the details view shows: a string as text, any other object in a property grid.
		/// </summary>
		public object Details
		{
			get { return m_Details; }
			set
			{
				m_Details = value;
				string text = value as string;
				m_txtDetails.Text = text ?? "";
				m_txtDetails.Visible = text != null;
				m_grdDetails.SelectedObject = text == null ? value : null;
				m_grdDetails.Visible = text == null;
			}
		}

		/// <summary>
		/// Whether the Details button can be pressed.
		/// </summary>
		public bool DetailsEnabled
		{
			get { return m_butDetails.Enabled; }
			set { m_butDetails.Enabled = value; }
		}

		/// <summary>
		/// Whether the details view is open; opening it makes the dialog taller.
		/// </summary>
		public bool DetailsVisible
		{
			get { return m_panDetails.Visible; }
			set
			{
				if (m_panDetails.Visible == value)
				{
					return;
				}
				m_panDetails.Visible = value;
				ClientSize = new Size(ClientSize.Width, ClientSize.Height + (value ? DetailsHeight : -DetailsHeight));
			}
		}

		private void DetailsClickHandler(object sender, EventArgs e)
		{
			DetailsVisible = !DetailsVisible;
		}
	}
}
