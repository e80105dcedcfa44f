/*
 * A settings page that edits a database's mail-sending and data-writing options through a tree of
 * nodes, each showing one group panel. LoadDataFrom reads a DbSettingsDO from
 * VDEDatabaseSettingsController into the controls, and SaveDataTo copies the controls back into
 * the same object and writes it through a new controller; LoadDataFrom must run first, since
 * SaveDataTo uses m_Settings without a null check. The check-box handlers keep the enabled state
 * of dependent fields in step, GetServerError and GetInspError mark invalid fields on
 * errorProvider, and the tree refuses to leave a page with errors unless the user confirms.
 * m_ReadOnly, set by MakeReadOnly, stops the handlers from re-enabling editing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDBConfigController;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    internal partial class DPDataSettings : DataPage
    {
        /// <summary>
        /// Resource keys for the page caption and icon, read through the static fields rather than
        /// an instance.
        /// </summary>
        public static string CaptionResName = "DPDataSettings_Text";
        public static string IconResName = "DatabaseFilter";

        /// <summary>
        /// Loaded in LoadDataFrom and changed in place by SaveDataTo, so values with no control on
        /// this page pass through unchanged.
        /// </summary>
        private DbSettingsDO m_Settings;

        /// <summary>
        /// Root nodes have no Tag; TreeViewAfterSelect shows their first child's panel instead.
        /// </summary>
        private readonly TreeNode m_SendNode;
        private readonly TreeNode m_WriteNode;

        /// <summary>
        /// Leaf nodes carry their GroupBox in Tag, which TreeViewAfterSelect moves into panelPages.
        /// </summary>
        private readonly TreeNode m_MailServerNode;
        private readonly TreeNode m_MailInspNode;
        private readonly TreeNode m_WriteCommonNode;

        /// <summary>
        /// Once true, the enable-state handlers never turn editing controls back on.
        /// </summary>
        private bool m_ReadOnly;

        public DPDataSettings()
        {
            // Load is subscribed before InitializeComponent, so the first node is selected only
            // after the panels and tree are built.
            Load += DPDataSettings_Load;
            InitializeComponent();
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            m_WriteCommonNode = new TreeNode(ResourceLoaderStr.GetString("DPDataSettings_WriteCommonNode"));
            m_WriteCommonNode.Tag = pnlWriteDb;

            m_WriteNode = new TreeNode(ResourceLoaderStr.GetString("DPDataSettings_WriteNode"));
            m_WriteNode.Nodes.Add(m_WriteCommonNode);

            m_MailInspNode = new TreeNode(ResourceLoaderStr.GetString("DPDataSettings_InspNode"));
            m_MailInspNode.Tag = pnlInspection;

            m_MailServerNode = new TreeNode(ResourceLoaderStr.GetString("DPDataSettings_ServerNode"));
            m_MailServerNode.Tag = pnlServer;


            // Tree shape: the first root holds the server and inspection pages, the second root
            // holds the common write page.
            m_SendNode = new TreeNode(ResourceLoaderStr.GetString("DPDataSettings_TasksNode"));
            m_SendNode.Nodes.Add(m_MailServerNode);
            m_SendNode.Nodes.Add(m_MailInspNode);

            treeView.Nodes.Add(m_SendNode);
            treeView.Nodes.Add(m_WriteNode);
            treeView.ExpandAll();

            treeView.BeforeSelect += TreeViewBeforeSelect;
            treeView.AfterSelect += TreeViewAfterSelect;
        }

        /// <summary>
        /// Selecting the first root shows pnlServer, the first child of m_SendNode, because that
        /// root has no panel of its own.
        /// </summary>
        private void DPDataSettings_Load(object sender, EventArgs e)
        {
            if (treeView.Nodes.Count > 0)
            {
                treeView.SelectedNode = treeView.Nodes[0];
            }
        }

        /// <summary>
        /// Validates only the page being left; the write page has no check, so leaving it is never
        /// stopped.
        /// </summary>
        private void TreeViewBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            bool cancel = false;
            if (treeView.SelectedNode == m_MailServerNode)
            {
                cancel = GetServerError();
            }
            else if (treeView.SelectedNode == m_MailInspNode)
            {
                cancel = GetInspError();
            }

            if (cancel)
            {
                string message = ResourceLoaderStr.GetString("DPDataSettings_InvalidDataWarningText");

                // Button2 (No) is the default, so pressing Enter keeps the user on the invalid
                // page.
                DialogResult result = MessageBox.Show(this, message, e.Node.Text, MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                switch (result)
                {
                    case DialogResult.Yes:
                        break;
                    case DialogResult.No:
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Clearing panelPages only detaches the panels; the node Tags still reference them, so
        /// they can be added back on a later selection.
        /// </summary>
        private void TreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            panelPages.Controls.Clear();
            Control ctrl = e.Node.Tag as Control;

            // Example: selecting m_WriteNode finds no Tag and falls back to m_WriteCommonNode's
            // panel, pnlWriteDb.
            if (ctrl == null && e.Node.Nodes.Count > 0)
            {
                ctrl = e.Node.Nodes[0].Tag as Control;
            }

            if (ctrl != null)
            {
                panelPages.Controls.Add(ctrl);

                // Each panel has its own designer Location, so it is moved to the top-left before
                // being shown.
                ctrl.Location = new System.Drawing.Point(5, 5);
                ctrl.Visible = true;
            }
        }


        protected override void LocalizeAndLoadImages()
        {
            lblHostSMTP.Text = ResourceLoaderStr.GetString("DPDataSettings_lblHostSMTP");
            lblHostPOP3.Text = ResourceLoaderStr.GetString("DPDataSettings_lblHostPOP3");
            lblInspectionRecipient.Text = ResourceLoaderStr.GetString("DPDataSettings_lblInspectionRecipientText");
            lblInspectionSubject.Text = ResourceLoaderStr.GetString("DPDataSettings_lblInspectionSubjectText");
            lblLogin.Text = ResourceLoaderStr.GetString("DPDataSettings_lblLoginText");
            lblPassword.Text = ResourceLoaderStr.GetString("DPDataSettings_lblPasswordText");
            // Both port labels share one resource string.
            lblPortSMTP.Text = lblPortPOP3.Text = ResourceLoaderStr.GetString("DPDataSettings_lblPortText");
            chbAuthorizeSMTP.Text = ResourceLoaderStr.GetString("DPDataSettings_chbAuthorizeSMTPText");
            chbAuthorizePOP3.Text = ResourceLoaderStr.GetString("DPDataSettings_chbAuthorizePOP3Text");
            lblSender.Text = ResourceLoaderStr.GetString("DPDataSettings_lblSenderText");
            lblInspectionData.Text = ResourceLoaderStr.GetString("DPDataSettings_lblInspectionDataText");
            chbExternal.Text = ResourceLoaderStr.GetString("DPDataSettings_chbExternalText");
            chbImport.Text = ResourceLoaderStr.GetString("DPDataSettings_chbImportText");
            chbOnlineDev.Text = ResourceLoaderStr.GetString("DPDataSettings_chbOnlineDevText");
            chbPortDev.Text = ResourceLoaderStr.GetString("DPDataSettings_chbPortDevText");
            chbStatDev.Text = ResourceLoaderStr.GetString("DPDataSettings_chbStatDevText");
            pnlServer.Text = ResourceLoaderStr.GetString("DPDataSettings_gbServerText");
            pnlInspection.Text = ResourceLoaderStr.GetString("DPDataSettings_gbInspText");
            pnlWriteDb.Text = ResourceLoaderStr.GetString("DPDataSettings_gbWriteDbText");
            lblInspExcluded.Text = ResourceLoaderStr.GetString("DPDataSettings_lblInspExcludedText");
            chbWriteStopMachineInsp.Text = ResourceLoaderStr.GetString("DPDataSettings_chbWriteStopMachineInspText");
            cbMailEnable.Text = ResourceLoaderStr.GetString("DPDataSettings_EnableMail");
        }

        /// <summary>
        /// Any object that is not a DatabaseNode is ignored and the controls keep their current
        /// values; the settings always come from the current connection, not from the node.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {
            DatabaseNode node = dataObject as DatabaseNode;
            if (node == null)
            {
                return;
            }
            
            var settingsController = new VDEDatabaseSettingsController((ConnectionController)MainForm.CurConnectController);
            m_Settings = settingsController.GetDatabaseSettings();
            // A missing stored settings object is replaced by a fresh DbSettingsDO so the fields
            // below can be read.
            if (m_Settings == null)
                m_Settings = new DbSettingsDO();            

            cbMailEnable.Checked = m_Settings.MailSettings.Enable;
            txtHostSMTP.Text = m_Settings.MailSettings.HostName;
            numPortSMTP.Value = m_Settings.MailSettings.HostPort;
            txtSender.Text = m_Settings.MailSettings.Sender;

            // SMTP authentication is shown as enabled exactly when a user name is stored; there is
            // no separate stored flag for it.
            if (!string.IsNullOrEmpty(m_Settings.MailSettings.UserName))
            {
                chbAuthorizeSMTP.Checked = true;
                txtLogin.Text = m_Settings.MailSettings.UserName;
                txtPassword.Text = m_Settings.MailSettings.Password;
            }
            else
            {
                chbAuthorizeSMTP.Checked = false;
                txtLogin.Text = txtPassword.Text = string.Empty;
            }

            // POP3 is likewise shown as on only when a POP3 host is stored; otherwise the port
            // resets to 110.
            if (!string.IsNullOrEmpty(m_Settings.MailSettings.HostNamePop3))
            {
                chbAuthorizePOP3.Checked = true;
                txtHostPOP3.Text = m_Settings.MailSettings.HostNamePop3;
                numPortPOP3.Value = m_Settings.MailSettings.HostPortPop3;
            }
            else
            {
                chbAuthorizePOP3.Checked = false;
                txtHostPOP3.Text = string.Empty;
                numPortPOP3.Value = 110;
            }

            // Defaults from a fresh Inspection task fill the controls first, so they are not left
            // with an earlier database's values when no Inspection task is stored; a stored task
            // then overwrites them below.
            FillControls(MailTaskDO.CreateInstance(MailTaskType.Inspection), txtInspectionRecipient, txtInspectionSubject);

            foreach (var key in m_Settings.MailSettings.Tasks.Keys)
            {
                var task = m_Settings.MailSettings.Tasks[key];

                switch (key)
                {
                        case MailTaskType.Inspection:
                            FillControls(task, txtInspectionRecipient, txtInspectionSubject);
                        break;
                }
            }

            // The check box is the inverse of the stored flag: checked means WriteStopMachineInsp
            // is false.
            chbWriteStopMachineInsp.Checked = !m_Settings.DbWriteDataSettings.WriteStopMachineInsp;

            // Called directly with a null sender to bring every dependent control's enabled state
            // into line with the check boxes just loaded.
            CheckBoxCheckedChanged(null, EventArgs.Empty);
            ClearErrors(this);            

            // Reset last because the assignments above raise TextChanged and CheckedChanged
            // handlers that call DataChangedEventHandler.
            IsChanged = false;
        }

        public override bool SaveDataTo(object dataObject)
        {
            m_Settings.MailSettings.Enable = cbMailEnable.Checked;
            m_Settings.MailSettings.HostName = txtHostSMTP.Text;
            m_Settings.MailSettings.HostPort = Convert.ToInt32(numPortSMTP.Value);
            m_Settings.MailSettings.Sender = txtSender.Text;

            // Credentials are stored only when authentication is checked and a login is typed; a
            // password without a login is dropped.
            if (chbAuthorizeSMTP.Checked && !string.IsNullOrEmpty(txtLogin.Text))
            {
                m_Settings.MailSettings.UserName = txtLogin.Text;
                m_Settings.MailSettings.Password = txtPassword.Text;
            }
            else
            {
                m_Settings.MailSettings.UserName = m_Settings.MailSettings.Password = string.Empty;
            }

            // POP3 settings are kept only when SMTP authentication is effective as well. Example:
            // SMTP auth checked with an empty login clears both the credentials and the POP3 host.
            if (chbAuthorizeSMTP.Checked && !string.IsNullOrEmpty(txtLogin.Text) && chbAuthorizePOP3.Checked && !string.IsNullOrEmpty(txtHostPOP3.Text))
            {
                m_Settings.MailSettings.HostNamePop3 = txtHostPOP3.Text;
                m_Settings.MailSettings.HostPortPop3 = Convert.ToInt32(numPortPOP3.Value);
            }
            else
            {
                m_Settings.MailSettings.HostNamePop3 = string.Empty;
                // int.MinValue is the port stored whenever POP3 is not in use.
                m_Settings.MailSettings.HostPortPop3 = int.MinValue;
            }

            FillMailTask(MailTaskType.Inspection, txtInspectionRecipient, txtInspectionSubject);

            // Inverted back to match the inversion applied in LoadDataFrom.
            m_Settings.DbWriteDataSettings.WriteStopMachineInsp = !chbWriteStopMachineInsp.Checked;
                
            var settingsController = new VDEDatabaseSettingsController((ConnectionController)MainForm.CurConnectController);
            settingsController.SetDatabaseSettings(m_Settings);

            return true;
        }

        /// <summary>
        /// Both page checks are assigned to locals before the OR, so each runs and sets its
        /// errorProvider marks even when an earlier one already failed.
        /// </summary>
        public override bool IsDataError()
        {
            var error2 = GetServerError();
            var error3 = GetInspError();
            var error1 = base.IsDataError();
                
            return error1 || error2 || error3;
        }

        /// <summary>
        /// The recursion disables treeView too, so it is re-enabled afterwards to keep every page
        /// reachable for viewing.
        /// </summary>
        public override void MakeReadOnly()
        {
            m_ReadOnly = true;
            MakeReadOnlyControl(this);
            treeView.Enabled = true;
        }

        /// <summary>
        /// Recurses only through the page itself, Panel and GroupBox; text boxes become ReadOnly so
        /// their text can still be selected and scrolled, while every other leaf control is
        /// disabled.
        /// </summary>
        private void MakeReadOnlyControl(Control ctrl)
        {
            if (ctrl == this ||
                ctrl is Panel ||
                ctrl is GroupBox)
            {
                foreach (Control child in ctrl.Controls)
                {
                    MakeReadOnlyControl(child);
                }
            }
            else
            {
                if (ctrl is TextBox)
                {
                    ((TextBox) ctrl).ReadOnly = true;
                }
                else if (ctrl is NumericUpDown)
                {
                    ctrl.Enabled = false;
                }
                else if (ctrl is CheckBox)
                {
                    ctrl.Enabled = false;
                }
                else
                {                
                    ctrl.Enabled = false;
                }
            }
        }

        /// <summary>
        /// A field is checked only when the tree has focus, nothing has focus, the field itself has
        /// focus, or it already shows an error. Example: while typing in txtSender, an empty
        /// txtHostSMTP with no error is not flagged yet, but it is when the user moves to the tree.
        /// </summary>
        private bool NeedCheck(Control ctrl)
        {
            return
                ActiveControl == treeView ||
                ActiveControl == null ||
                ActiveControl == ctrl ||
                !string.IsNullOrEmpty(errorProvider.GetError(ctrl));
            }

        /// <summary>
        /// Mail addresses and the SMTP host are required only when at least one of the five data
        /// sources is checked.
        /// </summary>
        private bool IsMailTask()
        {
            return chbExternal.Checked || chbImport.Checked || chbOnlineDev.Checked || chbPortDev.Checked || chbStatDev.Checked;
        }

        private bool GetInspError()
        {            
            var ret = false;

            // The old mark is cleared first, so the field ends up marked only when this pass finds
            // a problem.
            errorProvider.SetError(txtInspectionRecipient, string.Empty);
            if (NeedCheck(txtInspectionRecipient) && IsMailTask())
            {
                if (string.IsNullOrEmpty(txtInspectionRecipient.Text))
                {
                    errorProvider.SetError(txtInspectionRecipient, string.Format(ResourceLoaderStr.GetString("DPDataSettings_Error_Address"), txtInspectionRecipient.Text));
                    ret = true;
                }
                else
                {
                    var values = txtInspectionRecipient.Text;
                    foreach (var current in values.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        var trim = current.Trim();
                        if (!IsValidEmail(trim))
                        {
                            errorProvider.SetError(txtInspectionRecipient, string.Format(ResourceLoaderStr.GetString("DPDataSettings_Error_Address"), trim));
                            ret = true;
                            break;
                        }
                    }
                }                
            }

            return ret;
        }

        private bool GetServerError()
        {
            var ret = false;            

            if (NeedCheck(txtHostSMTP) && string.IsNullOrEmpty(txtHostSMTP.Text) && IsMailTask())
            {
                errorProvider.SetError(txtHostSMTP, ResourceLoaderStr.GetString("DPDataSettings_Error_Host"));
                ret = true;
            }
            else
            {
                errorProvider.SetError(txtHostSMTP, string.Empty);
            }

            // The POP3 host is required whenever its check box is ticked, regardless of the
            // data-source check boxes.
            if (NeedCheck(txtHostPOP3) && chbAuthorizePOP3.Checked && string.IsNullOrEmpty(txtHostPOP3.Text))
            {
                errorProvider.SetError(txtHostPOP3, ResourceLoaderStr.GetString("DPDataSettings_Error_Host"));
                ret = true;
            }
            else
            {
                errorProvider.SetError(txtHostPOP3, string.Empty);
            }

            // Unlike the other fields, the login check does not go through NeedCheck, so an empty
            // login is flagged as soon as SMTP authentication is on.
            if (chbAuthorizeSMTP.Checked)
            {
                if (string.IsNullOrEmpty(txtLogin.Text))
                {
                    errorProvider.SetError(txtLogin, ResourceLoaderStr.GetString("DPDataSettings_Error_Login"));
                    ret = true;
                }
                else
                {
                    errorProvider.SetError(txtLogin, string.Empty);
                }
            }
            else
            {
                errorProvider.SetError(txtLogin, string.Empty);
            }

            if (NeedCheck(txtSender) && IsMailTask() &&
                (string.IsNullOrEmpty(txtSender.Text) || !IsValidEmail(txtSender.Text)))
            {
                errorProvider.SetError(txtSender, string.Format(ResourceLoaderStr.GetString("DPDataSettings_Error_Address"), txtSender.Text));
                ret = true;
            }
            else
            {
                errorProvider.SetError(txtSender, string.Empty);
            }

            return ret;
        }

        /// <summary>
        /// Null text boxes are skipped. Inspection-only fields are copied only when the task really
        /// is a MailTaskInspection; the excluded-machine list fills the read-only text box one
        /// machine per line.
        /// </summary>
        private void FillControls(MailTaskDO task, TextBox recepient, TextBox subject)
        {
            if (recepient != null)
            {
                recepient.Text = task.Recipient;
            }
            if (subject != null)
            {
                subject.Text = task.Subject;
            }

            switch (task.Type)
            {
                case MailTaskType.Inspection:
                    MailTaskInspection MailTask = task as MailTaskInspection;
                    if (MailTask == null)
                    {
                        return;
                    }

                    chbPortDev.Checked = MailTask.PortableDevices;
                    chbOnlineDev.Checked = MailTask.OnlineDevices;
                    chbStatDev.Checked = MailTask.WorkshopDevices;
                    chbImport.Checked = MailTask.ImportFiles;
                    chbExternal.Checked = MailTask.ExternalSources;
                    txtInspExcluded.Lines = MailTask.ExcludedMachines.ToArray();

                    break;
            }
        }

        /// <summary>
        /// Builds a new task from the controls and replaces any stored task of the same type, so
        /// stored fields not set here are not carried over from the old task.
        /// </summary>
        private void FillMailTask(MailTaskType type, TextBox recepient, TextBox subject)
        {
            MailTaskDO mailTask = MailTaskDO.CreateInstance(type);

            if (recepient != null)
            {
                mailTask.Recipient = recepient.Text;
            }
            if (subject != null)
            {
                mailTask.Subject = subject.Text;
            }

            switch (mailTask.Type)
            {
                case MailTaskType.Inspection:
                    MailTaskInspection mailTaskInsp = mailTask as MailTaskInspection;
                    if (mailTaskInsp != null)
                    {
                        mailTaskInsp.PortableDevices = chbPortDev.Checked;
                        mailTaskInsp.OnlineDevices = chbOnlineDev.Checked;
                        mailTaskInsp.WorkshopDevices = chbStatDev.Checked;
                        mailTaskInsp.ImportFiles = chbImport.Checked;
                        mailTaskInsp.ExternalSources = chbExternal.Checked;
                    }
                    break;
            }

            if (m_Settings.MailSettings.Tasks.ContainsKey(type))
            {
                m_Settings.MailSettings.Tasks[type] = mailTask;
            }
            else
            {
                m_Settings.MailSettings.Tasks.Add(type, mailTask);
            }
        }

        /// <summary>
        /// Walks the whole control tree, clearing the error mark on every control.
        /// </summary>
        private void ClearErrors(Control ctrl)
        {
            if (ctrl == null)
                return;

            errorProvider.SetError(ctrl, string.Empty);
            foreach (Control child in ctrl.Controls)
            {
                ClearErrors(child);
            }
        }

        private static bool IsValidEmail(string strIn)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(
                strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        #region Native event handlers

        /// <summary>
        /// Shared by every check box and by LoadDataFrom. Authentication sets the dependent fields'
        /// enabled state first, and UpdateEnableMailState then overrides it when mail is disabled,
        /// so the call order matters.
        /// </summary>
        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            cbMailEnable.Enabled = !m_ReadOnly;
            DataChangedEventHandler(sender, e);

            // The chained assignment gives all five controls the same value: enabled only when
            // SMTP authentication is checked and the page is editable.
            lblLogin.Enabled = lblPassword.Enabled = txtLogin.Enabled = txtPassword.Enabled = 
                               chbAuthorizePOP3.Enabled = chbAuthorizeSMTP.Checked && !m_ReadOnly;
            lblHostPOP3.Enabled = lblPortPOP3.Enabled = txtHostPOP3.Enabled = numPortPOP3.Enabled =
                                  chbAuthorizePOP3.Checked && !m_ReadOnly;
            
            UpdateEnableMailState();
        }

        /// <summary>
        /// NumericUpDown changes come here too but only mark the data as changed; validation and
        /// length limits run only for text boxes.
        /// </summary>
        private void TextBoxTextChanged(object sender, EventArgs e)
        {
            DataChangedEventHandler(sender, e);

            if (sender is TextBox)
            {
                // A throwaway CancelEventArgs is used, so validation run from typing can never
                // cancel anything.
                var cancel = new System.ComponentModel.CancelEventArgs();

                DataValidatingEventHandler(sender, cancel);
                LimitedTextBoxTextChangedEventHandler(sender, e);
            }
        }

        private void TextBoxValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        /// <summary>
        /// Stepping down and then up makes the control take in typed text and ends on the same
        /// value in the usual case. Example: 25 goes to 24 and back to 25.
        /// </summary>
        private void numValidate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ((NumericUpDown)sender).DownButton();
            ((NumericUpDown)sender).UpButton();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Text boxes follow only the check boxes, because read-only mode makes them ReadOnly
        /// rather than disabled; the other controls also require !m_ReadOnly.
        /// </summary>
        private void UpdateEnableMailState()
        {
            txtHostSMTP.Enabled = cbMailEnable.Checked;
            numPortSMTP.Enabled = cbMailEnable.Checked && !m_ReadOnly;

            if (cbMailEnable.Checked)
            {
                chbAuthorizeSMTP.Enabled = !m_ReadOnly;
                txtLogin.Enabled = chbAuthorizeSMTP.Checked;
                txtPassword.Enabled = chbAuthorizeSMTP.Checked;
                chbAuthorizePOP3.Enabled = chbAuthorizeSMTP.Checked && !m_ReadOnly;

                txtHostPOP3.Enabled = chbAuthorizePOP3.Checked;
                numPortPOP3.Enabled = chbAuthorizePOP3.Checked && !m_ReadOnly;
            }
            else
            {
                // With mail off, every authentication and POP3 field is disabled, whatever its
                // check box says.
                chbAuthorizeSMTP.Enabled = false;
                txtLogin.Enabled = false;
                txtPassword.Enabled = false;
                chbAuthorizePOP3.Enabled = false;

                txtHostPOP3.Enabled = false;
                numPortPOP3.Enabled = false;
            }

            txtSender.Enabled = cbMailEnable.Checked;
        }
        #endregion        
    }
}
