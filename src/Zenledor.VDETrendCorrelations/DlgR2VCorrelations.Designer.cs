namespace Zenledor.VDETrendCorrelations
{
    partial class DlgR2VCorrelations
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panCorrelations = new System.Windows.Forms.Panel();
            this.dgvCorrelations = new System.Windows.Forms.DataGridView();
            this.colParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixation = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colVibroX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panMiddle = new System.Windows.Forms.Panel();
            this.lblFixAmountNum = new System.Windows.Forms.Label();
            this.lblFixAmount = new System.Windows.Forms.Label();
            this.panFixations = new System.Windows.Forms.Panel();
            this.dgvFixations = new System.Windows.Forms.DataGridView();
            this.colFixParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixAvg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixDelta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFixAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblFixations = new System.Windows.Forms.Label();
            this.lblHLineFixations = new System.Windows.Forms.Label();
            this.panelGrid.SuspendLayout();
            this.panCorrelations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCorrelations)).BeginInit();
            this.panMiddle.SuspendLayout();
            this.panFixations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFixations)).BeginInit();
            this.SuspendLayout();
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.panCorrelations);
            this.panelGrid.Controls.Add(this.panMiddle);
            this.panelGrid.Size = new System.Drawing.Size(592, 287);
            // 
            // panCorrelations
            // 
            this.panCorrelations.Controls.Add(this.dgvCorrelations);
            this.panCorrelations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCorrelations.Location = new System.Drawing.Point(0, 0);
            this.panCorrelations.Name = "panCorrelations";
            this.panCorrelations.Size = new System.Drawing.Size(592, 155);
            this.panCorrelations.TabIndex = 3;
            // 
            // dgvCorrelations
            // 
            this.dgvCorrelations.AllowUserToDeleteRows = false;
            this.dgvCorrelations.AllowUserToResizeColumns = false;
            this.dgvCorrelations.AllowUserToResizeRows = false;
            this.dgvCorrelations.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvCorrelations.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvCorrelations.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCorrelations.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCorrelations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCorrelations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colParamName,
            this.colFixation,
            this.colVibroX});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Info;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Info;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCorrelations.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCorrelations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCorrelations.EnableHeadersVisualStyles = false;
            this.dgvCorrelations.Location = new System.Drawing.Point(0, 0);
            this.dgvCorrelations.MultiSelect = false;
            this.dgvCorrelations.Name = "dgvCorrelations";
            this.dgvCorrelations.ReadOnly = true;
            this.dgvCorrelations.RowHeadersVisible = false;
            this.dgvCorrelations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvCorrelations.ShowEditingIcon = false;
            this.dgvCorrelations.Size = new System.Drawing.Size(592, 155);
            this.dgvCorrelations.TabIndex = 1;
            this.dgvCorrelations.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCorrelations_CellContentClick);
            // 
            // colParamName
            // 
            this.colParamName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.colParamName.DefaultCellStyle = dataGridViewCellStyle3;
            this.colParamName.Frozen = true;
            this.colParamName.HeaderText = "Режимный параметр";
            this.colParamName.MinimumWidth = 50;
            this.colParamName.Name = "colParamName";
            this.colParamName.ReadOnly = true;
            this.colParamName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colParamName.Width = 108;
            // 
            // colFixation
            // 
            this.colFixation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colFixation.FalseValue = "";
            this.colFixation.Frozen = true;
            this.colFixation.HeaderText = "Фикс.";
            this.colFixation.Name = "colFixation";
            this.colFixation.ReadOnly = true;
            this.colFixation.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colFixation.ToolTipText = "Фиксировать значение параметра";
            this.colFixation.TrueValue = "";
            this.colFixation.Width = 45;
            // 
            // colVibroX
            // 
            this.colVibroX.HeaderText = "Вибропарам 1";
            this.colVibroX.Name = "colVibroX";
            this.colVibroX.ReadOnly = true;
            this.colVibroX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panMiddle
            // 
            this.panMiddle.Controls.Add(this.lblFixAmountNum);
            this.panMiddle.Controls.Add(this.lblFixAmount);
            this.panMiddle.Controls.Add(this.panFixations);
            this.panMiddle.Controls.Add(this.lblFixations);
            this.panMiddle.Controls.Add(this.lblHLineFixations);
            this.panMiddle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panMiddle.Location = new System.Drawing.Point(0, 155);
            this.panMiddle.Name = "panMiddle";
            this.panMiddle.Size = new System.Drawing.Size(592, 132);
            this.panMiddle.TabIndex = 5;
            // 
            // lblFixAmountNum
            // 
            this.lblFixAmountNum.AutoSize = true;
            this.lblFixAmountNum.Location = new System.Drawing.Point(328, 113);
            this.lblFixAmountNum.Name = "lblFixAmountNum";
            this.lblFixAmountNum.Size = new System.Drawing.Size(16, 13);
            this.lblFixAmountNum.TabIndex = 9;
            this.lblFixAmountNum.Text = "---";
            // 
            // lblFixAmount
            // 
            this.lblFixAmount.AutoSize = true;
            this.lblFixAmount.Location = new System.Drawing.Point(6, 113);
            this.lblFixAmount.Name = "lblFixAmount";
            this.lblFixAmount.Size = new System.Drawing.Size(316, 13);
            this.lblFixAmount.TabIndex = 8;
            this.lblFixAmount.Text = "Число срезов трендов, удовлетворяющих всем фиксациям: ";
            // 
            // panFixations
            // 
            this.panFixations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panFixations.Controls.Add(this.dgvFixations);
            this.panFixations.Location = new System.Drawing.Point(0, 20);
            this.panFixations.Name = "panFixations";
            this.panFixations.Padding = new System.Windows.Forms.Padding(8, 1, 5, 0);
            this.panFixations.Size = new System.Drawing.Size(592, 90);
            this.panFixations.TabIndex = 7;
            // 
            // dgvFixations
            // 
            this.dgvFixations.AllowUserToDeleteRows = false;
            this.dgvFixations.AllowUserToResizeColumns = false;
            this.dgvFixations.AllowUserToResizeRows = false;
            this.dgvFixations.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvFixations.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvFixations.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvFixations.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvFixations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFixations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFixParameter,
            this.colFixAvg,
            this.colFixMin,
            this.colFixMax,
            this.colFixLevel,
            this.colFixDelta,
            this.colFixAmount});
            this.dgvFixations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFixations.EnableHeadersVisualStyles = false;
            this.dgvFixations.Location = new System.Drawing.Point(8, 1);
            this.dgvFixations.MultiSelect = false;
            this.dgvFixations.Name = "dgvFixations";
            this.dgvFixations.RowHeadersVisible = false;
            this.dgvFixations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvFixations.ShowEditingIcon = false;
            this.dgvFixations.Size = new System.Drawing.Size(579, 89);
            this.dgvFixations.TabIndex = 2;
            this.dgvFixations.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvFixations_CellValueChanged);
            // 
            // colFixParameter
            // 
            this.colFixParameter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.colFixParameter.DefaultCellStyle = dataGridViewCellStyle5;
            this.colFixParameter.Frozen = true;
            this.colFixParameter.HeaderText = "Режимный параметр";
            this.colFixParameter.MinimumWidth = 50;
            this.colFixParameter.Name = "colFixParameter";
            this.colFixParameter.ReadOnly = true;
            this.colFixParameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixParameter.Width = 108;
            // 
            // colFixAvg
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixAvg.DefaultCellStyle = dataGridViewCellStyle6;
            this.colFixAvg.HeaderText = "Среднее";
            this.colFixAvg.Name = "colFixAvg";
            this.colFixAvg.ReadOnly = true;
            this.colFixAvg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixAvg.Width = 70;
            // 
            // colFixMin
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixMin.DefaultCellStyle = dataGridViewCellStyle7;
            this.colFixMin.HeaderText = "Минимум";
            this.colFixMin.Name = "colFixMin";
            this.colFixMin.ReadOnly = true;
            this.colFixMin.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixMin.Width = 70;
            // 
            // colFixMax
            // 
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixMax.DefaultCellStyle = dataGridViewCellStyle8;
            this.colFixMax.HeaderText = "Максимум";
            this.colFixMax.Name = "colFixMax";
            this.colFixMax.ReadOnly = true;
            this.colFixMax.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixMax.Width = 70;
            // 
            // colFixLevel
            // 
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixLevel.DefaultCellStyle = dataGridViewCellStyle9;
            this.colFixLevel.HeaderText = "Уровень";
            this.colFixLevel.Name = "colFixLevel";
            this.colFixLevel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixLevel.Width = 70;
            // 
            // colFixDelta
            // 
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixDelta.DefaultCellStyle = dataGridViewCellStyle10;
            this.colFixDelta.HeaderText = "Коридор";
            this.colFixDelta.Name = "colFixDelta";
            this.colFixDelta.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixDelta.Width = 70;
            // 
            // colFixAmount
            // 
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.colFixAmount.DefaultCellStyle = dataGridViewCellStyle11;
            this.colFixAmount.HeaderText = "Значений";
            this.colFixAmount.Name = "colFixAmount";
            this.colFixAmount.ReadOnly = true;
            this.colFixAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFixAmount.Width = 70;
            // 
            // lblFixations
            // 
            this.lblFixations.AutoSize = true;
            this.lblFixations.Location = new System.Drawing.Point(0, 4);
            this.lblFixations.Name = "lblFixations";
            this.lblFixations.Size = new System.Drawing.Size(330, 13);
            this.lblFixations.TabIndex = 6;
            this.lblFixations.Text = "Расчет с фиксацией параметров на квази-постоянном уровне: ";
            // 
            // lblHLineFixations
            // 
            this.lblHLineFixations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHLineFixations.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHLineFixations.Location = new System.Drawing.Point(9, 11);
            this.lblHLineFixations.Name = "lblHLineFixations";
            this.lblHLineFixations.Size = new System.Drawing.Size(580, 2);
            this.lblHLineFixations.TabIndex = 5;
            // 
            // DlgR2VCorrelations
            // 
            this.AcceptButton = this.butClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butClose;
            this.ClientSize = new System.Drawing.Size(592, 366);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "DlgR2VCorrelations";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DlgR2VCorrelations";
            this.panelGrid.ResumeLayout(false);
            this.panCorrelations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCorrelations)).EndInit();
            this.panMiddle.ResumeLayout(false);
            this.panMiddle.PerformLayout();
            this.panFixations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvFixations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn colParamName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colFixation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVibroX;
        private System.Windows.Forms.Panel panCorrelations;
        private System.Windows.Forms.Panel panMiddle;
        private System.Windows.Forms.Label lblHLineFixations;
        private System.Windows.Forms.Label lblFixations;
        private System.Windows.Forms.Panel panFixations;
        public System.Windows.Forms.DataGridView dgvCorrelations;
        public System.Windows.Forms.DataGridView dgvFixations;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixAvg;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixMin;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixDelta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFixAmount;
        private System.Windows.Forms.Label lblFixAmount;
        public System.Windows.Forms.Label lblFixAmountNum;
    }
}
