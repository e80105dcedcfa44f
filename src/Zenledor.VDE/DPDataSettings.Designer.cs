namespace Zenledor.VDE
{
    partial class DPDataSettings
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox pnlServer;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtLogin;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.TextBox txtHostSMTP;
        private System.Windows.Forms.Label lblHostSMTP;
        private System.Windows.Forms.GroupBox pnlInspection;
        private System.Windows.Forms.TextBox txtInspectionSubject;
        private System.Windows.Forms.Label lblInspectionSubject;
        private System.Windows.Forms.TextBox txtInspectionRecipient;
        private System.Windows.Forms.Label lblInspectionRecipient;
        private System.Windows.Forms.CheckBox chbAuthorizeSMTP;
        private System.Windows.Forms.NumericUpDown numPortSMTP;
        private System.Windows.Forms.Label lblPortSMTP;
        private System.Windows.Forms.NumericUpDown numPortPOP3;
        private System.Windows.Forms.Label lblPortPOP3;
        private System.Windows.Forms.TextBox txtHostPOP3;
        private System.Windows.Forms.Label lblHostPOP3;
        private System.Windows.Forms.CheckBox chbAuthorizePOP3;
        private System.Windows.Forms.TextBox txtSender;
        private System.Windows.Forms.Label lblSender;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.CheckBox chbPortDev;
        private System.Windows.Forms.Label lblInspectionData;
        private System.Windows.Forms.CheckBox chbExternal;
        private System.Windows.Forms.CheckBox chbImport;
        private System.Windows.Forms.CheckBox chbStatDev;
        private System.Windows.Forms.CheckBox chbOnlineDev;
        private System.Windows.Forms.Panel panelPages;
        private System.Windows.Forms.TextBox txtInspExcluded;
        private System.Windows.Forms.Label lblInspExcluded;
        private System.Windows.Forms.GroupBox pnlWriteDb;
        private System.Windows.Forms.CheckBox chbWriteStopMachineInsp;
        private System.Windows.Forms.CheckBox cbMailEnable;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlServer = new System.Windows.Forms.GroupBox();
            this.cbMailEnable = new System.Windows.Forms.CheckBox();
            this.txtSender = new System.Windows.Forms.TextBox();
            this.numPortPOP3 = new System.Windows.Forms.NumericUpDown();
            this.lblSender = new System.Windows.Forms.Label();
            this.lblPortPOP3 = new System.Windows.Forms.Label();
            this.txtHostPOP3 = new System.Windows.Forms.TextBox();
            this.lblHostPOP3 = new System.Windows.Forms.Label();
            this.chbAuthorizePOP3 = new System.Windows.Forms.CheckBox();
            this.chbAuthorizeSMTP = new System.Windows.Forms.CheckBox();
            this.numPortSMTP = new System.Windows.Forms.NumericUpDown();
            this.lblPortSMTP = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.txtHostSMTP = new System.Windows.Forms.TextBox();
            this.lblHostSMTP = new System.Windows.Forms.Label();
            this.pnlInspection = new System.Windows.Forms.GroupBox();
            this.lblInspExcluded = new System.Windows.Forms.Label();
            this.txtInspExcluded = new System.Windows.Forms.TextBox();
            this.chbExternal = new System.Windows.Forms.CheckBox();
            this.chbImport = new System.Windows.Forms.CheckBox();
            this.chbStatDev = new System.Windows.Forms.CheckBox();
            this.chbOnlineDev = new System.Windows.Forms.CheckBox();
            this.chbPortDev = new System.Windows.Forms.CheckBox();
            this.lblInspectionData = new System.Windows.Forms.Label();
            this.lblInspectionRecipient = new System.Windows.Forms.Label();
            this.txtInspectionSubject = new System.Windows.Forms.TextBox();
            this.txtInspectionRecipient = new System.Windows.Forms.TextBox();
            this.lblInspectionSubject = new System.Windows.Forms.Label();
            this.treeView = new System.Windows.Forms.TreeView();
            this.panelPages = new System.Windows.Forms.Panel();
            this.pnlWriteDb = new System.Windows.Forms.GroupBox();
            this.chbWriteStopMachineInsp = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortPOP3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPortSMTP)).BeginInit();
            this.pnlInspection.SuspendLayout();
            this.panelPages.SuspendLayout();
            this.pnlWriteDb.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            // 
            // pnlServer
            // 
            this.pnlServer.BackColor = System.Drawing.Color.Transparent;
            this.pnlServer.Controls.Add(this.cbMailEnable);
            this.pnlServer.Controls.Add(this.txtSender);
            this.pnlServer.Controls.Add(this.numPortPOP3);
            this.pnlServer.Controls.Add(this.lblSender);
            this.pnlServer.Controls.Add(this.lblPortPOP3);
            this.pnlServer.Controls.Add(this.txtHostPOP3);
            this.pnlServer.Controls.Add(this.lblHostPOP3);
            this.pnlServer.Controls.Add(this.chbAuthorizePOP3);
            this.pnlServer.Controls.Add(this.chbAuthorizeSMTP);
            this.pnlServer.Controls.Add(this.numPortSMTP);
            this.pnlServer.Controls.Add(this.lblPortSMTP);
            this.pnlServer.Controls.Add(this.txtPassword);
            this.pnlServer.Controls.Add(this.lblPassword);
            this.pnlServer.Controls.Add(this.txtLogin);
            this.pnlServer.Controls.Add(this.lblLogin);
            this.pnlServer.Controls.Add(this.txtHostSMTP);
            this.pnlServer.Controls.Add(this.lblHostSMTP);
            this.pnlServer.Location = new System.Drawing.Point(8, 82);
            this.pnlServer.Name = "pnlServer";
            this.pnlServer.Size = new System.Drawing.Size(470, 228);
            this.pnlServer.TabIndex = 0;
            this.pnlServer.TabStop = false;
            this.pnlServer.Text = "Сервер исходящей почты";
            this.pnlServer.Visible = false;
            // 
            // cbMailEnable
            // 
            this.cbMailEnable.AutoSize = true;
            this.cbMailEnable.Location = new System.Drawing.Point(13, 21);
            this.cbMailEnable.Name = "cbMailEnable";
            this.cbMailEnable.Size = new System.Drawing.Size(202, 17);
            this.cbMailEnable.TabIndex = 13;
            this.cbMailEnable.Text = "Включить рассылку обследований";
            this.cbMailEnable.UseVisualStyleBackColor = true;
            this.cbMailEnable.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // txtSender
            // 
            this.txtSender.Location = new System.Drawing.Point(94, 193);
            this.txtSender.MaxLength = 128;
            this.txtSender.Name = "txtSender";
            this.txtSender.Size = new System.Drawing.Size(360, 20);
            this.txtSender.TabIndex = 1;
            this.txtSender.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtSender.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // numPortPOP3
            // 
            this.numPortPOP3.Enabled = false;
            this.numPortPOP3.Location = new System.Drawing.Point(411, 167);
            this.numPortPOP3.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numPortPOP3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPortPOP3.Name = "numPortPOP3";
            this.numPortPOP3.Size = new System.Drawing.Size(43, 20);
            this.numPortPOP3.TabIndex = 8;
            this.numPortPOP3.Value = new decimal(new int[] {
            110,
            0,
            0,
            0});
            this.numPortPOP3.ValueChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.numPortPOP3.Validating += new System.ComponentModel.CancelEventHandler(this.numValidate);
            // 
            // lblSender
            // 
            this.lblSender.AutoSize = true;
            this.lblSender.Location = new System.Drawing.Point(10, 196);
            this.lblSender.Name = "lblSender";
            this.lblSender.Size = new System.Drawing.Size(76, 13);
            this.lblSender.TabIndex = 8;
            this.lblSender.Text = "Отправитель:";
            // 
            // lblPortPOP3
            // 
            this.lblPortPOP3.AutoSize = true;
            this.lblPortPOP3.Enabled = false;
            this.lblPortPOP3.Location = new System.Drawing.Point(373, 170);
            this.lblPortPOP3.Name = "lblPortPOP3";
            this.lblPortPOP3.Size = new System.Drawing.Size(35, 13);
            this.lblPortPOP3.TabIndex = 12;
            this.lblPortPOP3.Text = "Порт:";
            // 
            // txtHostPOP3
            // 
            this.txtHostPOP3.Enabled = false;
            this.txtHostPOP3.Location = new System.Drawing.Point(149, 167);
            this.txtHostPOP3.MaxLength = 128;
            this.txtHostPOP3.Name = "txtHostPOP3";
            this.txtHostPOP3.Size = new System.Drawing.Size(204, 20);
            this.txtHostPOP3.TabIndex = 7;
            this.txtHostPOP3.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtHostPOP3.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // lblHostPOP3
            // 
            this.lblHostPOP3.AutoSize = true;
            this.lblHostPOP3.Enabled = false;
            this.lblHostPOP3.Location = new System.Drawing.Point(57, 170);
            this.lblHostPOP3.Name = "lblHostPOP3";
            this.lblHostPOP3.Size = new System.Drawing.Size(86, 13);
            this.lblHostPOP3.TabIndex = 10;
            this.lblHostPOP3.Text = "Адрес сервера:";
            // 
            // chbAuthorizePOP3
            // 
            this.chbAuthorizePOP3.AutoSize = true;
            this.chbAuthorizePOP3.Enabled = false;
            this.chbAuthorizePOP3.Location = new System.Drawing.Point(52, 144);
            this.chbAuthorizePOP3.Name = "chbAuthorizePOP3";
            this.chbAuthorizePOP3.Size = new System.Drawing.Size(207, 17);
            this.chbAuthorizePOP3.TabIndex = 6;
            this.chbAuthorizePOP3.Text = "Проверка подлинности через POP3";
            this.chbAuthorizePOP3.UseVisualStyleBackColor = true;
            this.chbAuthorizePOP3.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // chbAuthorizeSMTP
            // 
            this.chbAuthorizeSMTP.AutoSize = true;
            this.chbAuthorizeSMTP.Location = new System.Drawing.Point(32, 69);
            this.chbAuthorizeSMTP.Name = "chbAuthorizeSMTP";
            this.chbAuthorizeSMTP.Size = new System.Drawing.Size(218, 17);
            this.chbAuthorizeSMTP.TabIndex = 3;
            this.chbAuthorizeSMTP.Text = "Проверка подлинности пользователя";
            this.chbAuthorizeSMTP.UseVisualStyleBackColor = true;
            this.chbAuthorizeSMTP.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // numPortSMTP
            // 
            this.numPortSMTP.Location = new System.Drawing.Point(411, 44);
            this.numPortSMTP.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numPortSMTP.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPortSMTP.Name = "numPortSMTP";
            this.numPortSMTP.Size = new System.Drawing.Size(43, 20);
            this.numPortSMTP.TabIndex = 2;
            this.numPortSMTP.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numPortSMTP.ValueChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.numPortSMTP.Validating += new System.ComponentModel.CancelEventHandler(this.numValidate);
            // 
            // lblPortSMTP
            // 
            this.lblPortSMTP.AutoSize = true;
            this.lblPortSMTP.Location = new System.Drawing.Point(373, 47);
            this.lblPortSMTP.Name = "lblPortSMTP";
            this.lblPortSMTP.Size = new System.Drawing.Size(35, 13);
            this.lblPortSMTP.TabIndex = 6;
            this.lblPortSMTP.Text = "Порт:";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Location = new System.Drawing.Point(149, 118);
            this.txtPassword.MaxLength = 128;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(204, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtPassword.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Enabled = false;
            this.lblPassword.Location = new System.Drawing.Point(49, 121);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(48, 13);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "Пароль:";
            // 
            // txtLogin
            // 
            this.txtLogin.Enabled = false;
            this.txtLogin.Location = new System.Drawing.Point(149, 92);
            this.txtLogin.MaxLength = 128;
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new System.Drawing.Size(204, 20);
            this.txtLogin.TabIndex = 4;
            this.txtLogin.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtLogin.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Enabled = false;
            this.lblLogin.Location = new System.Drawing.Point(49, 95);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(70, 13);
            this.lblLogin.TabIndex = 2;
            this.lblLogin.Text = "Имя (логин):";
            // 
            // txtHostSMTP
            // 
            this.txtHostSMTP.Location = new System.Drawing.Point(149, 44);
            this.txtHostSMTP.MaxLength = 128;
            this.txtHostSMTP.Name = "txtHostSMTP";
            this.txtHostSMTP.Size = new System.Drawing.Size(204, 20);
            this.txtHostSMTP.TabIndex = 1;
            this.txtHostSMTP.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtHostSMTP.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // lblHostSMTP
            // 
            this.lblHostSMTP.AutoSize = true;
            this.lblHostSMTP.Location = new System.Drawing.Point(29, 47);
            this.lblHostSMTP.Name = "lblHostSMTP";
            this.lblHostSMTP.Size = new System.Drawing.Size(86, 13);
            this.lblHostSMTP.TabIndex = 0;
            this.lblHostSMTP.Text = "Адрес сервера:";
            // 
            // pnlInspection
            // 
            this.pnlInspection.BackColor = System.Drawing.Color.Transparent;
            this.pnlInspection.Controls.Add(this.lblInspExcluded);
            this.pnlInspection.Controls.Add(this.txtInspExcluded);
            this.pnlInspection.Controls.Add(this.chbExternal);
            this.pnlInspection.Controls.Add(this.chbImport);
            this.pnlInspection.Controls.Add(this.chbStatDev);
            this.pnlInspection.Controls.Add(this.chbOnlineDev);
            this.pnlInspection.Controls.Add(this.chbPortDev);
            this.pnlInspection.Controls.Add(this.lblInspectionData);
            this.pnlInspection.Controls.Add(this.lblInspectionRecipient);
            this.pnlInspection.Controls.Add(this.txtInspectionSubject);
            this.pnlInspection.Controls.Add(this.txtInspectionRecipient);
            this.pnlInspection.Controls.Add(this.lblInspectionSubject);
            this.pnlInspection.Location = new System.Drawing.Point(267, 316);
            this.pnlInspection.Name = "pnlInspection";
            this.pnlInspection.Size = new System.Drawing.Size(470, 344);
            this.pnlInspection.TabIndex = 1;
            this.pnlInspection.TabStop = false;
            this.pnlInspection.Text = "Выполняемые задачи";
            this.pnlInspection.Visible = false;
            // 
            // lblInspExcluded
            // 
            this.lblInspExcluded.AutoSize = true;
            this.lblInspExcluded.Location = new System.Drawing.Point(3, 210);
            this.lblInspExcluded.Name = "lblInspExcluded";
            this.lblInspExcluded.Size = new System.Drawing.Size(201, 13);
            this.lblInspExcluded.TabIndex = 20;
            this.lblInspExcluded.Text = "Агрегаты, исключенные из рассылки:";
            // 
            // txtInspExcluded
            // 
            this.txtInspExcluded.Location = new System.Drawing.Point(6, 226);
            this.txtInspExcluded.MaxLength = 128;
            this.txtInspExcluded.Multiline = true;
            this.txtInspExcluded.Name = "txtInspExcluded";
            this.txtInspExcluded.ReadOnly = true;
            this.txtInspExcluded.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtInspExcluded.Size = new System.Drawing.Size(444, 108);
            this.txtInspExcluded.TabIndex = 19;
            // 
            // chbExternal
            // 
            this.chbExternal.AutoSize = true;
            this.chbExternal.Location = new System.Drawing.Point(53, 186);
            this.chbExternal.Name = "chbExternal";
            this.chbExternal.Size = new System.Drawing.Size(182, 17);
            this.chbExternal.TabIndex = 18;
            this.chbExternal.Text = "Внешних программ (ВД-Архив)";
            this.chbExternal.UseVisualStyleBackColor = true;
            this.chbExternal.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // chbImport
            // 
            this.chbImport.AutoSize = true;
            this.chbImport.Location = new System.Drawing.Point(53, 163);
            this.chbImport.Name = "chbImport";
            this.chbImport.Size = new System.Drawing.Size(187, 17);
            this.chbImport.TabIndex = 17;
            this.chbImport.Text = "Импорта файлов обследований";
            this.chbImport.UseVisualStyleBackColor = true;
            this.chbImport.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // chbStatDev
            // 
            this.chbStatDev.AutoSize = true;
            this.chbStatDev.Location = new System.Drawing.Point(53, 140);
            this.chbStatDev.Name = "chbStatDev";
            this.chbStatDev.Size = new System.Drawing.Size(162, 17);
            this.chbStatDev.TabIndex = 16;
            this.chbStatDev.Text = "Прибора цеховой системы";
            this.chbStatDev.UseVisualStyleBackColor = true;
            this.chbStatDev.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // chbOnlineDev
            // 
            this.chbOnlineDev.AutoSize = true;
            this.chbOnlineDev.Location = new System.Drawing.Point(53, 117);
            this.chbOnlineDev.Name = "chbOnlineDev";
            this.chbOnlineDev.Size = new System.Drawing.Size(150, 17);
            this.chbOnlineDev.TabIndex = 15;
            this.chbOnlineDev.Text = "Стационарных приборов";
            this.chbOnlineDev.UseVisualStyleBackColor = true;
            this.chbOnlineDev.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // chbPortDev
            // 
            this.chbPortDev.AutoSize = true;
            this.chbPortDev.Location = new System.Drawing.Point(53, 94);
            this.chbPortDev.Name = "chbPortDev";
            this.chbPortDev.Size = new System.Drawing.Size(144, 17);
            this.chbPortDev.TabIndex = 14;
            this.chbPortDev.Text = "Портативных приборов";
            this.chbPortDev.UseVisualStyleBackColor = true;
            this.chbPortDev.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // lblInspectionData
            // 
            this.lblInspectionData.AutoSize = true;
            this.lblInspectionData.Location = new System.Drawing.Point(3, 72);
            this.lblInspectionData.Name = "lblInspectionData";
            this.lblInspectionData.Size = new System.Drawing.Size(212, 13);
            this.lblInspectionData.TabIndex = 13;
            this.lblInspectionData.Text = "Отслеживается запись в БД данных из:";
            // 
            // lblInspectionRecipient
            // 
            this.lblInspectionRecipient.AutoSize = true;
            this.lblInspectionRecipient.Location = new System.Drawing.Point(3, 20);
            this.lblInspectionRecipient.Name = "lblInspectionRecipient";
            this.lblInspectionRecipient.Size = new System.Drawing.Size(60, 13);
            this.lblInspectionRecipient.TabIndex = 4;
            this.lblInspectionRecipient.Text = "Адресаты:";
            // 
            // txtInspectionSubject
            // 
            this.txtInspectionSubject.Location = new System.Drawing.Point(69, 43);
            this.txtInspectionSubject.MaxLength = 128;
            this.txtInspectionSubject.Name = "txtInspectionSubject";
            this.txtInspectionSubject.Size = new System.Drawing.Size(381, 20);
            this.txtInspectionSubject.TabIndex = 3;
            this.txtInspectionSubject.Text = "ASTD3DATA";
            this.txtInspectionSubject.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtInspectionSubject.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // txtInspectionRecipient
            // 
            this.txtInspectionRecipient.Location = new System.Drawing.Point(69, 17);
            this.txtInspectionRecipient.MaxLength = 128;
            this.txtInspectionRecipient.Name = "txtInspectionRecipient";
            this.txtInspectionRecipient.Size = new System.Drawing.Size(381, 20);
            this.txtInspectionRecipient.TabIndex = 2;
            this.txtInspectionRecipient.TextChanged += new System.EventHandler(this.TextBoxTextChanged);
            this.txtInspectionRecipient.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxValidating);
            // 
            // lblInspectionSubject
            // 
            this.lblInspectionSubject.AutoSize = true;
            this.lblInspectionSubject.Location = new System.Drawing.Point(3, 46);
            this.lblInspectionSubject.Name = "lblInspectionSubject";
            this.lblInspectionSubject.Size = new System.Drawing.Size(37, 13);
            this.lblInspectionSubject.TabIndex = 6;
            this.lblInspectionSubject.Text = "Тема:";
            // 
            // treeView
            // 
            this.treeView.CausesValidation = false;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(0, 0);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(155, 696);
            this.treeView.TabIndex = 2;
            // 
            // panelPages
            // 
            this.panelPages.AutoScroll = true;
            this.panelPages.Controls.Add(this.pnlInspection);
            this.panelPages.Controls.Add(this.pnlServer);
            this.panelPages.Controls.Add(this.pnlWriteDb);
            this.panelPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPages.Location = new System.Drawing.Point(155, 0);
            this.panelPages.Name = "panelPages";
            this.panelPages.Size = new System.Drawing.Size(812, 696);
            this.panelPages.TabIndex = 3;
            // 
            // pnlWriteDb
            // 
            this.pnlWriteDb.BackColor = System.Drawing.Color.Transparent;
            this.pnlWriteDb.Controls.Add(this.chbWriteStopMachineInsp);
            this.pnlWriteDb.Location = new System.Drawing.Point(8, 10);
            this.pnlWriteDb.Name = "pnlWriteDb";
            this.pnlWriteDb.Size = new System.Drawing.Size(470, 47);
            this.pnlWriteDb.TabIndex = 21;
            this.pnlWriteDb.TabStop = false;
            this.pnlWriteDb.Text = "Выполняемые задачи";
            this.pnlWriteDb.Visible = false;
            // 
            // chbWriteStopMachineInsp
            // 
            this.chbWriteStopMachineInsp.AutoSize = true;
            this.chbWriteStopMachineInsp.Location = new System.Drawing.Point(9, 13);
            this.chbWriteStopMachineInsp.Name = "chbWriteStopMachineInsp";
            this.chbWriteStopMachineInsp.Size = new System.Drawing.Size(388, 30);
            this.chbWriteStopMachineInsp.TabIndex = 0;
            this.chbWriteStopMachineInsp.Text = "Не записывать измерения из обследований остановленных агрегатов\r\n(в БД будет записан только факт поступления такого обследования)";
            this.chbWriteStopMachineInsp.UseVisualStyleBackColor = true;
            this.chbWriteStopMachineInsp.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // DPDataSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPages);
            this.Controls.Add(this.treeView);
            this.Name = "DPDataSettings";
            this.Size = new System.Drawing.Size(967, 696);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlServer.ResumeLayout(false);
            this.pnlServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortPOP3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPortSMTP)).EndInit();
            this.pnlInspection.ResumeLayout(false);
            this.pnlInspection.PerformLayout();
            this.panelPages.ResumeLayout(false);
            this.pnlWriteDb.ResumeLayout(false);
            this.pnlWriteDb.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
