using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace Zenledor.RouteEditor
{
    #region DataGridViewGridCell
    /// <summary>
    /// Cell holding an ExtGridValue: its Values paint as stacked parts, one per channel, and are
    /// edited row by row in a DataGridViewGridCellControl. It is not a text box cell, whose
    /// editor setup would put a text box in place of the inner grid.
    /// </summary>
    internal class DataGridViewGridCell : DataGridViewCell
    {
        /// <summary>
        /// How the inner grid edits the values.
        /// </summary>
        public enum CellsType
        {
            TextBox,
            ComboBox
        }

        /// <summary>
        /// Cell value: Values are the sub-rows; DropDownList, when set, holds the entries of the
        /// combo box. With no Values the cell shows its own ViewValue and Picture.
        /// </summary>
        public class ExtGridValue : DataGridViewExtValue
        {
            public DataGridViewExtValue[] Values;
            public CellsType Type = CellsType.TextBox;
            public List<object> DropDownList;
        }

        public DataGridViewGridCell()
            : base()
        {
        }

        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewGridCellControl);
            }
        }

        public Rectangle GetCellContentBounds()
        {
            return GetContentBounds(RowIndex);
        }

        protected override object GetFormattedValue(
            object value,
            int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            // The sub-rows go out as an array, so they paint as stacked parts (the editor takes
            // its values from the cell, not from the formatted value). Mono paints with the
            // Formatting context alone, so no context is singled out here.
            ExtGridValue gridValue = value as ExtGridValue;
            if (gridValue != null && gridValue.Values != null && gridValue.Values.Length > 0)
            {
                return gridValue.Values;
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
            DataGridViewTextBoxExtCell.PaintExtCell(this, graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts, BorderWidths(advancedBorderStyle),
                parts => base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, parts));
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            DataGridViewGridCellControl editor = DataGridView.EditingControl as DataGridViewGridCellControl;
            if (editor != null)
            {
                editor.OwningCell = this;
                // With the mouse over the cell the editor starts on the sub-row under it; otherwise on
                // the first sub-row.
                Rectangle cellRect = DataGridView.RectangleToScreen(
                    DataGridView.GetCellDisplayRectangle(ColumnIndex, rowIndex, false));
                if (cellRect.Contains(Control.MousePosition))
                    editor.EnterMousePosition = Control.MousePosition;
                else
                    editor.EnterMousePosition = new Point(-1, -1);
            }
        }
    }
    #endregion
}
