/*
 * Builds and runs a modal message dialog from a MessageBoxEx.Parameters object. The constructor
 * creates one auto-sized button per caption and widens all of them to the widest, at least 93 px.
 * It centres the buttons below the icon, the label and an optional checkbox, then sizes the window
 * to fit. The same Parameters instance carries results back: Shown uses ButtonIndex to choose the
 * focused button and then resets it to -1, and a click stores the pressed index and the checkbox
 * state before closing. Closing is refused until a button is pressed, unless CancelFlag is
 * positive; when CancelFlag starts at 0 or above, a 200 ms timer polls it and closes the form once
 * it turns positive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zenledor.RBDatabaseProcessor
{
    internal class FormMessageBoxEx : Form
    {
        //===========================================================================
        #region Variables and Constructor
        //---------------------------------------------------------------------------

        // Minimal button width;
        private const int MinButtonWidth = 93;
        // Button height, will be equal for all buttons
        private const int ButtonHeight = 23;
        // Indent between controls (pictureBox, label, checkbox and buttons), vertical
        private const int ControlsVertOffset = 15;
        // Indent between buttons and window borders, horizontal
        private const int ButtonsHorOffset = 39;
        // Horisontal space between buttons
        private const int ButtonsHorSpace = 15;

        // Designer controls
        private PictureBox pictureBox;
        private Label label;
        private System.Windows.Forms.Timer timer;

        // Class with parameters
        private MessageBoxEx.Parameters m_Params = null;

        // List with existing buttons
        private List<Button> m_ButtonsList = null;

        // Check box;
        private CheckBox m_CheckBox = null;

        // Designer components container
        private IContainer components = null;

        //---------------------------------------------------------------------------

        public FormMessageBoxEx(MessageBoxEx.Parameters msgParams)
        {
            InitializeComponent();

            // Save parameters
            m_Params = msgParams;

            // Create empty button list
            m_ButtonsList = new List<Button>();

            // Form name
            this.Text = m_Params.Caption;

            // Label text
            label.Text = m_Params.Text;

            // Load Icon
            LoadIcon(m_Params.Icon);
            
            // Add buttons one-by-one
            int maxButtonWidth = 0;
            // Each CreateButton call adds its button to m_ButtonsList and returns its padded
            // natural width, and the loop keeps the widest; Buttons must not be null, or reading
            // Length throws.
            for (int i = 0; i < m_Params.Buttons.Length; i++)
                maxButtonWidth = Math.Max(maxButtonWidth, CreateButton(m_Params.Buttons[i]));
            maxButtonWidth = Math.Max(maxButtonWidth, MinButtonWidth);

            // Calculate width of whole buttons group
            int buttonsWidth = maxButtonWidth * m_ButtonsList.Count + ButtonsHorSpace * (m_ButtonsList.Count - 1);

            // Client size
            Size clientSize = new Size();
            // The width is the larger of two values: the label's right edge plus a margin equal to
            // the icon's left offset, and the button row plus 39 px on each side. For example, two
            // 93 px buttons give 93*2+15 = 201, so the width is at least 279, and the row then
            // starts at (279-201)/2 = 39.
            clientSize.Width = Math.Max(label.Right + pictureBox.Left, buttonsWidth + 2 * ButtonsHorOffset);

            // Bottom of existing controls
            int top = Math.Max(pictureBox.Bottom, label.Bottom) + ControlsVertOffset;

            // Add checkbox
            if (m_Params.CheckBox != null)
            {
                // The checkbox is aligned with the icon's left edge below the icon and label, and
                // it pushes the button row down by its own height plus 15 px.
                m_CheckBox = new CheckBox();
                m_CheckBox.Text = m_Params.CheckBox;
                m_CheckBox.Checked = m_Params.CheckBoxChecked;
                m_CheckBox.AutoSize = true;
                m_CheckBox.Left = pictureBox.Left;
                m_CheckBox.Top = top;
                m_CheckBox.Parent = this;

                // Bottom of existing controls
                top += m_CheckBox.Height + ControlsVertOffset;
            }

            // Left offset of buttons group
            int leftButtons = (clientSize.Width - buttonsWidth) / 2;

            // Top offset of buttons group
            int topButtons = top;

            // Set size and position of buttons
            for (int i = 0; i < m_ButtonsList.Count; i++)
            {
                // AutoSize is turned off so the shared width and fixed height stick; each button
                // is placed one width plus 15 px to the right of the previous one.
                m_ButtonsList[i].Width = maxButtonWidth;
                m_ButtonsList[i].Height = ButtonHeight;
                m_ButtonsList[i].AutoSize = false;
                m_ButtonsList[i].Left = leftButtons + i * (maxButtonWidth + ButtonsHorSpace);
                m_ButtonsList[i].Top = topButtons;
            }

            // Window height
            clientSize.Height = topButtons + ButtonHeight + ControlsVertOffset;

            // Setup window client size
            this.ClientSize = clientSize;

            // Timer
            if (m_Params.CancelFlag >= 0)
                timer.Enabled = true;
        }

        /// <summary>
        /// Several MessageBoxIcon names share one value (Warning and Exclamation, Information and
        /// Asterisk, Error, Hand and Stop), so each group maps to one system icon; any other value,
        /// such as None, leaves the picture box without an image.
        /// </summary>
        public void LoadIcon(MessageBoxIcon icon)
        {
            // Icon(Warning)
            if (icon == MessageBoxIcon.Exclamation ||
                icon == MessageBoxIcon.Warning     )
                pictureBox.Image = SystemIcons.Exclamation.ToBitmap();

            // Icon(Information)
            if (icon == MessageBoxIcon.Asterisk ||
                icon == MessageBoxIcon.Information )
                pictureBox.Image = SystemIcons.Information.ToBitmap();

            // Icon(Query)
            if (icon == MessageBoxIcon.Question)
                pictureBox.Image = SystemIcons.Question.ToBitmap();

            // Icon(Error)
            if (icon == MessageBoxIcon.Hand  ||
                icon == MessageBoxIcon.Stop  ||
                icon == MessageBoxIcon.Error)
                pictureBox.Image = SystemIcons.Error.ToBitmap();
        }

        //---------------------------------------------------------------------------
        #endregion


        //===========================================================================
        #region CreateButton(text)
        //---------------------------------------------------------------------------

        public int CreateButton(String text)
        {
            // The returned width adds 20 px of padding to the text-fitted size, and the
            // constructor overwrites the final size after all buttons exist.
            Button btn = new Button();
            btn.Parent = this;
            btn.Text = text;
            btn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            btn.AutoSize = true;
            btn.Click += new EventHandler(this.button_Click);

            this.m_ButtonsList.Add(btn);
            return btn.Width + 20;

        }

        //---------------------------------------------------------------------------
        #endregion


        //===========================================================================
        #region Event handlers
        //---------------------------------------------------------------------------

        // Occurs when the form is first displayed
        private void MessageBoxEx_Shown(object sender, EventArgs e)
        {
            // Which button is active by default
            if (m_Params.ButtonIndex >= 0 && m_Params.ButtonIndex < m_ButtonsList.Count)
                this.ActiveControl = m_ButtonsList[m_Params.ButtonIndex];
            else
                this.ActiveControl = null;

            // No button has been pressed yet
            m_Params.ButtonIndex = -1;
        }

        // Occurs before the form is closed
        private void MessageBoxEx_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Do not close form if there is now information about button's pressing
            e.Cancel = (m_Params.ButtonIndex == -1) && (m_Params.CancelFlag <= 0);
        }

        // Occurs when a button is clicked
        private void button_Click(object sender, EventArgs e)
        {
            // Search for button's index in 
            for (int i = 0; i < m_ButtonsList.Count; i++)
            {
                // The sender is compared by reference, and every button in m_ButtonsList is wired
                // to this handler, so the match gives the index that MessageBoxEx.Show returns.
                if (m_ButtonsList[i] == sender)
                {
                    m_Params.ButtonIndex = i;
                    break;
                }
            }

            // Checkbox state
            if (m_CheckBox != null)
                m_Params.CheckBoxChecked = m_CheckBox.Checked;

            // Close raises FormClosing, which now lets the form close because ButtonIndex is no
            // longer -1.
            this.Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // VolatileRead fetches the current CancelFlag, so a value written from another thread
            // is seen; a positive value closes the form with ButtonIndex still -1.
            if (Thread.VolatileRead(ref m_Params.CancelFlag) > 0)
                this.Close();
        }

        //---------------------------------------------------------------------------
        #endregion


        //===========================================================================
        #region Designer code
        //---------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer code places the icon at (12,12) and the auto-sized label at (60,22), and
        /// leaves the 200 ms timer disabled until the constructor enables it. ControlBox is false,
        /// so the title bar offers no close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pictureBox = new PictureBox();
            this.label = new Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new Point(12, 12);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(32, 32);
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new Point(60, 22);
            this.label.Name = "label";
            this.label.TabIndex = 7;
            this.label.Text = "label";
            // 
            // timer
            // 
            this.timer.Interval = 200;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // FormMessageBoxEx
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(231, 82);
            this.ControlBox = false;
            this.Controls.Add(this.label);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageBoxEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MessageBoxEx";
            this.Shown += new EventHandler(this.MessageBoxEx_Shown);
            this.FormClosing += new FormClosingEventHandler(this.MessageBoxEx_FormClosing);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //---------------------------------------------------------------------------
        #endregion
    }
}
