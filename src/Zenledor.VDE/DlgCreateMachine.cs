/*
 * Lets the user pick one machine model from those the structure controller returns. Each time the
 * form becomes visible, the list is rebuilt from the controller, sorted by name and left with no
 * selection, so OK starts disabled. Selecting an item enables OK, and double-clicking a selected
 * item closes the dialog with OK. MachModelNode then gives the selected model object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// Asks for the machine model of a new machine. The models of the database are listed by name
    /// each time the dialog is shown; OK is available once a model is chosen, and MachModelNode is
    /// the model chosen.
    /// </summary>
    internal class DlgCreateMachine : Form
    {
        private readonly VDEStructureConfigController m_StructCfgController;

        private readonly Label lblMachineModels = new Label();
        private readonly ListBox lstMachineModels = new ListBox();
        private readonly Button butOk = new Button();
        private readonly Button butCancel = new Button();

        public DlgCreateMachine(VDEStructureConfigController structCfgController)
        {
            m_StructCfgController = structCfgController;
            InitializeComponent();
        }

        /// <summary>
        /// The model chosen; null when none is.
        /// </summary>
        public MachineModelNode MachModelNode
        {
            get { return lstMachineModels.SelectedItem as MachineModelNode; }
        }

        /// <summary>
        /// This runs on hiding as well as showing, but the list is refilled only when the form
        /// becomes visible, so it reflects the controller's models at each showing.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                FillMachineModels();
            }
            base.OnVisibleChanged(e);
        }

        private void FillMachineModels()
        {
            List<MachineModelNode> models = new List<MachineModelNode>();
            foreach (KeyValuePair<Guid, MachineModelNode> model in m_StructCfgController.GetMachineModelsList())
            {
                models.Add(model.Value);
            }
            // Models are sorted by NodeName using the current culture, so the list order does not
            // depend on the order the controller's collection yields.
            models.Sort(delegate(MachineModelNode x, MachineModelNode y)
                {
                    return string.Compare(x.NodeName, y.NodeName, StringComparison.CurrentCulture);
                });

            lstMachineModels.BeginUpdate();
            lstMachineModels.Items.Clear();
            foreach (MachineModelNode model in models)
            {
                lstMachineModels.Items.Add(model);
            }
            lstMachineModels.EndUpdate();
            // Clearing the items also removes any selection, so OK is reset to match.
            butOk.Enabled = false;
        }

        private void lstMachineModels_SelectedIndexChanged(object sender, EventArgs e)
        {
            butOk.Enabled = lstMachineModels.SelectedItem != null;
        }

        private void lstMachineModels_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it; a double-click while nothing is
            // selected is ignored.
            if (lstMachineModels.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            lblMachineModels.Location = new Point(12, 9);
            lblMachineModels.Size = new Size(300, 16);
            lblMachineModels.Text = ResourceLoaderStr.GetString("DlgCreateMachine_lblMachineModels");

            lstMachineModels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstMachineModels.DisplayMember = "NodeName";
            lstMachineModels.IntegralHeight = false;
            lstMachineModels.Location = new Point(12, 28);
            lstMachineModels.Size = new Size(300, 200);
            lstMachineModels.SelectedIndexChanged += lstMachineModels_SelectedIndexChanged;
            lstMachineModels.DoubleClick += lstMachineModels_DoubleClick;

            butOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            butOk.DialogResult = DialogResult.OK;
            butOk.Enabled = false;
            butOk.Location = new Point(156, 238);
            butOk.Size = new Size(75, 23);
            butOk.Text = ResourceLoaderStr.GetString("butOKText");

            butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 238);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = ResourceLoaderStr.GetString("butCancelText");

            AcceptButton = butOk;
            CancelButton = butCancel;
            ClientSize = new Size(324, 273);
            Controls.AddRange(new Control[] { lblMachineModels, lstMachineModels, butOk, butCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceLoaderStr.GetString("DlgCreateMachine_Caption");
            ResumeLayout(false);
        }
    }
}
