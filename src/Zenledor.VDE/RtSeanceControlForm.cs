/*
 * Builds a resizable dialog that lists the given seances in a details view. Each row is one
 * SeanceDescriptionDO showing its start, stop, state and description texts, and each row is tagged
 * with its seance object. The rows come from seanceList alone, filled once in the constructor.
 */
using System;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using Zenledor.VDERealtime;

namespace Zenledor.VDE
{
    /// <summary>
    /// Shows the seances the machine's device holds (from RTMachineNode.GetSeanceList): start,
    /// stop, state and description of each.
    /// </summary>
    internal class RtSeanceControlForm : Form
    {
        private readonly RTMachineNode m_MachineNode;
        private readonly ListView m_lvSeances;
        private readonly Button m_btnClose;

        public RtSeanceControlForm(RTMachineNode machineNode, SeanceDescriptionDO[] seanceList)
        {
            m_MachineNode = machineNode;

            Text = ResourceLoaderStr.GetString("txtSeanceControl");
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 640;
            Height = 400;

            m_lvSeances = new ListView();
            m_lvSeances.Dock = DockStyle.Fill;
            m_lvSeances.View = View.Details;
            m_lvSeances.FullRowSelect = true;
            // The column widths add up to 130 + 130 + 120 + 230 = 610 pixels, which fits within
            // the 640-pixel window.
            m_lvSeances.Columns.Add(ResourceLoaderStr.GetString("colSeanceStartTime"), 130);
            m_lvSeances.Columns.Add(ResourceLoaderStr.GetString("colSeanceStopTime"), 130);
            m_lvSeances.Columns.Add(ResourceLoaderStr.GetString("colSeanceState"), 120);
            m_lvSeances.Columns.Add(ResourceLoaderStr.GetString("colSeanceDescription"), 230);

            m_btnClose = new Button();
            m_btnClose.Text = ResourceLoaderStr.GetString("btnClose");
            m_btnClose.DialogResult = DialogResult.OK;
            m_btnClose.Dock = DockStyle.Bottom;

            // The list is added before the button because docked controls are laid out in reverse
            // order of addition. The bottom button takes its strip first and the list fills the
            // rest.
            Controls.Add(m_lvSeances);
            Controls.Add(m_btnClose);
            AcceptButton = m_btnClose;
            CancelButton = m_btnClose;

            // An empty array leaves the list showing its column headers only.
            foreach (SeanceDescriptionDO seance in seanceList)
            {
                // The item's own text fills the first column, and the three SubItems added next
                // fill the other columns in the order the columns were added.
                ListViewItem item = new ListViewItem(seance.SeanceStartTimeDescription);
                item.SubItems.Add(seance.SeanceStopTimeDescription);
                item.SubItems.Add(seance.SeanceStateDescription);
                item.SubItems.Add(seance.SeanceDescription);
                // Tag keeps the whole SeanceDescriptionDO, so code that handles a row can reach
                // the object and not just its displayed texts.
                item.Tag = seance;
                m_lvSeances.Items.Add(item);
            }
        }
    }
}
