/*
 * Lets the user pick, view, clear and store one picture in a WinForms control. The load button
 * opens a file dialog whose FileOk handler loads the chosen file into the picture box. The click
 * handler then shrinks that picture to fit the box. The clear button asks for confirmation before
 * removing the picture. Both user actions raise ImageChanged, while LoadFromStream and
 * SaveToStream move the picture to and from a stream as BMP without raising it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace Zenledor.VDE
{
	internal class ModelScheme : UserControl
	{
        private IContainer components;

		private System.Windows.Forms.Panel panModelScheme;
		private System.Windows.Forms.PictureBox picModelScheme;
		private System.Windows.Forms.Button butClearScheme;
		private System.Windows.Forms.Button butLoadScheme;
		private System.Windows.Forms.Label lblScheme;
		private System.Windows.Forms.OpenFileDialog ofdModelScheme;

		public ModelScheme()
		{
			InitializeComponent();
		}

		private void butLoadSchemeClickEventHandler(object sender, EventArgs e)
		{
			DialogResult dialogResult = ofdModelScheme.ShowDialog(this);

			if (dialogResult == DialogResult.OK)
			{
				// Copies the image that the FileOk handler just loaded into a new Bitmap before
				// any scaling.
				picModelScheme.Image = new Bitmap(picModelScheme.Image);
				if (picModelScheme.Image.Height > picModelScheme.ClientSize.Height ||
					picModelScheme.Image.Width > picModelScheme.ClientSize.Width)
				{
					// Shrinks the image but never enlarges it, and keeps its aspect ratio: an
					// 800x300 image in a 400x200 box gives scales of 2 and 1.5, the larger is 2,
					// and the result is 400x150.
					double fScaleX = 1.0 * picModelScheme.Image.Width / (double)picModelScheme.ClientSize.Width;
					double fScaleY = 1.0 * picModelScheme.Image.Height / (double)picModelScheme.ClientSize.Height;
					int iNewBMPWidth = (int)(fScaleX / Math.Max(fScaleX, fScaleY) * picModelScheme.ClientSize.Width);
					int iNewBMPHeight = (int)(fScaleY / Math.Max(fScaleX, fScaleY) * picModelScheme.ClientSize.Height);
					Bitmap bmpResized = new Bitmap(picModelScheme.Image, new Size(iNewBMPWidth, iNewBMPHeight));
					picModelScheme.Image = bmpResized;
				}

				butClearScheme.Enabled = true;

				if (ImageChanged != null)
					ImageChanged(this, e);
			}
		}

		private void ofdModelShemeFileOkEventHandler(object sender, CancelEventArgs e)
		{
			try
			{
				// WaitOnLoad is set in InitializeComponent, so the file loads right here and an
				// unreadable file throws; setting Cancel then keeps the dialog open.
				picModelScheme.ImageLocation = ofdModelScheme.FileName;
			}
			catch (Exception)
			{
				e.Cancel = true;
			}
		}

		private void butClearSchemeClickEventHandler(object sender, EventArgs e)
		{
			DialogResult dr = MessageBox.Show(this,
				ResourceLoaderStr.GetString("ModelScheme_ClearingDialogText"),
				ResourceLoaderStr.GetString("ModelScheme_ClearingDialogCaption"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);
			// Button2, which is No, is the default, so pressing Enter keeps the picture.
			if (dr != DialogResult.Yes)
				return;
			picModelScheme.Image = null;
			butClearScheme.Enabled = false;

			if (ImageChanged != null)
				ImageChanged(this, e);
		}
		
		private void panModelSchemePaintEventHandler(object sender, PaintEventArgs e)
		{
			Rectangle rect = panModelScheme.ClientRectangle;
			// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
			// and bottom edges visible; the panel's padding of 1 keeps the picture off this
			// border.
			rect.Width -= 1;
			rect.Height -= 1;
			e.Graphics.DrawRectangle(Pens.DarkGray, rect);
		}

        public event EventHandler ImageChanged;

		/// <summary>
		/// This property has only a setter, and it hides both buttons rather than disabling them.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				butLoadScheme.Visible = !value;
				butClearScheme.Visible = !value;
			}
		}
		
		// Проходит по всем контролам, расставляя метки.
		public void Localize()
		{
			lblScheme.Text = ResourceLoaderStr.GetString("ModelScheme_lblModelSchemeText");
			ofdModelScheme.Filter = ResourceLoaderStr.GetString("ModelScheme_ofdModelSсhemeFilter");
			butLoadScheme.Text = ResourceLoaderStr.GetString("ModelScheme_butModelSchemeText");
			butClearScheme.Text = ResourceLoaderStr.GetString("ModelScheme_butClearSchemeText");
		}

		public void LoadFromStream(Stream imageStream)
		{
			// A null or zero-length stream means no picture, which matches what SaveToStream
			// writes when the box is empty.
			if (imageStream == null || imageStream.Length == 0)
			{
				picModelScheme.Image = null;
			}
			else
			{
				// Image.FromStream needs the stream to stay open for as long as the image is used.
				picModelScheme.Image = Image.FromStream(imageStream);
			}

			butClearScheme.Enabled = picModelScheme.Image != null;
		}

		public void SaveToStream(Stream imageStream)
		{
			// Truncates first so that no old bytes remain after a shorter image or an empty
			// result.
			imageStream.SetLength(0);
			if (picModelScheme.Image != null)
			{
				Image img = new Bitmap(picModelScheme.Image);
				img.Save(imageStream, ImageFormat.Bmp);
			}
			imageStream.Flush();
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
            this.panModelScheme = new System.Windows.Forms.Panel();
            this.picModelScheme = new System.Windows.Forms.PictureBox();
            this.butClearScheme = new System.Windows.Forms.Button();
            this.butLoadScheme = new System.Windows.Forms.Button();
            this.lblScheme = new System.Windows.Forms.Label();
            this.ofdModelScheme = new System.Windows.Forms.OpenFileDialog();
            this.panModelScheme.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModelScheme)).BeginInit();
            this.SuspendLayout();
            // 
            // panModelScheme
            // 
            this.panModelScheme.Controls.Add(this.picModelScheme);
            this.panModelScheme.Location = new System.Drawing.Point(1, 16);
            this.panModelScheme.Name = "panModelScheme";
            this.panModelScheme.Padding = new System.Windows.Forms.Padding(1);
            this.panModelScheme.Size = new System.Drawing.Size(402, 202);
            this.panModelScheme.TabIndex = 18;
            this.panModelScheme.Paint += new System.Windows.Forms.PaintEventHandler(this.panModelSchemePaintEventHandler);
            // 
            // picModelScheme
            // 
            this.picModelScheme.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picModelScheme.InitialImage = null;
            this.picModelScheme.Location = new System.Drawing.Point(1, 1);
            this.picModelScheme.Name = "picModelScheme";
            this.picModelScheme.Size = new System.Drawing.Size(400, 200);
            this.picModelScheme.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picModelScheme.TabIndex = 7;
            this.picModelScheme.TabStop = false;
            this.picModelScheme.WaitOnLoad = true;
            // 
            // butClearScheme
            // 
            this.butClearScheme.Location = new System.Drawing.Point(319, 224);
            this.butClearScheme.Name = "butClearScheme";
            this.butClearScheme.Size = new System.Drawing.Size(83, 23);
            this.butClearScheme.TabIndex = 2;
            this.butClearScheme.Text = "Очистить";
            this.butClearScheme.UseVisualStyleBackColor = true;
            this.butClearScheme.Click += new System.EventHandler(this.butClearSchemeClickEventHandler);
            // 
            // butLoadScheme
            // 
            this.butLoadScheme.Location = new System.Drawing.Point(234, 224);
            this.butLoadScheme.Name = "butModelScheme";
            this.butLoadScheme.Size = new System.Drawing.Size(83, 23);
            this.butLoadScheme.TabIndex = 1;
            this.butLoadScheme.Text = "Загрузить...";
            this.butLoadScheme.UseVisualStyleBackColor = true;
            this.butLoadScheme.Click += new System.EventHandler(this.butLoadSchemeClickEventHandler);
            // 
            // lblScheme
            // 
            this.lblScheme.AutoSize = true;
            this.lblScheme.Location = new System.Drawing.Point(-2, 0);
            this.lblScheme.Name = "lblScheme";
            this.lblScheme.Size = new System.Drawing.Size(83, 13);
            this.lblScheme.TabIndex = 0;
            this.lblScheme.Text = "Схема модели:";
            // 
            // ofdModelScheme
            // 
            this.ofdModelScheme.Filter = "Рисунки (*.bmp)|*.bmp";
            this.ofdModelScheme.RestoreDirectory = true;
            this.ofdModelScheme.FileOk += new System.ComponentModel.CancelEventHandler(this.ofdModelShemeFileOkEventHandler);
            // 
            // ModelScheme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panModelScheme);
            this.Controls.Add(this.butClearScheme);
            this.Controls.Add(this.butLoadScheme);
            this.Controls.Add(this.lblScheme);
            this.Name = "ModelScheme";
            this.Size = new System.Drawing.Size(406, 250);
            this.panModelScheme.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picModelScheme)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
