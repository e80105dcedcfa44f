/*
 * Builds a dialog that shows the machine from machineNode as a tree node, with a child for each of
 * that machine's online devices whose identifier equals deviceId. The tree fills the window, and
 * one close button docked at the bottom serves as both accept and cancel. The tree is filled once,
 * in the constructor.
 */
using System;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.VDERealtime;

namespace Zenledor.VDE
{
    /// <summary>
    /// Compares the configuration of the machine in the database with the configuration of the
    /// connected device (deviceId); opened by the ShowConfig command of the realtime mode.
    /// </summary>
    internal class RtConfigComparisonForm : Form
    {
        private readonly RefTable m_RefTable;
        private readonly RTMachineNode m_MachineNode;
        private readonly Guid m_DeviceId;
        private readonly TreeView m_tvConfig;
        private readonly Button m_btnClose;

        public RtConfigComparisonForm(RefTable refTable, RTMachineNode machineNode, Guid deviceId)
        {
            m_RefTable = refTable;
            m_MachineNode = machineNode;
            m_DeviceId = deviceId;

            Text = ResourceLoaderStr.GetString("txtConfigComparison");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 560;
            Height = 440;

            m_tvConfig = new TreeView();
            m_tvConfig.Dock = DockStyle.Fill;

            m_btnClose = new Button();
            m_btnClose.Text = ResourceLoaderStr.GetString("btnClose");
            m_btnClose.DialogResult = DialogResult.OK;
            m_btnClose.Dock = DockStyle.Bottom;

            // The tree is added before the button because WinForms lays out docked controls in
            // reverse order of addition. The bottom button therefore takes its strip first and the
            // filled tree gets what remains.
            Controls.Add(m_tvConfig);
            Controls.Add(m_btnClose);
            AcceptButton = m_btnClose;
            CancelButton = m_btnClose;

            // With a null machine node the tree stays empty, and the dialog still opens.
            if (m_MachineNode != null)
            {
                TreeNode machine = m_tvConfig.Nodes.Add(m_MachineNode.MachineNode.NodeName);
                foreach (System.Collections.Generic.KeyValuePair<Guid, Zenledor.VDEHModel.OnlineDeviceNode> pair in m_MachineNode.MachineNode.OnlineDevices)
                {
                    // Devices are matched by DeviceProperties.Identifier and not by dictionary
                    // key, so the machine gets zero or more children.
                    if (pair.Value.DeviceProperties.Identifier == m_DeviceId)
                        machine.Nodes.Add(pair.Value.NodeName);
                }
                machine.Expand();
            }
        }
    }
}
