/*
 * Draws the cells of a report grid whose values can carry an expand glyph, an icon, a back color
 * and a display value, and lets group rows span the whole grid. DataGridViewTextBoxExtCell.Paint
 * works out where to draw and paints the background itself. It then lets the base class draw only
 * the parts it does not handle, and calls the static DataGridViewDrawHelper routines for the
 * glyph, icon, checkbox or text. GetFormattedValue passes the DataGridViewExtValue through
 * unchanged for display so the painter can unpack it. PointIsOnExpandButton repeats the same glyph
 * layout without drawing, to hit-test clicks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Zenledor.PointReports;
using Zenledor.PointReports.Properties;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Zenledor.PointReports
{
    #region DataGridViewExtValue

    /// <summary>
    /// Cell value wrapper read by the painting code; a plain object stored in a cell is drawn as
    /// ordinary text or a checkbox.
    /// </summary>
    class DataGridViewExtValue
    {
        /// <summary>
        /// Optional icon drawn left of the text; when null, no space is reserved for it.
        /// </summary>
        public Image Picture;
        /// <summary>
        /// The value actually shown: a bool is drawn as a checkbox, anything else through ToString,
        /// and null draws nothing after the glyph and icon.
        /// </summary>
        public Object ViewValue;
        /// <summary>
        /// Color.Empty means the cell style's back color is kept; any other color replaces it
        /// before painting.
        /// </summary>
        public Color BackColor = Color.Empty;
        /// <summary>
        /// Indentation level of the expand glyph. -1 marks an ordinary cell, while 0 or more makes
        /// the cell a group row that is drawn across every visible column with a bold font.
        /// </summary>
        public int ExpandLevel = -1;
        /// <summary>
        /// Chooses the opened glyph when true and the closed glyph when false.
        /// </summary>
        public Boolean Expanded = true;
        public DataGridViewExtValue()
        {
        }
    }
    #endregion

    #region DataGridViewDrawHelper
    /// <summary>
    /// Stateless drawing helpers shared by the cell's paint and hit-test code.
    /// </summary>
    abstract class DataGridViewDrawHelper
    {
        #region Constants
        /// <summary>
        /// All four offsets are zero, so right and bottom alignment put content flush against the
        /// edge.
        /// </summary>
        private const int cCellContentLeftOffset = 0;
        private const int cCellContentRightOffset = 0;
        private const int cCellContentTopOffset = 0;
        private const int cCellContentBottomOffset = 0;
        #endregion

        #region Static methods

        /// <summary>
        /// Returns the top-left point at which content of dataSize sits inside baseRect for the
        /// given alignment. For example, a 20-wide item centered in a rect with Left 10 and Width
        /// 100 starts at x = 10 + (100 - 20) / 2 = 50. Any value outside the nine named alignments
        /// leaves x and y at 0.
        /// </summary>
        public static PointF AlignRectangle(Rectangle baseRect, SizeF dataSize, DataGridViewContentAlignment alignment)
        //-----------------------------------------------------------------------------------------------------
        {
            double x = 0;
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.BottomLeft:
                    x = baseRect.Left;
                    break;
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    x = baseRect.Left + (baseRect.Width - dataSize.Width) / 2;
                    break;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    x = baseRect.Right - dataSize.Width - cCellContentRightOffset;
                    break;
            }

            double y = 0;
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.TopRight:
                    y = baseRect.Top;
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.MiddleRight:
                    y = baseRect.Top + (baseRect.Height - dataSize.Height) / 2;
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                case DataGridViewContentAlignment.BottomCenter:
                case DataGridViewContentAlignment.BottomRight:
                    y = baseRect.Bottom - dataSize.Height - cCellContentBottomOffset;
                    break;
            }
            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// Maps the style's alignment onto TextRenderer flags. End ellipsis is always added, and
        /// the caller's clipping and translate transform are kept.
        /// </summary>
        public static TextFormatFlags GetCellTextFormatFlags(DataGridViewCellStyle cellStyle)
        //-----------------------------------------------------------------------------------
        {
            TextFormatFlags ff = TextFormatFlags.EndEllipsis
                | TextFormatFlags.NoClipping
                | TextFormatFlags.PreserveGraphicsClipping
                | TextFormatFlags.PreserveGraphicsTranslateTransform;

            switch (cellStyle.Alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                    ff |= TextFormatFlags.Top;
                    ff |= TextFormatFlags.Left;
                    break;

                case DataGridViewContentAlignment.TopCenter:
                    ff |= TextFormatFlags.Top;
                    ff |= TextFormatFlags.HorizontalCenter;
                    break;

                case DataGridViewContentAlignment.TopRight:
                    ff |= TextFormatFlags.Top;
                    ff |= TextFormatFlags.Right;
                    break;

                case DataGridViewContentAlignment.MiddleLeft:
                    ff |= TextFormatFlags.VerticalCenter;
                    ff |= TextFormatFlags.Left;
                    break;

                case DataGridViewContentAlignment.MiddleCenter:
                    ff |= TextFormatFlags.VerticalCenter;
                    ff |= TextFormatFlags.HorizontalCenter;
                    break;

                case DataGridViewContentAlignment.MiddleRight:
                    ff |= TextFormatFlags.VerticalCenter;
                    ff |= TextFormatFlags.Right;
                    break;

                case DataGridViewContentAlignment.BottomLeft:
                    ff |= TextFormatFlags.Bottom;
                    ff |= TextFormatFlags.Left;
                    break;

                case DataGridViewContentAlignment.BottomCenter:
                    ff |= TextFormatFlags.Bottom;
                    ff |= TextFormatFlags.HorizontalCenter;
                    break;

                case DataGridViewContentAlignment.BottomRight:
                    ff |= TextFormatFlags.Bottom;
                    ff |= TextFormatFlags.Right;
                    break;
            }
            return ff;
        }

        /// <summary>
        /// Shrinks the cell by its border widths, where X and Y are the left and top widths and
        /// Width and Height are the right and bottom widths. For example, cell (0,0,100,20) with
        /// borders (1,1,1,1) gives (1,1,99,19), because of the +1 on each size.
        /// </summary>
        public static Rectangle GetCellContentBouns(Rectangle cellBounds, Rectangle borderWidths)
        //----------------------------------------------------------------------------------------
        {
            cellBounds = new Rectangle(
                cellBounds.X + borderWidths.X,
                cellBounds.Y + borderWidths.Y,
                cellBounds.Width - borderWidths.Width - borderWidths.X + 1,
                cellBounds.Height - borderWidths.Height - borderWidths.Y + 1);
            return cellBounds;
        }

        /// <summary>
        /// Computes the expand glyph's rectangle and draws it only when draw is true, so the same
        /// math serves painting and hit-testing. Each level indents by the glyph width plus 2,
        /// after a 2-pixel margin: a 9-pixel glyph at level 2 starts at Left + 2 + 11 * 2 = Left +
        /// 24. The glyph is centered vertically.
        /// </summary>
        public static Rectangle PaintCellExpandButton(Graphics graphics, Rectangle cellBounds, int expandLevel, Boolean expanded, Boolean draw)
        {
            Rectangle r = cellBounds;
            if (Application.RenderWithVisualStyles)
            {
                VisualStyles.VisualStyleElement e = VisualStyles.VisualStyleElement.TreeView.Glyph.Closed;
                if (expanded)
                    e = VisualStyles.VisualStyleElement.TreeView.Glyph.Opened;
                // If the theme lacks the glyph, the untouched cellBounds is returned and nothing
                // is drawn.
                if (VisualStyles.VisualStyleRenderer.IsElementDefined(e))
                {
                    VisualStyles.VisualStyleRenderer renderer = new VisualStyles.VisualStyleRenderer(e);
                    Size ticketSize = renderer.GetPartSize(graphics, VisualStyles.ThemeSizeType.Draw);
                    r.X = r.X + 2 + (ticketSize.Width + 2) * expandLevel;
                    r.Width = ticketSize.Width;
                    r.Y = r.Y + (cellBounds.Height - ticketSize.Height) / 2;
                    r.Height = ticketSize.Height;
                    if (draw)
                        renderer.DrawBackground(graphics, r);
                }
            }
            else
            {
                Image img = Resources.Outline_Expand;
                if (expanded)
                    img = Resources.Outline_Collapse;
                // Only the Y from this call is used; X is replaced by the indented position below.
                PointF p = AlignRectangle(cellBounds,img.Size, DataGridViewContentAlignment.MiddleLeft);
                r.X = r.X + 2 + (img.Size.Width + 2) * expandLevel;
                r.Width = img.Width;
                r.Y = r.Y + (cellBounds.Height - img.Height) / 2;
                r.Height = img.Height;
                p.X = r.X;
                if (draw) graphics.DrawImage(img, new Point((int)p.X, (int)p.Y));
            }
            return r;
        }

        /// <summary>
        /// Same compute-or-draw pattern for a read-only checkbox centered in the cell. It uses the
        /// themed disabled checkbox when visual styles are on, and the small icon size otherwise.
        /// </summary>
        public static Rectangle PaintCellCheckBoxButton(DataGridViewCell cell, Graphics graphics, Rectangle cellBounds, Boolean state, Boolean draw)
        {
            Rectangle r = cellBounds;
            if (Application.RenderWithVisualStyles)
            {
                VisualStyles.VisualStyleElement e = VisualStyles.VisualStyleElement.Button.CheckBox.UncheckedDisabled;
                if (state)
                    e = VisualStyles.VisualStyleElement.Button.CheckBox.CheckedDisabled;
                if (VisualStyles.VisualStyleRenderer.IsElementDefined(e))
                {
                    VisualStyles.VisualStyleRenderer renderer = new VisualStyles.VisualStyleRenderer(e);
                    Size ticketSize = renderer.GetPartSize(graphics, VisualStyles.ThemeSizeType.Draw);
                    PointF p = AlignRectangle(cellBounds, ticketSize, DataGridViewContentAlignment.MiddleCenter);
                    r.X = (int)p.X;
                    r.Width = ticketSize.Width;
                    r.Y = r.Y + (cellBounds.Height - ticketSize.Height) / 2;
                    r.Height = ticketSize.Height;
                    if (draw)
                        renderer.DrawBackground(graphics, r);
                }
            }
            else
            {
                r.X = (int)AlignRectangle(cellBounds, SystemInformation.SmallIconSize, DataGridViewContentAlignment.MiddleCenter).X;
                r.Width = SystemInformation.SmallIconSize.Width;
                r.Y = r.Y + (cellBounds.Height - SystemInformation.SmallIconSize.Height) / 2;
                r.Height = SystemInformation.SmallIconSize.Height;
                if (draw)
                    ControlPaint.DrawCheckBox(graphics, r, ButtonState.Inactive | ButtonState.Flat | (state ? ButtonState.Checked : ButtonState.Normal));
            }
            return r;
        }

        /// <summary>
        /// Draws the content left to right: expand glyph, icon, then the value. cellBounds narrows
        /// after each piece so the next one starts to its right. Values that are not a
        /// DataGridViewExtValue go straight to the checkbox or text step.
        /// </summary>
        public static void PaintContentForeground(DataGridViewCell cell, Graphics graphics, Rectangle cellBounds,
        //------------------------------------------------------------------------------------------------------
            int rowIndex, object value, object formattedValue, DataGridViewCellStyle cellStyle)
        {
            DataGridViewExtValue vx = formattedValue as DataGridViewExtValue;
            if (vx != null)
            {
                if (vx.ExpandLevel >= 0)
                {
                    Rectangle expandRect = PaintCellExpandButton(graphics, cellBounds, vx.ExpandLevel, vx.Expanded, true);
                    // Removes the glyph and its indentation from the width: with Left 100 and
                    // glyph Right 124, the content loses 24 pixels and starts at 124.
                    cellBounds.Width = cellBounds.Width - (expandRect.Right - cellBounds.Left);
                    cellBounds.X = expandRect.Right;
                }

                    Image img = vx.Picture;
                    // From here on, the shown value replaces the wrapper, so a null ViewValue
                    // skips the text step.
                    formattedValue = vx.ViewValue;
                    if (vx.Picture != null)
                    {
                        PointF p = AlignRectangle(cellBounds, img.Size, DataGridViewContentAlignment.MiddleLeft);
                        p.X = p.X + 2;
                        graphics.DrawImage(img, new Point((int)p.X, (int)p.Y));
                        // The icon takes its width plus the 2-pixel gap it was drawn at.
                        int picWidth = img.Width + 2;
                        cellBounds.X = cellBounds.X + picWidth;
                        cellBounds.Width = cellBounds.Width - picWidth;
                    }
            }

            if (formattedValue != null)
            {
                // One pixel is trimmed from the width and height before drawing.
                Rectangle r = new Rectangle(cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);

                if (formattedValue is bool)
                {
                    PaintCellCheckBoxButton(cell, graphics, r, (Boolean)formattedValue, true);
                }
                else
                {
                    TextFormatFlags ff = GetCellTextFormatFlags(cellStyle);
                    TextRenderer.DrawText(graphics, formattedValue.ToString(),
                            cellStyle.Font, r, cellStyle.ForeColor, cellStyle.BackColor, ff);
                }
            }
        }

        public static void PaintBackground(Graphics graphics, Rectangle cellBounds, DataGridViewCellStyle cellStyle)
        //-----------------------------------------------------------------------------------------------------
        {
            // Fills the rectangle with the style back color, which Paint may already have replaced
            // with the value's BackColor.
            graphics.FillRectangle(new SolidBrush(cellStyle.BackColor), cellBounds);
        }

        /// <summary>
        /// Draws the dotted focus frame inside the borders of a rectangle one pixel smaller than
        /// the cell.
        /// </summary>
        public static void PaintFocusRectangle(Graphics graphics, Rectangle cellBounds, Rectangle borderWidths)
        //---------------------------------------------------------------------------------------------------
        {
            Rectangle rect = new Rectangle(
                    cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);
            rect = GetCellContentBouns(rect, borderWidths);
            ControlPaint.DrawFocusRectangle(graphics, rect);
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Text box cell that paints DataGridViewExtValue contents itself; it must be hosted in a
    /// PRDataGridView.
    /// </summary>
    class DataGridViewTextBoxExtCell : DataGridViewTextBoxCell
    //============================================================
    {
        public DataGridViewTextBoxExtCell() : base() { }

        #region Overlapable Methods
        /// <summary>
        /// For display, the raw value is returned so Paint receives the wrapper. In other contexts
        /// the wrapper is reduced to its ViewValue text. Anything else, including a wrapper with a
        /// null ViewValue, is returned unchanged.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        //----------------------------------------------------------------------------------------------------------------
        {
            if ((context & DataGridViewDataErrorContexts.Display) != 0)
                return value;
            DataGridViewExtValue formattedValue = value as DataGridViewExtValue;
            if (formattedValue != null && formattedValue.ViewValue != null)
                return formattedValue.ViewValue.ToString();

            return value;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        //--------------------------------------------------------------------------------------------------------
        {
            // Nothing is drawn for a cell outside the area being repainted.
            if (!clipBounds.IntersectsWith(cellBounds))
                return;

            // The cast throws if the cell is hosted in any other grid type.
            PRDataGridView dgv = (PRDataGridView)DataGridView;
            if (!dgv.DoubleBufferedMode)
            {
                // Without double buffering, a cell whose right edge is left of
                // ClipBoundsLeftOffset and whose bottom is above ClipBoundsTopOffset is skipped.
                if (cellBounds.Right < dgv.ClipBoundsLeftOffset && cellBounds.Bottom < dgv.ClipBoundsTopOffset)
                {
                    return;
                }
            }
                
            
            Boolean cellIsExpandLevel = false;
            Bitmap cacheImage = null;
            // hotExpandRect is the cell in grid coordinates, widened to the whole row for group
            // rows. drawCellRect is where drawing goes on the target surface.
            Rectangle hotExpandRect = cellBounds;
            Rectangle drawCellRect = cellBounds;
            Graphics cellGraphics = graphics;


            DataGridViewExtValue val = value as DataGridViewExtValue;
            if (val != null)
                cellIsExpandLevel = (val.ExpandLevel >= 0);

            if (cellIsExpandLevel)
            {
                // Group rows use the first column's alignment and a bold version of the style
                // font.
                cellStyle.Alignment = DataGridView.Columns[0].DefaultCellStyle.Alignment;
                cellStyle.Font = new Font(cellStyle.Font, FontStyle.Bold);
                CorrectExpandedCellBounds(ref hotExpandRect);

                drawCellRect = hotExpandRect;
                // A group row is drawn into a bitmap the size of this cell, so the row-wide
                // rectangle is placed relative to the cell. For a cell at X 150 in a row starting
                // at X 0, drawing starts at -150 and only this cell's slice of the row lands in
                // the bitmap.
                drawCellRect.X -= cellBounds.X;
                drawCellRect.Y = 0;
            }
            else if (!dgv.DoubleBufferedMode)
            {
                // Without double buffering, the cell is drawn into its own bitmap, whose origin is
                // the cell's top-left corner.
                drawCellRect.X = 0;
                drawCellRect.Y = 0;
            }

            if (val != null && val.BackColor != Color.Empty)
                cellStyle.BackColor = val.BackColor;

            if (cellIsExpandLevel || !dgv.DoubleBufferedMode)
            {
                // The bitmap clips drawing to this cell's size; it is copied to the grid at
                // cellBounds afterwards.
                cacheImage = new Bitmap(cellBounds.Width, cellBounds.Height, graphics);
                cellGraphics = Graphics.FromImage(cacheImage);
            }


            // Background is painted here instead of by the base class, so the value's BackColor
            // and the widened group-row rectangle are used.
            if ((paintParts & DataGridViewPaintParts.Background) != 0)
            {
                DataGridViewDrawHelper.PaintBackground(cellGraphics, drawCellRect, cellStyle);
            }

            DataGridViewPaintParts needParts = DataGridViewPaintParts.Background
                | DataGridViewPaintParts.ContentBackground
                | DataGridViewPaintParts.ContentForeground
                | DataGridViewPaintParts.Focus
                | DataGridViewPaintParts.SelectionBackground;

            // Removes the parts this method draws itself from the requested set, so the base call
            // draws only what is left. With All requested, only borders and the error icon remain.
            needParts = (DataGridViewPaintParts)((int)paintParts & ~(int)needParts);
            base.Paint(cellGraphics, clipBounds, drawCellRect, rowIndex,
                    cellState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, needParts);

            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                Rectangle rectBounds = DataGridViewDrawHelper.GetCellContentBouns(drawCellRect, BorderWidths(advancedBorderStyle));
                DataGridViewDrawHelper.PaintContentForeground(this, cellGraphics,
                        rectBounds, rowIndex, value,
                        formattedValue, cellStyle);
            }

            if (cacheImage != null)
            {
                // Copies the finished cell image to its real position, then releases the bitmap
                // and its Graphics.
                graphics.DrawImageUnscaled(cacheImage, cellBounds);
                cellGraphics.Dispose();
                cacheImage.Dispose();
            }

            // Focus is drawn straight on the grid surface after the bitmap copy, so a group row's
            // frame can span the whole row.
            if ((paintParts & DataGridViewPaintParts.Focus) != 0)
            {
                // A group row shows one focus frame across the whole row whenever the current cell
                // is in that row. An ordinary cell shows it only when it is itself current.
                if (cellIsExpandLevel)
                {
                    if (DataGridView.CurrentCell != null && DataGridView.CurrentCell.RowIndex == rowIndex)
                    {
                        DataGridViewDrawHelper.PaintFocusRectangle(graphics, hotExpandRect,
                            BorderWidths(advancedBorderStyle));
                    }
                }
                else
                {
                    if (DataGridView.CurrentCell == this)
                    {
                        DataGridViewDrawHelper.PaintFocusRectangle(graphics, hotExpandRect,
                            BorderWidths(advancedBorderStyle));
                    }
                }
            }
        }

        /// <summary>
        /// Widens the rectangle leftward by every visible column before this one and rightward by
        /// every visible column after it, so it spans the row. For example, for a cell in column 2
        /// with visible column 0 of width 50, hidden column 1 and visible column 3 of width 40, X
        /// drops by 50 and Width grows by 90.
        /// </summary>
        private void CorrectExpandedCellBounds(ref Rectangle cellBounds)
        {
            for (int column = ColumnIndex - 1; column >= 0; column--)
            {
                if (DataGridView.Columns[column].Visible)
                {
                    cellBounds.X = cellBounds.X - DataGridView.Columns[column].Width;
                    cellBounds.Width = cellBounds.Width + DataGridView.Columns[column].Width;
                }
            }

            for (int column = ColumnIndex + 1; column < DataGridView.ColumnCount; column++)
            {
                if (DataGridView.Columns[column].Visible)
                {
                    cellBounds.Width = cellBounds.Width + DataGridView.Columns[column].Width;
                }
            }
        }

        /// <summary>
        /// Hit-tests a point against the expand glyph by repeating the paint layout with draw set
        /// to false; the point must be in the same coordinates as ContentBounds. Ordinary cells
        /// always return false.
        /// </summary>
        public Boolean PointIsOnExpandButton(Point p)
        {
            DataGridViewExtValue val = Value as DataGridViewExtValue;
            if (val != null)
                if (val.ExpandLevel >= 0)
                {
                    Graphics graphics = DataGridView.CreateGraphics();
                    Rectangle hotExpandRect = ContentBounds;
                    CorrectExpandedCellBounds(ref hotExpandRect);

                    Rectangle buttonRect = DataGridViewDrawHelper.PaintCellExpandButton(graphics,
                        hotExpandRect,
                        val.ExpandLevel, val.Expanded, false);
                    // The button rectangle grows by one pixel on every side, so clicks at the
                    // glyph's edge still count.
                    buttonRect.Inflate(new Size(1,1));
                    return buttonRect.Contains(p);
                }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Column whose template is the extended cell, so new rows get the custom painting.
    /// </summary>
    class DataGridViewTextBoxExtColumn : DataGridViewColumn
    //===================================================
    {
        public DataGridViewTextBoxExtColumn()
            : base(new DataGridViewTextBoxExtCell())
        { }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a DataGridViewTextBoxExtCell.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(DataGridViewTextBoxExtCell)))
                {
                    throw new InvalidCastException("Cell must be a " +
                                   typeof(DataGridViewTextBoxExtCell).Name);
                }
                base.CellTemplate = value;
            }
        }
    }

}
