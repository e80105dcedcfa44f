using System.Windows.Forms;

namespace Zenledor.ApfTrendView.View
  {
  partial class StationaryTrackForm
    {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      this.SuspendLayout();

      // 
      // StationaryTrackForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(782, 566);
      this.MinimizeBox = false;
      this.Name = "StationaryTrackForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "StationaryTrackForm";
      this.Load += new System.EventHandler(this.StationaryTrackForm_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StationaryTrackForm_FormClosing);

      this.ResumeLayout(false);
      }

    #endregion
    }
  }
