/*
 * Draws a progress bar for a long value in a Minimum..Maximum range, with optional min, max and
 * current-value captions above and below it. The inner ProgressBar always runs on a fixed 0..10000
 * scale, and the long range is mapped onto it in proportion. Each caption row gets its text from
 * its own IDescriptionTextConverter. The bottom row converts the value plus ShiftBottomValue, so
 * it can show the same position in a second, shifted period. The setters of Minimum, Maximum,
 * CurrentValue and ShiftBottomValue clamp the current value where needed and then refresh the bar
 * and the affected captions, and the Resize handler keeps the bar and the right-hand captions
 * aligned to the control's width.
 */
using System;
using System.Windows.Forms;

namespace Zenledor.VDE.GUICommon
{
    /// <summary>
    /// Представляет из себя объект с прогрессбаром и подписями к нему. Может отображать 2 наборов подписей, что может быть полезно для отображения
    /// 2х-периодных разниц.
    /// </summary>
    public class LabeledProgressBar : UserControl
    {
        /// <summary>
        /// Fixed scale of the inner ProgressBar, whose Value is an int; any long range is mapped
        /// onto 0..RANGE_PROGRESSBAR.
        /// </summary>
        private const int RANGE_PROGRESSBAR = 10000;
        
        private const int DEFAULT_MIN = 0; // может в гуи не будем устанавливать ихнего значения, присваивая по умолчанию
        private const int DEFAULT_MAX = 10;



        /// <summary>
        /// While a converter is null, the Reset methods skip its caption row, so that row's texts
        /// are not updated.
        /// </summary>
        private IDescriptionTextConverter m_TopLabelConverter; // конвертер для верхнего значения в его представление для пользователя
        private IDescriptionTextConverter m_BottomLabelConverter;// конвертер для нижнего значения в его представление для пользователя

        private long m_Minimum; // минимум, не может быть больше максимума
        private long m_Maximum; // максимум
        private long m_CurrentValue; // текущее значение, не может быть больше максимума и меньше минимума
        private long m_ShiftBottomValue; // смещение для понимания второго значения, может быть и 0 - если несместное, то смысла вообще никакого нет

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private ProgressBar pbBase;
        private Label lblTopMin;
        private Label lblTopMax;
        private Label lblBottomMin;
        private Label lblBottomMax;
        private Panel pnlTop;
        private Panel pnlBottom;
        private Label lblTopCurrentValue;
        private Label lblBottomCurrentValue;

        /// <summary>
        /// Span of the value range; it is zero when Minimum equals Maximum.
        /// </summary>
        private long Range
        {
            get { return Maximum - Minimum; }
        }

        /// <summary>
        /// Задание текста минимума с использованием конвертера
        /// </summary>
        /// <param name="value"></param>
        private void ResetLabelMinimum(long value)
        {
            if (m_TopLabelConverter != null)
            {
                lblTopMin.Text = m_TopLabelConverter.Convert(value);
            }
            if (m_BottomLabelConverter != null)
            {
                // The bottom row shows the same point moved by ShiftBottomValue, e.g. minimum 100
                // with shift 50 is converted as 150.
                lblBottomMin.Text = m_BottomLabelConverter.Convert(value + ShiftBottomValue);
            }
        }

        /// <summary>
        /// Задание текста максимума с использованием конвертера
        /// </summary>
        /// <param name="value"></param>
        private void ResetLabelMaximum(long value)
        {
            if (m_TopLabelConverter != null)
            {
                lblTopMax.Text = m_TopLabelConverter.Convert(value);
            }
            if (m_BottomLabelConverter != null)
            {
                lblBottomMax.Text = m_BottomLabelConverter.Convert(value + ShiftBottomValue);
            }

        }

        /// <summary>
        /// Задание текста текущего значения с использованием конвертера
        /// </summary>
        private void ResetLabelCurrentValue(long value)
        {
            if (m_TopLabelConverter != null)
            {
                lblTopCurrentValue.Text = m_TopLabelConverter.Convert(value);
                // Places the caption at the value's pixel offset in the panel above the bar.
                // Values in the left half start at that offset, and values at or past the midpoint
                // end there, so the text stays over the bar. With range 0..10 the midpoint is 5
                // (integer division), so 4 is left-aligned and 5 right-aligned.
                int pixelPos = GetPixelPositionOfValue(value);
                if (value < (Minimum + Maximum) / 2)
                {
                    lblTopCurrentValue.Left = pixelPos;
                }
                else
                {
                    lblTopCurrentValue.Left = pixelPos - lblTopCurrentValue.Width; //если подпись отрисовывать с правой стороны, то 
                    //сдвинем на ширину самой подписи, чтобы выровнять по правому краю
                }
            }
            if (m_BottomLabelConverter != null)
            {
                lblBottomCurrentValue.Text = m_BottomLabelConverter.Convert(value + ShiftBottomValue);
                // Same placement as the top caption; the unshifted value is used because both rows
                // sit over one bar.
                int pixelPos = GetPixelPositionOfValue(value);
                if (value < (Minimum + Maximum) / 2)
                {
                    lblBottomCurrentValue.Left = pixelPos;
                }
                else
                {
                    lblBottomCurrentValue.Left = pixelPos - lblBottomCurrentValue.Width; //если подпись отрисовывать с правой стороны, то 
                    //сдвинем на ширину самой подписи, чтобы выровнять по правому краю
                }
            }
        }

        /// <summary>
        /// Перевод значения в координату на экране в пикселах
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private int GetPixelPositionOfValue(long value)
        {
            // Scales the offset from Minimum by the bar's pixel width: with width 318 and range
            // 0..10, value 3 gives 318/10*3 = 95.4, truncated to 95.
            return (int)(pbBase.Width / (double)Range * (value - Minimum));
        }

        /// <summary>
        /// Задание значения прогрессбару из значения
        /// </summary>
        private void SetValueToProgressBar(long value)
        {
            // Maps onto the 0..10000 scale: with range 0..10 and CurrentValue 3, stepCoef is 1000
            // and the bar gets 3000. A zero range leaves stepCoef at 0, so the bar shows empty and
            // no division by zero occurs.
            double stepCoef = 0;
            if ((Maximum - Minimum) != 0)
            {
                stepCoef = RANGE_PROGRESSBAR/(double)(Maximum - Minimum);
            }

            pbBase.Value = (int)((CurrentValue - Minimum) * stepCoef);
        }

        public LabeledProgressBar()
        {
            // The child controls must exist before the property setters below run, since every
            // setter writes to pbBase or the captions.
            InitializeComponent();
            
            pbBase.Minimum = DEFAULT_MIN;
            pbBase.Maximum = RANGE_PROGRESSBAR;

            // Minimum is set while Maximum is still 0, which the zero-range guard in
            // SetValueToProgressBar handles. No converter is set yet, so no caption text changes
            // here.
            Minimum = DEFAULT_MIN;
            Maximum = DEFAULT_MAX;
            CurrentValue = Minimum;
        }


        /// <summary>
        /// Значение, меньше которого нельзя установить текущее значение.
        /// </summary>
        public long Minimum
        {
            get
            {
                return m_Minimum;
            }
            set
            {
                m_Minimum = value;

                // Pulls the current value up when the new minimum passes it, e.g. current 2
                // becomes 5 after Minimum = 5. The bar is then redrawn because its fraction
                // changed.
                if (m_CurrentValue < m_Minimum)
                {
                    m_CurrentValue = m_Minimum;
                }
                SetValueToProgressBar(m_CurrentValue);
                ResetLabelMinimum(m_Minimum);
                ResetLabelCurrentValue(CurrentValue);
            }
        }

        /// <summary>
        /// Значение, больше которого нельзя установить текущее значение.
        /// </summary>
        public long Maximum
        {
            set
            {
                m_Maximum = value;
                // Pulls the current value down when the new maximum falls below it, e.g. current 8
                // becomes 6 after Maximum = 6.
                if (m_CurrentValue > m_Maximum)
                {
                    m_CurrentValue = m_Maximum;
                }
                SetValueToProgressBar(m_CurrentValue);
                ResetLabelMaximum(m_Maximum);
                ResetLabelCurrentValue(m_CurrentValue);

            }
            get
            {
                return m_Maximum;
            }

        }

        /// <summary>
        /// Текущее значение прогрессбара
        /// </summary>
        public long CurrentValue
        {
            get
            {
                return m_CurrentValue;
            }
            set
            {
                // Out-of-range input is clamped, not rejected: with range 0..10, setting 15 stores
                // 10 and setting -3 stores 0.
                if(value < Minimum) 
                {
                    m_CurrentValue = Minimum;
                } else if (value > Maximum)
                {
                    m_CurrentValue = Maximum;
                }
                else
                {
                    m_CurrentValue = value;
                }
                SetValueToProgressBar(m_CurrentValue);
                ResetLabelCurrentValue(m_CurrentValue);
            }
        }


        /// <summary>
        /// Смещение нижнего значения, 0 - если оба значения не должны быть смещенными - но тогда нет смысла использовать второй набор подписей
        /// </summary>
        public long ShiftBottomValue
        {
            get { return m_ShiftBottomValue; }
            set
            {
                // The shift affects only the bottom captions, so the bar position is not
                // recomputed here.
                m_ShiftBottomValue = value;
                ResetLabelMinimum(m_Minimum);
                ResetLabelMaximum(m_Maximum);
                ResetLabelCurrentValue(m_CurrentValue);                
            }
        }


        /// <summary>
        /// Устанавливает новый конвертер, если его устанавливаем в null, то не выводим верхнюю подпись
        /// </summary>
        public IDescriptionTextConverter TopTextConverter
        {
            set
            {
                m_TopLabelConverter = value;
                // Null hides the whole top row. Otherwise the row is shown and its texts are
                // filled from the current Minimum, Maximum and CurrentValue.
                if (m_TopLabelConverter == null)
                {
                    lblTopMin.Visible = false;
                    lblTopMax.Visible = false;
                    lblTopCurrentValue.Visible = false;
                }
                else
                {
                    lblTopMin.Visible = true;
                    lblTopMax.Visible = true;
                    lblTopCurrentValue.Visible = true;
                    lblTopMin.Text = m_TopLabelConverter.Convert(Minimum);
                    lblTopMax.Text = m_TopLabelConverter.Convert(Maximum);
                    lblTopCurrentValue.Text = m_TopLabelConverter.Convert(CurrentValue);
                }
            }
        }


        /// <summary>
        /// Устанавливает новый конвертер, если его устанавливаем в null, то не выводим нижнюю подпись
        /// </summary>
        public IDescriptionTextConverter BottomTextConverter
        {
            set
            {
                m_BottomLabelConverter = value;
                if (m_BottomLabelConverter == null)
                {
                    lblBottomMin.Visible = false;
                    lblBottomMax.Visible = false;
                    lblBottomCurrentValue.Visible = false;
                }
                else
                {
                    lblBottomMin.Visible = true;
                    lblBottomMax.Visible = true;
                    lblBottomCurrentValue.Visible = true;
                    // The bottom row is filled with the shifted values, matching what the
                    // ResetLabel methods produce.
                    lblBottomMin.Text = m_BottomLabelConverter.Convert(Minimum + ShiftBottomValue);
                    lblBottomMax.Text = m_BottomLabelConverter.Convert(Maximum + ShiftBottomValue);
                    lblBottomCurrentValue.Text = m_BottomLabelConverter.Convert(CurrentValue + ShiftBottomValue);
                }
            }
        }

        private void LabeledProgressBar_Resize(object sender, EventArgs e)
        {
            // Pins the max captions to the right edge and ends the bar where the bottom max
            // caption begins. lblBottomMax.Left must be set first, because the bar width is
            // derived from it.
            lblTopMax.Left = Width - lblTopMax.Width;
            lblBottomMax.Left = Width - lblBottomMax.Width;
            pbBase.Width = lblBottomMax.Left - pbBase.Left;
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on explicit disposal, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 3x3 table: 115-pixel side columns for the min and max captions, a stretching
        /// middle column for the bar, and 15-pixel top and bottom rows. The middle cells of those
        /// rows hold panels in which the current-value captions are moved by Left. All captions
        /// start hidden until a converter is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pbBase = new System.Windows.Forms.ProgressBar();
            this.lblTopMin = new System.Windows.Forms.Label();
            this.lblTopMax = new System.Windows.Forms.Label();
            this.lblBottomMin = new System.Windows.Forms.Label();
            this.lblBottomMax = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTopCurrentValue = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblBottomCurrentValue = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel1.Controls.Add(this.pbBase, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblTopMin, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTopMax, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblBottomMin, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblBottomMax, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlTop, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlBottom, 1, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(554, 71);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // pbBase
            // 
            this.pbBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbBase.Location = new System.Drawing.Point(118, 18);
            this.pbBase.Name = "pbBase";
            this.pbBase.Size = new System.Drawing.Size(318, 35);
            this.pbBase.TabIndex = 0;
            // 
            // lblTopMin
            // 
            this.lblTopMin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTopMin.Location = new System.Drawing.Point(3, 0);
            this.lblTopMin.Name = "lblTopMin";
            this.lblTopMin.Size = new System.Drawing.Size(109, 15);
            this.lblTopMin.TabIndex = 1;
            this.lblTopMin.Text = "99-99-9999 99:99:99";
            this.lblTopMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblTopMin.Visible = false;
            // 
            // lblTopMax
            // 
            this.lblTopMax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTopMax.Location = new System.Drawing.Point(442, 0);
            this.lblTopMax.Name = "lblTopMax";
            this.lblTopMax.Size = new System.Drawing.Size(109, 15);
            this.lblTopMax.TabIndex = 3;
            this.lblTopMax.Text = "99-99-9999 99:99:99";
            this.lblTopMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTopMax.Visible = false;
            // 
            // lblBottomMin
            // 
            this.lblBottomMin.AutoSize = true;
            this.lblBottomMin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBottomMin.Location = new System.Drawing.Point(3, 56);
            this.lblBottomMin.Name = "lblBottomMin";
            this.lblBottomMin.Size = new System.Drawing.Size(109, 15);
            this.lblBottomMin.TabIndex = 4;
            this.lblBottomMin.Text = "99-99-9999 99:99:99";
            this.lblBottomMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBottomMin.Visible = false;
            // 
            // lblBottomMax
            // 
            this.lblBottomMax.AutoSize = true;
            this.lblBottomMax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBottomMax.Location = new System.Drawing.Point(442, 56);
            this.lblBottomMax.Name = "lblBottomMax";
            this.lblBottomMax.Size = new System.Drawing.Size(109, 15);
            this.lblBottomMax.TabIndex = 6;
            this.lblBottomMax.Text = "99-99-9999 99:99:99";
            this.lblBottomMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBottomMax.Visible = false;
            // 
            // pnlTop
            // 
            this.pnlTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTop.Controls.Add(this.lblTopCurrentValue);
            this.pnlTop.Location = new System.Drawing.Point(118, 3);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(318, 9);
            this.pnlTop.TabIndex = 7;
            // 
            // lblTopCurrentValue
            // 
            this.lblTopCurrentValue.AutoSize = true;
            this.lblTopCurrentValue.Location = new System.Drawing.Point(31, -2);
            this.lblTopCurrentValue.Name = "lblTopCurrentValue";
            this.lblTopCurrentValue.Size = new System.Drawing.Size(35, 13);
            this.lblTopCurrentValue.TabIndex = 0;
            this.lblTopCurrentValue.Text = "label2";
            this.lblTopCurrentValue.Visible = false;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottom.Controls.Add(this.lblBottomCurrentValue);
            this.pnlBottom.Location = new System.Drawing.Point(118, 59);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(318, 9);
            this.pnlBottom.TabIndex = 8;
            // 
            // lblBottomCurrentValue
            // 
            this.lblBottomCurrentValue.AutoSize = true;
            this.lblBottomCurrentValue.Location = new System.Drawing.Point(31, -2);
            this.lblBottomCurrentValue.Name = "lblBottomCurrentValue";
            this.lblBottomCurrentValue.Size = new System.Drawing.Size(35, 13);
            this.lblBottomCurrentValue.TabIndex = 0;
            this.lblBottomCurrentValue.Text = "label5";
            this.lblBottomCurrentValue.Visible = false;
            // 
            // LabeledProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LabeledProgressBar";
            this.Size = new System.Drawing.Size(554, 71);
            this.Resize += new System.EventHandler(this.LabeledProgressBar_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.ResumeLayout(false);
        }

    }

    public class DescriptionIntTextConverter : IDescriptionTextConverter
    {
        public string Convert(long value)
        {
            // Shows the raw number, e.g. 1500 becomes "1500".
            return value.ToString();
        }

    }

    public class DescriptionDateTimeTextConverter : IDescriptionTextConverter
    {
        public string Convert(long value)
        {
            // Treats the value as DateTime ticks; a value outside the DateTime tick range makes
            // this constructor throw ArgumentOutOfRangeException.
            DateTime dt = new DateTime(value);
            return dt.ToString("dd-MM-yyyy HH:mm:ss");
        }
    }

    public class DescriptionTimeSpanTextConverter : IDescriptionTextConverter
    {
        public string Convert(long value)
        {
            // Treats the value as TimeSpan ticks and prints total hours, so durations over a day
            // keep counting: 25 hours 3 minutes 4 seconds is shown as 25:03:04, not 01:03:04.
            TimeSpan ts = TimeSpan.FromTicks(value);
            return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
        }
    }
}
