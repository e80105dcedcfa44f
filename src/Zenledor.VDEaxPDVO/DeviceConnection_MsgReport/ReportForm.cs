namespace DeviceConnection_MsgReport
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the report items of a device operation in a list. The header is the first of the
    /// given headers when every item is a warning, the second when any item is an error; the type
    /// column shows the message type text at the index of the item's ErrorReport_Item_Type.
    /// </summary>
    public class ReportForm : Form
    {
        private readonly Label m_Header;
        private readonly ListView m_List;
        private readonly Button m_OK;

        public ReportForm()
        {
            m_Header = new Label();
            m_Header.Dock = DockStyle.Top;
            m_Header.Height = 32;
            m_Header.TextAlign = ContentAlignment.MiddleLeft;

            m_List = new ListView();
            m_List.Dock = DockStyle.Fill;
            m_List.View = View.Details;
            m_List.FullRowSelect = true;
            m_List.Columns.Add("", 100);
            m_List.Columns.Add("", 150);
            m_List.Columns.Add("", 250);
            m_List.Columns.Add("", 250);

            m_OK = new Button();
            m_OK.Text = "OK";
            m_OK.DialogResult = DialogResult.OK;
            m_OK.Dock = DockStyle.Bottom;

            Controls.Add(m_List);
            Controls.Add(m_Header);
            Controls.Add(m_OK);
            AcceptButton = m_OK;
            ClientSize = new Size(760, 400);
            StartPosition = FormStartPosition.CenterParent;
        }

        public void PrepareReport(List<ErrorReport_Item> items, List<string> headers, List<string> messageTypes)
        {
            bool hasErrors = false;
            m_List.Items.Clear();
            foreach (ErrorReport_Item item in items)
            {
                if (item.ReportType == ErrorReport_Item_Type.Error)
                {
                    hasErrors = true;
                }
                ListViewItem row = new ListViewItem(messageTypes[(int)item.ReportType]);
                row.SubItems.Add(item.Point);
                row.SubItems.Add(item.Description);
                row.SubItems.Add(item.Reason);
                m_List.Items.Add(row);
            }
            m_Header.Text = headers[hasErrors ? 1 : 0];
            Text = m_Header.Text;
        }
    }
}
