/*
 * Shows a fixed-size window describing one online device: a supplied image and serial number, the
 * connection info, and, when available, the device's internal serial number and program version.
 * The constructor builds the controls and fills in the passed values. On load, captions are
 * localized and device fields are reset to "-" before being overwritten from the node. Closing
 * fades the window out.
 */
namespace Zenledor.VDE
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDERealtime;

    public class RtDeviceInfo : Form
    {
        /// <summary>
        /// May be null; then only the constructor-supplied image and serial number are shown.
        /// </summary>
        private readonly RTOnlineDeviceNode m_RTDevice;
        private Button btnOK;
        private IContainer components;
        private ErrorProvider errorProvider;
        private Label lblDeviceConnectionInfo;
        private Label lblDeviceConnectionInfoCaption;
        private Label lblDeviceConnectionInfoDeviceDataCaption;
        private Label lblDeviceConnectionInfoDeviceProgrammVersion;
        private Label lblDeviceConnectionInfoDeviceProgrammVersionCaption;
        private Label lblDeviceConnectionInfoDeviceSerialNumber;
        private Label lblDeviceConnectionInfoDeviceSerialNumberCaption;
        private Label lblDeviceConnectionInfoProgrammSerialNumber;
        private Label lblLine1;
        private Label lblLine3;
        private PictureBox picOnlineDevice;

        /// <summary>
        /// InitializeComponent must run first, because the controls assigned below are created
        /// there.
        /// </summary>
        public RtDeviceInfo(Image onlineDeviceImage, string serialNumber, RTOnlineDeviceNode rTDevice)
        {
            this.InitializeComponent();
            this.picOnlineDevice.Image = onlineDeviceImage;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Text = serialNumber;
            this.m_RTDevice = rTDevice;
        }

        /// <summary>
        /// The "-" placeholders remain when the node or its DeviceConfig is null.
        /// </summary>
        private void LocalizeAndLoadImages()
        {
            this.Text = ResourceLoaderStr.GetString("titleDeviceInfo");
            this.lblDeviceConnectionInfoCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoConnectionConfig");
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoInternalDeviceID");
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceProgrammVersion");
            this.lblDeviceConnectionInfoDeviceSerialNumber.Text = "-";
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Text = "-";
        }

        /// <summary>
        /// With the default opacity of 1.0, steps of 0.04 every 20 ms take about 25 iterations,
        /// roughly 500 ms. These sleeps run on the thread handling the event.
        /// </summary>
        private void RtDeviceInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            while (this.Opacity > 0.0)
            {
                this.Opacity -= 0.04;
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Localization runs first so that real device values written afterwards replace the
        /// placeholders.
        /// </summary>
        private void RtDeviceInfo_Load(object sender, EventArgs e)
        {
            this.LocalizeAndLoadImages();
            if (this.m_RTDevice != null)
            {
                this.lblDeviceConnectionInfo.Text = this.m_RTDevice.ConnectionInfo;
                if (!this.m_RTDevice.ConnectionConfigurationIsOK)
                {
                    // Places the error icon beside the connection text when the node reports a bad
                    // configuration.
                    this.errorProvider.SetError(this.lblDeviceConnectionInfo, ResourceLoaderStr.GetString("RTConnectionInfoError"));
                }
                RTOnlineDevice_DO deviceConfig = this.m_RTDevice.DeviceConfig;
                if (deviceConfig == null)
                {
                    return;
                }
                this.lblDeviceConnectionInfoDeviceSerialNumber.Text = deviceConfig.Properties.SerialNumber;
                this.lblDeviceConnectionInfoDeviceProgrammVersion.Text = deviceConfig.Model.Properties.Version;
            }
            // Centers the serial-number label horizontally. For example, a 431 px wide form and a
            // 138 px label give Left = 146.
            this.lblDeviceConnectionInfoProgrammSerialNumber.Left = (base.Width - this.lblDeviceConnectionInfoProgrammSerialNumber.Width) / 2;
        }

        /// <summary>
        /// Disposes the component container, which owns the ErrorProvider, only on explicit
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnOK = new Button();
            this.picOnlineDevice = new PictureBox();
            this.lblDeviceConnectionInfoProgrammSerialNumber = new Label();
            this.lblDeviceConnectionInfo = new Label();
            this.lblDeviceConnectionInfoCaption = new Label();
            this.lblLine1 = new Label();
            this.errorProvider = new ErrorProvider(this.components);
            this.lblDeviceConnectionInfoDeviceProgrammVersion = new Label();
            this.lblDeviceConnectionInfoDeviceSerialNumber = new Label();
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption = new Label();
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption = new Label();
            this.lblDeviceConnectionInfoDeviceDataCaption = new Label();
            this.lblLine3 = new Label();
            ((ISupportInitialize)this.picOnlineDevice).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            base.SuspendLayout();
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(0x9e, 0xc3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(0x6c, 0x17);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.picOnlineDevice.BackColor = Color.Transparent;
            this.picOnlineDevice.Location = new Point(0x16, 0x21);
            this.picOnlineDevice.Name = "picOnlineDevice";
            this.picOnlineDevice.Size = new Size(140, 0x69);
            this.picOnlineDevice.TabIndex = 0x2c;
            this.picOnlineDevice.TabStop = false;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.lblDeviceConnectionInfoProgrammSerialNumber.AutoSize = true;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.lblDeviceConnectionInfoProgrammSerialNumber.ForeColor = SystemColors.ControlText;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Location = new Point(6, 8);
            this.lblDeviceConnectionInfoProgrammSerialNumber.Name = "lblDeviceConnectionInfoProgrammSerialNumber";
            this.lblDeviceConnectionInfoProgrammSerialNumber.Size = new Size(0x8a, 13);
            this.lblDeviceConnectionInfoProgrammSerialNumber.TabIndex = 0x2e;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Text = "Серийный номер прибора";
            this.lblDeviceConnectionInfo.AutoSize = true;
            this.lblDeviceConnectionInfo.Location = new Point(0x1c, 0xa5);
            this.lblDeviceConnectionInfo.Name = "lblDeviceConnectionInfo";
            this.lblDeviceConnectionInfo.Size = new Size(0x7e, 13);
            this.lblDeviceConnectionInfo.TabIndex = 0x30;
            this.lblDeviceConnectionInfo.Text = "Информация по каналу";
            this.lblDeviceConnectionInfoCaption.AutoSize = true;
            this.lblDeviceConnectionInfoCaption.Location = new Point(9, 0x8a);
            this.lblDeviceConnectionInfoCaption.Name = "lblDeviceConnectionInfoCaption";
            this.lblDeviceConnectionInfoCaption.Size = new Size(0x98, 13);
            this.lblDeviceConnectionInfoCaption.TabIndex = 0x2f;
            this.lblDeviceConnectionInfoCaption.Text = "Конфигурация канала связи";
            this.lblLine1.BorderStyle = BorderStyle.Fixed3D;
            this.lblLine1.Location = new Point(9, 0x91);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new Size(400, 2);
            this.lblLine1.TabIndex = 0x31;
            this.errorProvider.ContainerControl = this;
            this.lblDeviceConnectionInfoDeviceProgrammVersion.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Location = new Point(0x128, 0x76);
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Name = "lblDeviceConnectionInfoDeviceProgrammVersion";
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Size = new Size(0x6a, 13);
            this.lblDeviceConnectionInfoDeviceProgrammVersion.TabIndex = 0x35;
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Text = "Версия программы";
            this.lblDeviceConnectionInfoDeviceSerialNumber.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceSerialNumber.Location = new Point(0x129, 0x51);
            this.lblDeviceConnectionInfoDeviceSerialNumber.Name = "lblDeviceConnectionInfoDeviceSerialNumber";
            this.lblDeviceConnectionInfoDeviceSerialNumber.Size = new Size(0x5d, 13);
            this.lblDeviceConnectionInfoDeviceSerialNumber.TabIndex = 0x34;
            this.lblDeviceConnectionInfoDeviceSerialNumber.Text = "Серийный номер";
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Location = new Point(0xab, 0x76);
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Name = "lblDeviceConnectionInfoDeviceProgrammVersionCaption";
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Size = new Size(0x6d, 13);
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.TabIndex = 0x33;
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Text = "Версия программы:";
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Location = new Point(0xad, 0x41);
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Name = "lblDeviceConnectionInfoDeviceSerialNumberCaption";
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Size = new Size(0x60, 0x2d);
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.TabIndex = 50;
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Text = "Внутренний идентификатор прибора";
            this.lblDeviceConnectionInfoDeviceDataCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceDataCaption.Location = new Point(0xac, 0x2b);
            this.lblDeviceConnectionInfoDeviceDataCaption.Name = "lblDeviceConnectionInfoDeviceDataCaption";
            this.lblDeviceConnectionInfoDeviceDataCaption.Size = new Size(0x5d, 13);
            this.lblDeviceConnectionInfoDeviceDataCaption.TabIndex = 0x36;
            this.lblDeviceConnectionInfoDeviceDataCaption.Text = "Данные прибора";
            this.lblLine3.BorderStyle = BorderStyle.Fixed3D;
            this.lblLine3.Location = new Point(0xb3, 50);
            this.lblLine3.Name = "lblLine3";
            this.lblLine3.Size = new Size(230, 2);
            this.lblLine3.TabIndex = 0x37;
            base.AcceptButton = this.btnOK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            base.ClientSize = new Size(0x1a9, 0xe0);
            base.ControlBox = false;
            base.Controls.Add(this.lblDeviceConnectionInfoDeviceDataCaption);
            base.Controls.Add(this.lblLine3);
            base.Controls.Add(this.lblDeviceConnectionInfoDeviceProgrammVersion);
            base.Controls.Add(this.lblDeviceConnectionInfoDeviceSerialNumber);
            base.Controls.Add(this.lblDeviceConnectionInfoDeviceProgrammVersionCaption);
            base.Controls.Add(this.lblDeviceConnectionInfoDeviceSerialNumberCaption);
            base.Controls.Add(this.lblDeviceConnectionInfo);
            base.Controls.Add(this.lblDeviceConnectionInfoCaption);
            base.Controls.Add(this.lblLine1);
            base.Controls.Add(this.lblDeviceConnectionInfoProgrammSerialNumber);
            base.Controls.Add(this.picOnlineDevice);
            base.Controls.Add(this.btnOK);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(0x1af, 0xfd);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(0x1af, 0xfd);
            base.Name = "RtDeviceInfo";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "О приборе...";
            base.Load += new EventHandler(this.RtDeviceInfo_Load);
            base.FormClosed += new FormClosedEventHandler(this.RtDeviceInfo_FormClosed);
            ((ISupportInitialize)this.picOnlineDevice).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
