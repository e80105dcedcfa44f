/*
 * Paints and edits DataGridView cells whose values are DataGridViewExtValue objects or object
 * arrays. For display, GetFormattedValue passes the raw value through so painting can see it, and
 * for editing it extracts the edit value, or the view value when there is none. Painting first
 * fills the background or the selection background, then lets the base cell draw only the parts
 * left over, then draws the content through DataGridViewDrawHelper. An object[] value is split
 * into equal-height bands separated by grid-colored lines, and each band shows an optional picture
 * at its left followed by text. The combo box cell uses an editing control that yields the
 * selected item object and commits the edit as soon as the selection changes.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace Zenledor.RouteEditor
{
    #region Helpers

    #region DataGridViewExtValue
    /// <summary>
    /// Cell value that bundles a picture, the value to show and the value to hand to an editor.
    /// </summary>
    internal class DataGridViewExtValue
    {
        /// <summary>
        /// When set, drawn at the left of its band, vertically centered and 2 px in from the edge,
        /// with the text shifted right by its width plus 2.
        /// </summary>
        public Image Picture;
        /// <summary>
        /// Converted with ToString and drawn as the cell text. It is also handed to the editor when
        /// EditValue is null.
        /// </summary>
        public object ViewValue;
        /// <summary>
        /// Value preferred for editing. The text cell passes its ToString, and the combo cell
        /// passes the object itself.
        /// </summary>
        public object EditValue;
        public bool ReadOnly;
    }
    #endregion

    /// <summary>
    /// Static painting helpers shared by the ext text and combo cells.
    /// </summary>
    internal abstract class DataGridViewDrawHelper
    {
        /// <summary>
        /// Insets in pixels between the border-adjusted cell edge and its content. At 0 they leave
        /// the content rectangle set by the border widths alone.
        /// </summary>
        private const int cCellContentLeftOffset = 0;
        private const int cCellContentRightOffset = 0;
        private const int cCellContentTopOffset = 0;
        private const int cCellContentBottomOffset = 0;
        
        /// <summary>
        /// Returns the top-left point at which a box of dataSize sits inside baseRect for the given
        /// alignment. For example, with Left 10, Width 100, a data width of 40 and a center
        /// alignment, x = 10 + (100 - 40) / 2 = 40. A value matching no case, such as NotSet,
        /// leaves the point at (0, 0).
        /// </summary>
        public static PointF AlignRectangle(Rectangle baseRect, SizeF dataSize, DataGridViewContentAlignment alignment)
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
                    // Centering can produce half pixels, which is why x and y are doubles and the
                    // result is a PointF.
                    x = baseRect.Left + (baseRect.Width - dataSize.Width)/2d;
                    break;
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    // Places the box flush with the right edge: with Right 110 and width 40, x =
                    // 70.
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
                    y = baseRect.Top + (baseRect.Height - dataSize.Height)/2d;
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
        /// Maps the cell style's alignment to TextRenderer flags. Left and top are TextRenderer's
        /// defaults (flag value 0), so those cases add nothing, and an alignment matching no case
        /// also draws top-left.
        /// </summary>
        public static TextFormatFlags GetCellTextFormatFlags(DataGridViewCellStyle cellStyle)
        {
            // TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform
            // - performance opttimize
            TextFormatFlags flags = 
                   TextFormatFlags.EndEllipsis
                 | TextFormatFlags.NoClipping
                 | TextFormatFlags.PreserveGraphicsClipping 
                 | TextFormatFlags.PreserveGraphicsTranslateTransform  ;
            switch (cellStyle.Alignment)
            {
                case DataGridViewContentAlignment.TopLeft:
                    flags |= 0;
                    flags |= 0;
                    break;
                case DataGridViewContentAlignment.TopCenter:
                    flags |= 0;
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.TopRight:
                    flags |= 0;
                    flags |= TextFormatFlags.Right;
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                    flags |= TextFormatFlags.VerticalCenter;
                    flags |= 0;
                    break;
                case DataGridViewContentAlignment.MiddleCenter:
                    flags |= TextFormatFlags.VerticalCenter;
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    flags |= TextFormatFlags.Right;
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                    flags |= TextFormatFlags.Bottom;
                    flags |= 0;
                    break;
                case DataGridViewContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.Bottom;
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case DataGridViewContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    flags |= TextFormatFlags.Right;
                    break;
            }
            return flags;
        }

        /// <summary>
        /// BorderWidths reports the left and top thickness in X and Y and the right and bottom
        /// thickness in Width and Height, and this shrinks the cell by all four. For example, a
        /// cell (0, 0, 100, 20) with borders (1, 1, 1, 1) gives (1, 1, 99, 19), because the final
        /// +1 adds one pixel back to each size.
        /// </summary>
        public static Rectangle GetCellContentBouns(Rectangle cellBounds, Rectangle borderWidths)
        {
            cellBounds = new Rectangle(
                cellBounds.X + borderWidths.X + cCellContentLeftOffset,
                cellBounds.Y + borderWidths.Y + cCellContentTopOffset,
                cellBounds.Width - borderWidths.Width - borderWidths.X - cCellContentLeftOffset - cCellContentRightOffset + 1, 
                cellBounds.Height - borderWidths.Height - borderWidths.Y - cCellContentTopOffset - cCellContentBottomOffset + 1);
            return cellBounds;
        }
        /// <summary>
        /// Draws one band of a cell: the picture of a DataGridViewExtValue, if any, then the text
        /// of its view value or of the plain value.
        /// </summary>
        public static void PaintForegroundPart(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle partBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            // Selected cells use the selection fore color, so the text contrasts with the
            // selection background painted beneath it.
            Color cellForeColor = cellStyle.ForeColor;
            if ((cellState & DataGridViewElementStates.Selected) != 0)
            {
                cellForeColor = cellStyle.SelectionForeColor;
            }
            // The text rectangle is one pixel narrower and shorter than the band.
            Rectangle newBounds = new Rectangle(partBounds.Left, partBounds.Top, partBounds.Width-1, partBounds.Height-1);
            DataGridViewExtValue extValue = formattedValue as DataGridViewExtValue;
            if (extValue != null)
            {
                Image picture = extValue.Picture;
                // From here on, formattedValue is the view value, so the text drawn is ViewValue
                // and not the wrapper object.
                formattedValue = extValue.ViewValue;
                if (extValue.Picture != null)
                {
                    // The picture is positioned within the full band, middle-left, and then moved
                    // 2 px right.
                    PointF picPos = AlignRectangle(partBounds, picture.Size, DataGridViewContentAlignment.MiddleLeft);
                    picPos.X = picPos.X + 2;
                    graphics.DrawImage(picture, new Point((int)picPos.X, (int)picPos.Y));
                    // A 16 px picture moves the text rectangle 18 px right and makes it 18 px
                    // narrower.
                    int offset = picture.Width + 2;
                    newBounds.X = newBounds.X + offset;
                    newBounds.Width = newBounds.Width - offset;
                }
            }

            // A null value draws no text. Any other value is drawn through ToString with ellipsis
            // when it does not fit.
            if (formattedValue != null)
            {
                TextFormatFlags flags = GetCellTextFormatFlags(cellStyle);
                TextRenderer.DrawText(
                    graphics,
                    formattedValue.ToString(),
                    cellStyle.Font,
                    newBounds,
                    cellForeColor,
                    flags);
            }

        }


        /// <summary>
        /// An object[] formatted value splits the content area into one horizontal band per
        /// element. Any other value is painted as a single part filling the area.
        /// </summary>
        public static void PaintContentForeground(
            DataGridViewCell cell,
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            object[] formattedObjectRow = formattedValue as object[];
            if (formattedObjectRow != null)
            {
                Point fromPoint = new Point();
                Point toPoint = new Point();
                fromPoint.X = cellBounds.Left;
                toPoint.X = cellBounds.Right;
                Rectangle partBounds = cellBounds;
                // Integer division: a 40 px area with 3 elements gives bands of 13 px, and the
                // leftover 1 px at the bottom receives no band.
                partBounds.Height = cellBounds.Height/formattedObjectRow.Length;
                for(int i = 0; i < formattedObjectRow.Length; i++)
                {
                    if (i > 0)
                    {
                        // Draws a line in the grid's own line color across the full width, one
                        // pixel above each band after the first.
                        fromPoint.Y = partBounds.Top - 1;
                        toPoint.Y = fromPoint.Y;
                        graphics.DrawLine(new Pen(cell.DataGridView.GridColor), fromPoint, toPoint);
                    }
                    PaintForegroundPart(graphics, clipBounds, partBounds, rowIndex, cellState,
                                        value, formattedObjectRow[i], errorText, cellStyle,
                                        advancedBorderStyle);
                    // Moves the band down by one band height for the next element.
                    partBounds.Offset(0, partBounds.Height);
                }
            }
            else
            {
                PaintForegroundPart(graphics, clipBounds, cellBounds, rowIndex, cellState,
                                           value, formattedValue, errorText, cellStyle,
                                           advancedBorderStyle);
            }

        }        

        public static void PaintBackground(
            Graphics graphics,
            Rectangle cellBounds,
            DataGridViewCellStyle cellStyle)
        {            
            // Fills the whole cell, border area included. The base Paint draws borders afterwards
            // on top of this fill.
            graphics.FillRectangle(new SolidBrush(cellStyle.BackColor), cellBounds);
        }        

        public static void PaintSelectionBackground(
            Graphics graphics,
            Rectangle cellBounds,
            DataGridViewCellStyle cellStyle)
        {
            graphics.FillRectangle(new SolidBrush(cellStyle.SelectionBackColor), cellBounds);
        }

        public static void PaintFocusRectangle(Graphics graphics, Rectangle cellBounds, Rectangle borderWidths)
        {
            // Takes one pixel off the right and bottom, then insets by the border widths, so the
            // focus rectangle lies inside the borders.
            Rectangle rect = new Rectangle(cellBounds.Left, cellBounds.Top, cellBounds.Width - 1, cellBounds.Height - 1);
            rect = DataGridViewDrawHelper.GetCellContentBouns(rect, borderWidths);
            ControlPaint.DrawFocusRectangle(graphics, rect);
        }
    }

    #endregion

    #region DataGridViewTextBoxExtCell
    /// <summary>
    /// Text box cell that shows pictures and stacked bands through the shared painting helpers.
    /// </summary>
    internal class DataGridViewTextBoxExtCell : DataGridViewTextBoxCell
    {
        public DataGridViewTextBoxExtCell()
            : base()
        {
        }

        /// <summary>
        /// In the Display context the raw value is returned unchanged, so Paint receives the
        /// DataGridViewExtValue or the array itself. In other contexts, such as editing, a
        /// DataGridViewExtValue becomes the text of EditValue, or else of ViewValue: EditValue 5
        /// with ViewValue "five" shows "five" but edits as "5".
        /// </summary>
        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            if ((context & DataGridViewDataErrorContexts.Display) != 0)
            {
                return value;
            }
            DataGridViewExtValue extValue = value as DataGridViewExtValue;
            if (extValue != null)
            {
                if (extValue.EditValue != null)
                {
                    return extValue.EditValue.ToString();
                }
                else if (extValue.ViewValue != null)
                {
                    return extValue.ViewValue.ToString();
                }
            }
            return value;
        }
        
        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Passes this cell's base Paint as a lambda, so the shared routine can decide which
            // parts the base draws.
            PaintExtCell(this, graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts, BorderWidths(advancedBorderStyle),
                parts => base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, parts));
        }

        /// <summary>
        /// Paints an ext cell (this one, DataGridViewGridCell): cell is the cell painted,
        /// borderWidths its BorderWidths, paintBase its base class's Paint.
        /// </summary>
        internal static void PaintExtCell(DataGridViewCell cell, Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts, Rectangle borderWidths, Action<DataGridViewPaintParts> paintBase)
        {
            // Unselected cells get BackColor and selected cells get SelectionBackColor, each only
            // when that part is requested.
            if ((cellState & DataGridViewElementStates.Selected) == 0)
            {
                if ((paintParts & DataGridViewPaintParts.Background) != 0)
                {
                    DataGridViewDrawHelper.PaintBackground(graphics, cellBounds, cellStyle);
                }
            }
            else
            {
                if ((paintParts & DataGridViewPaintParts.SelectionBackground) != 0)
                {
                    DataGridViewDrawHelper.PaintSelectionBackground(graphics, cellBounds, cellStyle);
                }
            }

            // These are the parts painted here. Removing them from the request leaves the base to
            // draw only the rest, such as the border and the error icon, so it does not paint over
            // the custom content.
            DataGridViewPaintParts basePaintParts =
                         DataGridViewPaintParts.Background
                       | DataGridViewPaintParts.ContentBackground
                       | DataGridViewPaintParts.ContentForeground
                       | DataGridViewPaintParts.Focus
                       | DataGridViewPaintParts.SelectionBackground;
            basePaintParts = paintParts & (~basePaintParts);

            // The base runs after the background fill and before the content, so borders land on
            // the fill and the content is drawn last.
            paintBase(basePaintParts);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                Rectangle contentBounds = DataGridViewDrawHelper.GetCellContentBouns(cellBounds, borderWidths);
                DataGridViewDrawHelper.PaintContentForeground(cell, graphics, clipBounds, contentBounds, rowIndex, cellState,
                                           value, formattedValue, errorText, cellStyle,
                                           advancedBorderStyle);
            }
            // The focus rectangle is drawn only for the grid's current cell.
            if (((paintParts & DataGridViewPaintParts.Focus) != 0) && (cell.DataGridView.CurrentCell == cell))
            {
                DataGridViewDrawHelper.PaintFocusRectangle(graphics, cellBounds, borderWidths);
            }
        }
    }
    #endregion

    #region DataGridViewComboBoxExtEditingControl
    /// <summary>
    /// Combo box editor that reports the selected item object itself rather than its text, and
    /// commits the edit on each selection change.
    /// </summary>
    internal class DataGridViewComboBoxExtEditingControl : DataGridViewComboBoxEditingControl
    {
        /// <summary>
        /// Set by InitializeEditingControl and cleared by DetachEditingControl. While it is null,
        /// selection changes do not commit.
        /// </summary>
        public DataGridViewComboBoxExtCell OwningCell;

        public override object EditingControlFormattedValue
        {
            get
            {
                return base.EditingControlFormattedValue;
            }
            set
            {
                base.EditingControlFormattedValue = value;
            }
        }

        /// <summary>
        /// Returns the item at SelectedIndex, so the cell receives the object and not its display
        /// text. With no selection (-1) or an index outside Items, it returns null.
        /// </summary>
        public override object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            // should return the real value
            if ((this.SelectedIndex >= 0) && (this.SelectedIndex < this.Items.Count))
            {
                return this.Items[this.SelectedIndex];
            }
            return null;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (OwningCell != null)
            {
                // Ends the edit at once, so choosing an item writes it to the cell without the
                // user leaving the cell.
                OwningCell.DataGridView.EndEdit();
            }
        }
    }
    #endregion

    #region DataGridViewComboBoxExtCell
    /// <summary>
    /// Combo box cell that paints like the ext text cell and stores the selected item object as its
    /// value.
    /// </summary>
    internal class DataGridViewComboBoxExtCell : DataGridViewComboBoxCell
    {
        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates cellState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if ((cellState & DataGridViewElementStates.Selected) == 0)
            {
                if ((paintParts & DataGridViewPaintParts.Background) !=0)
                {
                    DataGridViewDrawHelper.PaintBackground(graphics, cellBounds, cellStyle);
                }
            }else
            {
                if ((paintParts & DataGridViewPaintParts.SelectionBackground) != 0 )
                {
                    DataGridViewDrawHelper.PaintSelectionBackground(graphics, cellBounds, cellStyle);
                }
            }

            DataGridViewPaintParts basePaintParts =
                         DataGridViewPaintParts.Background
                       | DataGridViewPaintParts.ContentBackground
                       | DataGridViewPaintParts.ContentForeground
                       | DataGridViewPaintParts.Focus
                       | DataGridViewPaintParts.SelectionBackground;
            basePaintParts = paintParts & (~basePaintParts);

            // The base draws only the parts not painted here, such as the border and the error
            // icon.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, basePaintParts);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                // Content is drawn by the shared helper, so pictures and bands look the same as in
                // the text cell.
                Rectangle contentBounds = DataGridViewDrawHelper.GetCellContentBouns(cellBounds, BorderWidths(advancedBorderStyle));
                DataGridViewDrawHelper.PaintContentForeground(this, graphics, clipBounds, contentBounds, rowIndex, cellState,
                                           value, formattedValue, errorText, cellStyle,
                                           advancedBorderStyle);
            }
            if (((paintParts & DataGridViewPaintParts.Focus) != 0) && (DataGridView.CurrentCell == this))
            {
                DataGridViewDrawHelper.PaintFocusRectangle(graphics, cellBounds, BorderWidths(advancedBorderStyle));
            }
        }

        /// <summary>
        /// After the base sets up the editor, selects the item equal to the initial formatted
        /// value. IndexOf returns -1 when no item matches, which leaves nothing selected.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewComboBoxExtEditingControl editor = DataGridView.EditingControl as DataGridViewComboBoxExtEditingControl;
            if (editor != null)
            {
                editor.SelectedIndex = editor.Items.IndexOf(initialFormattedValue);
                // Set only after SelectedIndex, so the initial selection change does not end the
                // edit that is just starting.
                editor.OwningCell = this;
            }
        }

        /// <summary>
        /// Clears the link before the base detaches, so later selection changes on the editor do
        /// not call EndEdit on this cell.
        /// </summary>
        public override void DetachEditingControl()
        {
            DataGridViewComboBoxExtEditingControl editor = DataGridView.EditingControl as DataGridViewComboBoxExtEditingControl;
            if (editor != null)
            {
                editor.OwningCell = null;
            }
            base.DetachEditingControl();
        }


        /// <summary>
        /// Makes the grid create the ext editing control when this cell enters edit mode.
        /// </summary>
        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewComboBoxExtEditingControl);
            }
        }

        /// <summary>
        /// The formatted value is already the item object from the editor, so it becomes the cell
        /// value with no type conversion.
        /// </summary>
        public override object ParseFormattedValue(
            object formattedValue,
            DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter,
            TypeConverter valueTypeConverter)
        {
            return formattedValue;
        }

        /// <summary>
        /// Like the text cell, but it returns the EditValue or ViewValue objects themselves rather
        /// than their text, so that IndexOf in InitializeEditingControl can find them among the
        /// combo items.
        /// </summary>
        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            if ((context & DataGridViewDataErrorContexts.Display) != 0)
            {
                return value;
            }
            DataGridViewExtValue extValue = value as DataGridViewExtValue;
            if (extValue != null)
            {
                if (extValue.EditValue != null)
                {
                    return extValue.EditValue;
                }
                else if (extValue.ViewValue != null)
                {
                    return extValue.ViewValue;
                }
            }
            return value; 
        }

    }
    #endregion
}
