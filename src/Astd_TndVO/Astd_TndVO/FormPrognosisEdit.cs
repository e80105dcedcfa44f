/*
 * A modal dialog that edits two forecast depths in a native parameter block, which it reaches
 * through the user-attribute pointer passed to the constructor. The constructor reads both values
 * into numeric boxes, and the OK handler writes them back. Cancel leaves the block untouched. The
 * short depth is stored as a fraction and shown multiplied by 24.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Astd_TndDO;
using Astd_TndVO;

namespace Astd_TndVO
{
	unsafe internal class FormPrognosisEdit : Form
	{
		TndVO_UserAttr *m_pUserAttr;

		private Button btnCancel;
		private Button btnOK;
		private Label lblLongPrognosisDepth;
		private NumericUpDown nudLongPrognosisDepth;
		private Label lblShortPrognosisDepth;
		private NumericUpDown nudShortPrognosisDepth;

		Container components;

		public FormPrognosisEdit( TndVO_UserAttr * pUserAttr )
		{
			bool construction_completed = false;
			try
			{
				InitializeComponent();
				m_pUserAttr = pUserAttr;

				Text = ResourceLoader.loadLocaleString( 1239u );
				lblLongPrognosisDepth.Text = ResourceLoader.loadLocaleString( 1240u );
				lblShortPrognosisDepth.Text = ResourceLoader.loadLocaleString( 1241u );
				btnOK.Text = ResourceLoader.loadLocaleString( 206u );
				btnCancel.Text = ResourceLoader.loadLocaleString( 208u );

				TExtraLinesParams *pExtraLines = TndVO_UserAttr.get_PExtraLinesParams_ref( m_pUserAttr );

				// Adding 0.5 before the cast rounds to the nearest whole number: 6.6 becomes 7.
				int nPrevNum = (int)( pExtraLines->m_nPrevNum + 0.5 );
				// Maximum is raised to the stored value when that value exceeds the configured
				// limit, so setting Value below does not throw.
				decimal nMax = Math.Max( pExtraLines->m_nFutMaxtimeDepth, nPrevNum );

				nudLongPrognosisDepth.Maximum = nMax;
				nudLongPrognosisDepth.Enabled  = ( pExtraLines->m_nFutMaxtimeDepth > 0 );
				nudLongPrognosisDepth.Value = nPrevNum;

				// For example, 0.25 × 24 + 0.5 = 6.5, which truncates to 6.
				int nNearestGap = (int)( pExtraLines->m_dFutNearestGap * 24.0 + 0.5 );
				nMax = Math.Max( pExtraLines->m_nFutTimeDepth, nNearestGap );

				nudShortPrognosisDepth.Maximum = nMax;
				nudShortPrognosisDepth.Enabled = ( pExtraLines->m_nFutTimeDepth > 0 );
				// A stored zero is lifted to Minimum (1), because a value below Minimum would
				// throw.
				nudShortPrognosisDepth.Value = Math.Max( nNearestGap, nudShortPrognosisDepth.Minimum );

				construction_completed = true;
			}
			finally
			{
				// If any step above throws, the form is disposed before the exception propagates.
				if( !construction_completed )
					base.Dispose( true );
			}
		}

		////////////    IDisposable implementation    /////////////////
		void Dispose_n()
		{
		}

		void Dispose_d()
		{
			if( components != null )
				components.Dispose();

			Dispose_n();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				try
				{
					Dispose_d();
				}
				finally
				{
					base.Dispose( true );
				}
			}
			else
			{
				try
				{
					Dispose_n();
				}
				finally
				{
					base.Dispose( false );
				}
			}
		}
		/////////////////////////////////////////////////////
		private void InitializeComponent()
		{
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.lblLongPrognosisDepth = new Label();
			this.nudLongPrognosisDepth = new NumericUpDown();
			this.lblShortPrognosisDepth = new Label();
			this.nudShortPrognosisDepth = new NumericUpDown();
			( ( ISupportInitialize )( this.nudLongPrognosisDepth ) ).BeginInit();
			( ( ISupportInitialize )( this.nudShortPrognosisDepth ) ).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ( ( AnchorStyles )( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point( 213, 91 );
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size( 75, 23 );
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ( ( AnchorStyles )( ( AnchorStyles.Bottom | AnchorStyles.Right ) ) );
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point( 132, 91 );
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size( 75, 23 );
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
			// 
			// lblLongPrognosisDepth
			// 
			this.lblLongPrognosisDepth.Anchor = ( ( AnchorStyles )( ( ( AnchorStyles.Top | AnchorStyles.Left )
						| AnchorStyles.Right ) ) );
			this.lblLongPrognosisDepth.Location = new System.Drawing.Point( 12, 20 );
			this.lblLongPrognosisDepth.Name = "lblLongPrognosisDepth";
			this.lblLongPrognosisDepth.Size = new Size( 222, 13 );
			this.lblLongPrognosisDepth.TabIndex = 10;
			this.lblLongPrognosisDepth.Text = "lblLongPrognosisDepth";
			this.lblLongPrognosisDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudLongPrognosisDepth
			// 
			this.nudLongPrognosisDepth.Anchor = ( ( AnchorStyles )( ( AnchorStyles.Top | AnchorStyles.Right ) ) );
			this.nudLongPrognosisDepth.Location = new System.Drawing.Point( 240, 18 );
			this.nudLongPrognosisDepth.Margin = new Padding( 3, 12, 12, 3 );
			this.nudLongPrognosisDepth.Maximum = new decimal( new int[] {
            365,
            0,
            0,
            0} );
			this.nudLongPrognosisDepth.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.nudLongPrognosisDepth.Name = "nudLongPrognosisDepth";
			this.nudLongPrognosisDepth.Size = new Size( 48, 20 );
			this.nudLongPrognosisDepth.TabIndex = 0;
			this.nudLongPrognosisDepth.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			// 
			// lblShortPrognosisDepth
			// 
			this.lblShortPrognosisDepth.Anchor = ( ( AnchorStyles )( ( ( AnchorStyles.Top | AnchorStyles.Left )
						| AnchorStyles.Right ) ) );
			this.lblShortPrognosisDepth.Location = new System.Drawing.Point( 12, 55 );
			this.lblShortPrognosisDepth.Name = "lblShortPrognosisDepth";
			this.lblShortPrognosisDepth.Size = new Size( 222, 13 );
			this.lblShortPrognosisDepth.TabIndex = 12;
			this.lblShortPrognosisDepth.Text = "lblShortPrognosisDepth";
			this.lblShortPrognosisDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudShortPrognosisDepth
			// 
			this.nudShortPrognosisDepth.Anchor = ( ( AnchorStyles )( ( AnchorStyles.Top | AnchorStyles.Right ) ) );
			this.nudShortPrognosisDepth.Location = new System.Drawing.Point( 240, 53 );
			this.nudShortPrognosisDepth.Margin = new Padding( 3, 12, 12, 3 );
			this.nudShortPrognosisDepth.Maximum = new decimal( new int[] {
            240,
            0,
            0,
            0} );
			this.nudShortPrognosisDepth.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			this.nudShortPrognosisDepth.Name = "nudShortPrognosisDepth";
			this.nudShortPrognosisDepth.Size = new Size( 48, 20 );
			this.nudShortPrognosisDepth.TabIndex = 1;
			this.nudShortPrognosisDepth.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
			// 
			// FormPrognosisEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size( 296, 122 );
			this.Controls.Add( this.lblShortPrognosisDepth );
			this.Controls.Add( this.nudShortPrognosisDepth );
			this.Controls.Add( this.lblLongPrognosisDepth );
			this.Controls.Add( this.nudLongPrognosisDepth );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.btnOK );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPrognosisEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "FormPrognosisEdit";
			( ( ISupportInitialize )( this.nudLongPrognosisDepth ) ).EndInit();
			( ( ISupportInitialize )( this.nudShortPrognosisDepth ) ).EndInit();
			this.ResumeLayout( false );
		}

		/// <summary>
		/// The button's DialogResult closes the dialog with OK after this handler writes the
		/// values.
		/// </summary>
		private void btnOK_Click( object sender, EventArgs e )
		{
			TExtraLinesParams *pExtraLines = TndVO_UserAttr.get_PExtraLinesParams_ref( m_pUserAttr );

			decimal nValue = nudLongPrognosisDepth.Value;
			pExtraLines->m_nPrevNum = ( int )nValue;

			nValue = nudShortPrognosisDepth.Value;
			pExtraLines->m_dFutNearestGap = ( double )nValue / 24.0;
		}

	}
}
