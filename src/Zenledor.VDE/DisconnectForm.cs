/*
 * Shows a modal Yes/No dialog that warns the connection to the device is about to be dropped, with
 * a checkbox to stop asking again. The parameterless constructor builds the controls and then
 * replaces the designer texts with resource strings and a question icon. The title constructor
 * chains to it and then sets the window caption. The Yes and No buttons carry DialogResult.Yes and
 * DialogResult.No, so ShowDialog closes and returns that result without click handlers. Callers
 * read DontShow after the dialog has closed.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Zenledor.VDE
{
    /// <summary>
    /// Диалоговое окно для предупреждения о предстоящем разрыве связи с
    /// прибором, а также с возможностью подавить показ этого окна.
    /// </summary>
    internal class DisconnectForm : Form
    {
        /// <summary>
        /// Конструктор по умолчанию. 
        /// </summary>
        public DisconnectForm()
        {
            InitializeComponent();

            // Must come after InitializeComponent, since the controls it fills are created there
            // and are null before it.
            LocalizeAndLoadImages();
        }

        /// <summary>
        /// Конструктор, принимающий заголовок сообщения.
        /// </summary>
        /// <param name="title">Заголовок.</param>
        public DisconnectForm(string title) : this()
        {
            // Runs after the chained constructor, so the caller's title replaces the designer's
            // placeholder caption.
            this.Title = title;
        }

        /// <summary>
        /// Заголовок сообщения. Устанавливается извне.
        /// </summary>
        public string Title
        {
            get
            {
                // Title is only a view of the form caption, so setting Text directly has the same
                // effect.
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        /// <summary>
        /// Нужно ли показывать это сообщение впредь. Если равно true, снова
        /// это сообщение показано не будет.
        /// </summary>
        public bool DontShow
        {
            get
            {
                // Reflects the checkbox at the moment of reading, so it is meant to be read after
                // ShowDialog returns, while the form still exists.
                return this.chkDontShow.Checked;
            }
        }

        /// <summary>
        /// Загрузка иконок вопросительного знака и локализованных строк в
        /// визуальные элементы.
        /// </summary>
        private void LocalizeAndLoadImages()
        {
            // AutoSize on the picture box sizes it to this bitmap rather than to the designer's
            // 32x32.
            picIcon.Image = SystemIcons.Question.ToBitmap();
            // These resource strings overwrite the Russian texts set in InitializeComponent, so
            // the designer texts are only defaults.
            butYes.Text = ResourceLoaderStr.GetString("butYesText");
            butNo.Text = ResourceLoaderStr.GetString("butNoText");
            lblMessage.Text = ResourceLoaderStr.GetString("VdeDisconnectBoxQuestion");
            chkDontShow.Text = ResourceLoaderStr.GetString("VdeDisconnectBoxDontShow");
        }

        /// <summary>
        /// Метод, вызываемый для очистки используемых ресурсов.
        /// </summary>
        /// <param name="disposing">false, если управляемые ресурсы освобождать нет необходимости, true - в противном случае.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlContent = new System.Windows.Forms.Panel();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnlIcon = new System.Windows.Forms.Panel();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.butNo = new System.Windows.Forms.Button();
            this.butYes = new System.Windows.Forms.Button();
            this.pnlDontShow = new System.Windows.Forms.Panel();
            this.chkDontShow = new System.Windows.Forms.CheckBox();
            this.pnlContent.SuspendLayout();
            this.pnlMessage.SuspendLayout();
            this.pnlIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.pnlDontShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlMessage);
            this.pnlContent.Controls.Add(this.pnlIcon);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(354, 80);
            this.pnlContent.TabIndex = 6;
            // 
            // pnlMessage
            // 
            this.pnlMessage.Controls.Add(this.lblMessage);
            this.pnlMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMessage.Location = new System.Drawing.Point(52, 0);
            this.pnlMessage.Name = "pnlMessage";
            this.pnlMessage.Padding = new System.Windows.Forms.Padding(10);
            this.pnlMessage.Size = new System.Drawing.Size(302, 80);
            this.pnlMessage.TabIndex = 1;
            // 
            // lblMessage
            // 
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMessage.Location = new System.Drawing.Point(10, 10);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(282, 60);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "Связь с прибором будет разорвана. Продолжить?";
            // 
            // pnlIcon
            // 
            this.pnlIcon.Controls.Add(this.picIcon);
            this.pnlIcon.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlIcon.Location = new System.Drawing.Point(0, 0);
            this.pnlIcon.Name = "pnlIcon";
            this.pnlIcon.Padding = new System.Windows.Forms.Padding(10);
            this.pnlIcon.Size = new System.Drawing.Size(52, 80);
            this.pnlIcon.TabIndex = 0;
            // 
            // picIcon
            // 
            this.picIcon.Dock = System.Windows.Forms.DockStyle.Top;
            this.picIcon.Location = new System.Drawing.Point(10, 10);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(32, 32);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picIcon.TabIndex = 1;
            this.picIcon.TabStop = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.butNo);
            this.pnlButtons.Controls.Add(this.butYes);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlButtons.Location = new System.Drawing.Point(0, 80);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(354, 32);
            this.pnlButtons.TabIndex = 7;
            // 
            // butNo
            // 
            this.butNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.butNo.Location = new System.Drawing.Point(187, 3);
            this.butNo.Name = "butNo";
            this.butNo.Size = new System.Drawing.Size(75, 23);
            this.butNo.TabIndex = 7;
            this.butNo.Text = "&Нет";
            this.butNo.UseVisualStyleBackColor = true;
            // 
            // butYes
            // 
            this.butYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.butYes.Location = new System.Drawing.Point(92, 3);
            this.butYes.Name = "butYes";
            this.butYes.Size = new System.Drawing.Size(75, 23);
            this.butYes.TabIndex = 6;
            this.butYes.Text = "&Да";
            this.butYes.UseVisualStyleBackColor = true;
            // 
            // pnlDontShow
            // 
            this.pnlDontShow.Controls.Add(this.chkDontShow);
            this.pnlDontShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDontShow.Location = new System.Drawing.Point(0, 112);
            this.pnlDontShow.Name = "pnlDontShow";
            this.pnlDontShow.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pnlDontShow.Size = new System.Drawing.Size(354, 28);
            this.pnlDontShow.TabIndex = 8;
            // 
            // chkDontShow
            // 
            this.chkDontShow.AutoSize = true;
            this.chkDontShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkDontShow.Location = new System.Drawing.Point(10, 0);
            this.chkDontShow.Name = "chkDontShow";
            this.chkDontShow.Size = new System.Drawing.Size(344, 28);
            this.chkDontShow.TabIndex = 3;
            this.chkDontShow.Text = "Больше не спрашивать";
            this.chkDontShow.UseVisualStyleBackColor = true;
            // 
            // DisconnectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(354, 140);
            this.Controls.Add(this.pnlDontShow);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlContent);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisconnectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<Произвольный заголовок>";
            this.pnlContent.ResumeLayout(false);
            this.pnlMessage.ResumeLayout(false);
            this.pnlIcon.ResumeLayout(false);
            this.pnlIcon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.pnlDontShow.ResumeLayout(false);
            this.pnlDontShow.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Panel pnlMessage;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Panel pnlIcon;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button butNo;
        private System.Windows.Forms.Button butYes;
        private System.Windows.Forms.Panel pnlDontShow;
        private System.Windows.Forms.CheckBox chkDontShow;
    }
}
