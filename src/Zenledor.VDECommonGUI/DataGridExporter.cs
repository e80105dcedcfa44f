/*
 * Writes the contents of a DataGridView to a semicolon-separated text file in UTF-16. The public
 * overloads open the file, replacing any existing one, and pass the writer to a private overload.
 * That overload builds the whole text in a StringBuilder and writes it in one call: first the
 * caller's header rows, then the grid's column header texts, then each row's cell values. Every
 * field, including the last one on a line, is followed by a semicolon.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Text;


namespace Zenledor.VDECommonGUI
{
    public static class DataGridExporter
	{
		/// <summary>
		/// Exports the table to CSV. (;)
		/// </summary>
		/// <param name="source">The grid.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="header">The header lines.</param>
		/// <returns></returns>
        public static bool Export2Csv(DataGridView source, String fileName, string[,] header)
		{
            // An offset of 0 starts the grid columns in the first column of the file.
            return Export2Csv(source, fileName, header, 0);
        }

        public static bool Export2Csv(DataGridView source, String fileName, string[,] header, int offset)
        {
            // The false argument overwrites an existing file rather than appending to it;
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
            using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.Unicode))
            {
                Export2Csv(source, stream, header, offset);
                stream.Close();
                return true;
            }
        }


        private static bool Export2Csv(DataGridView source, StreamWriter stream, string[,] header, int offset)
        {
            StringBuilder sb = new StringBuilder();

            string off = string.Empty;

            // For example, an offset of 2 builds ";;", which puts the grid's first column in the
            // third field of each line. The header rows are not shifted.
            for (int i = 0; i < offset; i++ )
            {
                off += ";";
            }

            for (int i = 0; i < header.GetLength(0); i++)
            {
                for (int j = 0; j < header.GetLength(1); j++)
                {
                    sb.AppendFormat("{0};", header[i, j]); 
                }
                sb.AppendLine();
            }

            sb.Append(off);
            for (int iCol = 0; iCol < source.ColumnCount; iCol++)
            {
                sb.AppendFormat("{0};", source.Columns[iCol].HeaderText);
            }
            sb.AppendLine();

            for (int r = 0; r < source.RowCount; r++)
            {
                sb.Append(off);
                for (int iCol = 0; iCol < source.ColumnCount; iCol++)
                {
                    string data = "";
                    object val = source[iCol, r].Value;
                    if (val != null)
                    {
                        data = val.ToString();
                        // Float cells are formatted with the number format of the application's
                        // current culture. All other values keep the result of their own ToString.
                        if (val is float)
                        {
                            float vv = (float)val;

                            System.Globalization.CultureInfo ui_com = new System.Globalization.CultureInfo(System.Windows.Forms.Application.CurrentCulture.LCID);

                            data = Convert.ToString(vv, (ui_com.NumberFormat));
                        }
                    }


                    sb.AppendFormat("{0};", data);
                }
                sb.AppendLine();
            }

            // WriteLine adds a line break after the final row's own AppendLine, so the file ends
            // with an empty line.
            stream.WriteLine(sb.ToString());

            return true;
        }

	}
}
