/*
 * Shows one connected device in a Windows Forms page: its type, picture and serial number, the
 * connection settings, the connection status, and live device data. LoadDataFrom resets every
 * control through ClearInfo and stores the node. It then fills the header, subscribes to the
 * node's ParamsEDChanged and ConnectionStateChanged events, and pushes the node's current state
 * through the same update methods that the event handlers use. Handlers raised off the UI thread
 * re-enter themselves through Invoke before they touch any control. FreeDataLoaded undoes the
 * subscriptions and drops the node; it also removes the ShowConfig binding of the button, which
 * the constructor and LoadDataFrom register.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDERealtime;

namespace Zenledor.VDE
{
    /// <summary>
    /// Представление информации о подключившемся устройстве
    /// </summary>
    internal class DPRtDeviceConnectionInfo : DataPage
    {
        /// <summary>
        /// Наименование ресурса, содержащего описание вкладки
        /// </summary>
        public static string CaptionResName = "titleDeviceConnectionInfoViewPage";


        /// <summary>
        /// Наименование ресурса, содержащего иконку вкладки
        /// </summary>
        public static string IconResName = "DeviceConnection";


        /// <summary>
        /// Подключенный прибор
        /// </summary>
        private RTOnlineDeviceNode m_device;

        /// <summary>
        /// Owns the tooltip, so Dispose releases it together with this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the machine-state name over the vibro-protection icon, and is also handed to the
        /// ShowConfig command registration for the button.
        /// </summary>
        private System.Windows.Forms.ToolTip ttipVibroProtection;
        private System.Windows.Forms.Panel pnlDeviceConnectionInfo;
        private System.Windows.Forms.Label lblDeviceConnectionInfo;
        private System.Windows.Forms.Label lblDeviceConnectionInfoCaption;
        private System.Windows.Forms.Label lblLine1;
        private System.Windows.Forms.Label lblDeviceConnectionStatus;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceConnection;
        private System.Windows.Forms.Label lblLine2;
        private System.Windows.Forms.PictureBox picDeviceConnectionInfoMachineVibroProtection;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceDataCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoBadChannels;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceTime;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceProgrammVersion;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceSerialNumber;
        private System.Windows.Forms.Label lblDeviceConnectionInfoMachineRegime;
        private System.Windows.Forms.Label lblDeviceConnectionInfoBadChannelsCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoMachineVibroProtectionCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoMachineRegimeCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceTimeCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceProgrammVersionCaption;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceSerialNumberCaption;
        private System.Windows.Forms.Label lblLine3;
        private System.Windows.Forms.Panel pnlDeviceConnectionStatus;
        /// <summary>
        /// Visible only while the connection state is Connected; UpdateConnectionState hides it
        /// first on every call.
        /// </summary>
        private System.Windows.Forms.Panel pnlDeviceData;
        private System.Windows.Forms.Panel pnlDeviceInfo;
        private System.Windows.Forms.PictureBox picOnlineDevice;
        private System.Windows.Forms.Label lblDeviceConnectionInfoDeviceType;
        private System.Windows.Forms.Label lblDeviceConnectionInfoProgrammSerialNumber;
        private System.Windows.Forms.Button buttonShowConfigDCI;


        /// <summary>
        /// Конструктор
        /// </summary>
        public DPRtDeviceConnectionInfo() : base()
        {
            // Must run before AddControlToCommand, because the button and tooltip passed there are
            // created inside InitializeComponent.
            InitializeComponent();

            //Добавляем контролы
            ModeWindowRealtime.AddControlToCommand(ModeWindowRealtime.Commandtypes.ShowConfig
                , buttonShowConfigDCI
                , ttipVibroProtection);
        }


        /// <summary>
        /// Локализация и загрузка иконок
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // The device type stays "-" until LoadDataFrom finds a node; the header serial label
            // gets only its caption here, with no value yet.
            lblDeviceConnectionInfoDeviceType.Text = "-";
            lblDeviceConnectionInfoProgrammSerialNumber.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceSerialNumber");
            lblDeviceConnectionInfoCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoConnectionConfig");
            lblDeviceConnectionInfoDeviceConnection.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceConnection");
            lblDeviceConnectionInfoDeviceDataCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceData");
            
            lblDeviceConnectionInfoDeviceSerialNumberCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceSerialNumber");
            lblDeviceConnectionInfoDeviceProgrammVersionCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceProgrammVersion");
            lblDeviceConnectionInfoDeviceTimeCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceTime");
            lblDeviceConnectionInfoMachineRegimeCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoMachineRegime");
            lblDeviceConnectionInfoMachineVibroProtectionCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoMachineVibroProtection");
            lblDeviceConnectionInfoBadChannelsCaption.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoBadChannels");
        }


        /// <summary>
        /// Загрузка страницы с нуля
        /// </summary>
        /// <param name="dataObject">данные для загрузки</param>
        public override void LoadDataFrom(object dataObject)
        {
            // The page only displays data, so loading starts with no pending edits.
            IsChanged = false;

            //Добавляем контролы
            ModeWindowRealtime.AddControlToCommand(ModeWindowRealtime.Commandtypes.ShowConfig
                , buttonShowConfigDCI
                , ttipVibroProtection);

            // Resetting before the cast means a null argument, or an object of another type,
            // leaves placeholders and the NotConnected status instead of the previous device's
            // values.
            ClearInfo();
            // The as cast yields null for any other type, so the whole block is skipped.
            m_device = dataObject as RTOnlineDeviceNode;
            if (m_device != null)
            {
                lblDeviceConnectionInfo.Text = m_device.ConnectionInfo;
                // ClearInfo has already emptied the error text, so the icon appears only when this
                // node's configuration is not OK.
                if (!m_device.ConnectionConfigurationIsOK)
                {
                    errorProvider.SetError(lblDeviceConnectionInfo, ResourceLoaderStr.GetString("RTConnectionInfoError")); 
                }
                RefTableDeviceTypeBase devicetype = RefTable.DeviceTypes.GetDeviceType(
                m_device.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
                // MakeTransparent changes this bitmap so that its Magenta pixels draw as
                // background.
                Bitmap bimap = (Bitmap)devicetype.Picture;
                bimap.MakeTransparent(Color.Magenta);
                picOnlineDevice.Image = bimap;
                RefTableDeviceTypeBase deviceType = RefTable.DeviceTypes.GetDeviceType(m_device.DeviceNode.ModelDevice.DevModelProperties.DeviceType);
                lblDeviceConnectionInfoDeviceType.Text = deviceType.DeviceTypeName;
                // With a caption C and serial S, the "{0} {1}" format gives "C S".
                lblDeviceConnectionInfoProgrammSerialNumber.Text = string.Format("{0} {1}", ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceSerialNumber"), m_device.DeviceNode.DeviceProperties.SerialNumber);
                // FreeDataLoaded detaches these same two handlers from the node stored in
                // m_device.
                m_device.ParamsEDChanged += ParamsEDChanged;
                m_device.ConnectionStateChanged += ConnectionStateChanged;
                
                // The events report only later changes, so current values are applied now.
                // Connection state goes first, because Connected fills the config labels and shows
                // the data panel; the parameters then fill time, regime, state and bad channels.
                UpdateConnectionState(m_device.ConnectionState);
                UpdateParamsED(m_device.ParamsED);
            }
        }


        /// <summary>
        /// Освобождение памяти
        /// </summary>
        public override void FreeDataLoaded()
        {
            //Удаляем контролы
            ModeWindowRealtime.RemoveControlFromCommand(ModeWindowRealtime.Commandtypes.ShowConfig
                , buttonShowConfigDCI);

            // Lets FreeDataLoaded run when nothing was loaded, or when the loaded object was not a
            // node.
            if (m_device != null)
            {
                m_device.ParamsEDChanged -= ParamsEDChanged;
                m_device.ConnectionStateChanged -= ConnectionStateChanged;
                // Nulling the node makes a ParamsEDChanged call that is still being marshalled to
                // the UI thread skip its update.
                m_device = null;
            }
        }


        /// <summary>
        /// Получение изображения с прозрачным фоном
        /// </summary>
        /// <param name="bitmapName">имя файла растра, например: Helpabout_16x16</param>
        /// <returns>Изображение на прозрачном фоне - используется цвет Magenta для прозрачной маски</returns>
        private static Bitmap GetTransparentBitmap(string bitmapName)
        {
            // Called on every UpdateMachineState call, so each state change loads a fresh icon and
            // masks its Magenta pixels.
            Bitmap bmp = ResourceLoaderGra.GetBitmap(bitmapName);
            bmp.MakeTransparent(Color.Magenta);
            return bmp;
        }


        /// <summary>
        /// Очистка информации
        /// </summary>
        private void ClearInfo()
        {
            picOnlineDevice.Image = null;
            lblDeviceConnectionInfoDeviceType.Text = "-";
            // Shows the caption followed by "-" as the serial placeholder.
            lblDeviceConnectionInfoProgrammSerialNumber.Text = ResourceLoaderStr.GetString("lblDeviceConnectionInfoDeviceSerialNumber") + "-";
            lblDeviceConnectionInfo.Text = "-";
            errorProvider.SetError(lblDeviceConnectionInfo, "");

            // Sets the NotConnected status text and the default colour through the same path that
            // the events use.
            UpdateConnectionState(RTOnlineDeviceConnectionStates.NotConnected);
            
            //Текущее состояние данных
            pnlDeviceData.Visible = false;
            lblDeviceConnectionInfoDeviceSerialNumber.Text = "-";
            lblDeviceConnectionInfoDeviceProgrammVersion.Text = "-";
            lblDeviceConnectionInfoDeviceTime.Text = "-";
            lblDeviceConnectionInfoMachineRegime.Text = "-";
            // Resets the icon and tooltip to the unknown state, so a picture from the previous
            // device is not left on screen.
            UpdateMachineState(MachineStateTypes.MachineStateTypeUnknown);
            lblDeviceConnectionInfoBadChannels.Text = "-";
        }

        /// <summary>
        /// Соединение с прибором - состояние соединения изменилось
        /// </summary>
        /// <param name="sender">Объект, инициировавший изменение</param>
        /// <param name="e">Аргументы изменения соединения с прибором</param>
        private void ConnectionStateChanged(object sender, RTDeviceConnectionStateArgs e)
        {
            // InvokeRequired is true when the event is raised on a thread other than the one that
            // owns the page. Invoke then calls this same method on the UI thread, where the else
            // branch runs. The raising thread waits until that call finishes.
            if (InvokeRequired)
            {
                ConnectionStateChangedDelegate del = new ConnectionStateChangedDelegate(ConnectionStateChanged);
                Invoke(del, new object[] { sender, e });
            }
            else
            {
                UpdateConnectionState(e.ConnectionState);
            }
        }


        /// <summary>
        /// Параметров оборудования - получены текущие параметры от оборудования
        /// </summary>
        /// <param name="sender">Объект, инициировавший изменение</param>
        /// <param name="e">Аргументы изменения параметров</param>
        private void ParamsEDChanged(object sender, RTParamsEDArgs e)
        {
            if (InvokeRequired)
            {
                ParamsEDChangedDelegate del = new ParamsEDChangedDelegate(ParamsEDChanged);
                Invoke(del, new object[] { sender, e });
            }
            else
            {
                // Checked on the UI thread: FreeDataLoaded may have cleared the node before the
                // marshalled call ran, and UpdateBadChannels reads m_device.
                if (m_device != null)
                {
                    UpdateParamsED(e.paramsED);
                }
            }
        }

        /// <summary>
        /// Обновление информации о параметрах
        /// </summary>
        /// <param name="paramsED">Объект параметров оборудования, содержащий информацию о режиме, состоянии виброзащиты и времени в приборе</param>
        private void UpdateParamsED(VDEConnectivity.ParamsED_DO paramsED)
        {
            // The state goes to both UpdateMachineState and UpdateBadChannels, because the
            // bad-channel text depends on whether the state is known.
            UpdateDeviceTime(paramsED.DeviceTime);
            UpdateMachineRegime(paramsED.Regime);
            UpdateMachineState(paramsED.State);
            UpdateBadChannels(paramsED.BadChannelMask, paramsED.State);
        }


        /// <summary>
        /// Обновление состояния соединения
        /// </summary>
        /// <param name="state">Состояние соединения</param>
        private void UpdateConnectionState(RTOnlineDeviceConnectionStates state)
        {
            // Hiding the panel first keeps it hidden for every state except Connected, which shows
            // it again only after the config labels are filled.
            pnlDeviceData.Visible = false;
            switch (state)
            {
                case RTOnlineDeviceConnectionStates.Connected:
                    {
                        // When the node or its config is null, the serial and version labels keep
                        // their earlier text ("-" after ClearInfo).
                        UpdateDeviceConfig();
                        lblDeviceConnectionStatus.Text = ResourceLoaderStr.GetString("lblDeviceConnectionStatusConnected");
                        lblDeviceConnectionStatus.ForeColor = Color.Green;
                        pnlDeviceData.Visible = true;
                        break;
                    }
                case RTOnlineDeviceConnectionStates.ConnectionError:
                    {
                        lblDeviceConnectionStatus.Text = ResourceLoaderStr.GetString("lblDeviceConnectionStatusNoConnection");
                        //Если есть ошибка подключения - выводим информацию о ней
                        if ((m_device != null) && (m_device.ConnectionError != null))
                        {
                            // A message M is appended as ": M" after the no-connection text.
                            lblDeviceConnectionStatus.Text += string.Format(": {0}", m_device.ConnectionError.Message);
                        }
                        lblDeviceConnectionStatus.ForeColor = Color.DarkRed;
                        break;
                    }
                default:
                    {
                        lblDeviceConnectionStatus.Text = ResourceLoaderStr.GetString("lblDeviceConnectionStatusNotConnected");
                        lblDeviceConnectionStatus.ForeColor = SystemColors.ControlText;
                        // Return works the same as break here, because nothing follows the switch.
                        return;
                    }
            }
        }


        /// <summary>
        /// Обновление конфигурации прибора
        /// </summary>
        private void UpdateDeviceConfig()
        {
            if (m_device == null)
            {
                return;
            }
            RTOnlineDevice_DO config = m_device.DeviceConfig;
            if (config == null)
            {
                return;
            }

            // This serial comes from the device's reported config, while the header serial comes
            // from the node's own DeviceProperties.
            lblDeviceConnectionInfoDeviceSerialNumber.Text = config.Properties.SerialNumber;
            lblDeviceConnectionInfoDeviceProgrammVersion.Text = config.Model.Properties.Version;

        }


        /// <summary>
        /// Обновление информации о времени прибора
        /// </summary>
        /// <param name="time">Время в приборе</param>
        private void UpdateDeviceTime(DateTime time)
        {
            // ToShortTimeString formats with the current culture and keeps only the time of day,
            // so the device date is not shown.
            lblDeviceConnectionInfoDeviceTime.Text = time.ToShortTimeString();
        }


        /// <summary>
        /// Обновление информации о режиме работы агрегата
        /// </summary>
        /// <param name="regime">Текущий режим работы агрегата</param>
        private void UpdateMachineRegime(MachineRegimeTypes regime)
        {
            // Starts from the Unknown regime's name; only Off and On are looked up by their own
            // value, and every other value keeps the Unknown name.
            string machineRegimeName = RefTable.MachineRegimes.GetMachineRegime(MachineRegimeTypes.MachineRegimeTypeUnknown).Name;
            switch (regime)
            {
                case MachineRegimeTypes.MachineRegimeTypeOff:
                    {
                        machineRegimeName = RefTable.MachineRegimes.GetMachineRegime(regime).Name;
                        break;
                    }
                case MachineRegimeTypes.MachineRegimeTypeOn:
                    {
                        machineRegimeName = RefTable.MachineRegimes.GetMachineRegime(regime).Name;
                        break;
                    }
            }

            lblDeviceConnectionInfoMachineRegime.Text = machineRegimeName;
        }


        /// <summary>
        /// Обновление информации о состоянии защиты агрегата
        /// </summary>
        /// <param name="state">Текущее состояние виброзащиты</param>
        private void UpdateMachineState(MachineStateTypes state)
        {
            // Same fallback pattern: only Fair, Serious and Critical get their own name and icon,
            // and any other value keeps the unknown pair.
            string machineStateName = RefTable.MachineStates.GetMachineState(MachineStateTypes.MachineStateTypeUnknown).Name;
            Image machineStateImage = GetTransparentBitmap("MachineStateTypeUnknown_24x24");
            switch (state)
            {
                case MachineStateTypes.MachineStateTypeFair:
                    {
                        machineStateName = RefTable.MachineStates.GetMachineState(state).Name;
                        machineStateImage = GetTransparentBitmap("MachineStateTypeFair_24x24");
                        break;
                    }
                case MachineStateTypes.MachineStateTypeSerious:
                    {
                        machineStateName = RefTable.MachineStates.GetMachineState(state).Name;
                        machineStateImage = GetTransparentBitmap("MachineStateTypeSerious_24x24");
                        break;
                    }
                case MachineStateTypes.MachineStateTypeCritical:
                    {
                        machineStateName = RefTable.MachineStates.GetMachineState(state).Name;
                        machineStateImage = GetTransparentBitmap("MachineStateTypeCritical_24x24");
                        break;
                    }
            }

            // Only the icon is visible on the page, so the state name is shown as its tooltip.
            ttipVibroProtection.SetToolTip(picDeviceConnectionInfoMachineVibroProtection, machineStateName);
            picDeviceConnectionInfoMachineVibroProtection.Image = machineStateImage;
        }


        /// <summary>
        /// Обновление информации о неисправных виброканалах
        /// </summary>
        /// <param name="badChannelsMask">Битовая маска неисправных виброканалов</param>
        /// <param name="state">Состояние виброзащиты</param>
        private void UpdateBadChannels(uint badChannelsMask, MachineStateTypes state)
        {
            // Bit i of the mask stands for channel i+1. It is reported only if i is below the
            // node's VibroChannels length and is a key in the config's VibroChannels. Example:
            // mask 5 (binary 101), 4 channels, keys 0 to 3 gives "1, 3". If the set bits match no
            // configured key, the text stays empty.
            string text = "";
            int channelCount = m_device.VibroChannels.Length;
            // A zero mask or a missing config leads to the text branch below, not to channel
            // numbers.
            if ((badChannelsMask != 0) && (m_device.DeviceConfig != null))
            {
                for (int i = 0; i < channelCount; i++)
                {
                    if (m_device.DeviceConfig.Model.VibroChannels.ContainsKey((uint)i))
                    {
                        if ((badChannelsMask & (1 << i)) != 0)
                        {
                            // A comma is put only between numbers, never before the first one.
                            string bitText = (text.Length > 0) ? ", {0}" : "{0}";
                            text += string.Format(bitText, i + 1);
                        }
                    }
                }
            }
            else
            {
                // Unknown by default; any known protection state (Fair, Serious, Critical) turns
                // it into the "none" text.
                text = ResourceLoaderStr.GetString("lblRealtimeBadChannelsUnknown");
                switch (state)
                {
                    case MachineStateTypes.MachineStateTypeFair:
                    case MachineStateTypes.MachineStateTypeSerious:
                    case MachineStateTypes.MachineStateTypeCritical:
                        {
                            text = ResourceLoaderStr.GetString("lblRealtimeBadChannelsNone");
                            break;
                        }
                }
            }

            lblDeviceConnectionInfoBadChannels.Text = text;
        }


        /// <summary>
        /// The components container, and with it the tooltip, is released only on explicit
        /// disposal; the base class handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds four panels. By their locations, device info sits at the top (0), then connection
        /// config (115), then connection status (185). The data panel is added first with Fill, so
        /// it takes the height left below the three Top panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlDeviceConnectionStatus = new System.Windows.Forms.Panel();
            this.lblDeviceConnectionStatus = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceConnection = new System.Windows.Forms.Label();
            this.lblLine2 = new System.Windows.Forms.Label();
            this.pnlDeviceData = new System.Windows.Forms.Panel();
            this.picDeviceConnectionInfoMachineVibroProtection = new System.Windows.Forms.PictureBox();
            this.lblDeviceConnectionInfoDeviceDataCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoBadChannels = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceTime = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceProgrammVersion = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceSerialNumber = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoMachineRegime = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoBadChannelsCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoMachineRegimeCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceTimeCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption = new System.Windows.Forms.Label();
            this.lblLine3 = new System.Windows.Forms.Label();
            this.ttipVibroProtection = new System.Windows.Forms.ToolTip(this.components);
            this.pnlDeviceConnectionInfo = new System.Windows.Forms.Panel();
            this.lblDeviceConnectionInfo = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoCaption = new System.Windows.Forms.Label();
            this.lblLine1 = new System.Windows.Forms.Label();
            this.pnlDeviceInfo = new System.Windows.Forms.Panel();
            this.buttonShowConfigDCI = new System.Windows.Forms.Button();
            this.lblDeviceConnectionInfoProgrammSerialNumber = new System.Windows.Forms.Label();
            this.lblDeviceConnectionInfoDeviceType = new System.Windows.Forms.Label();
            this.picOnlineDevice = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlDeviceConnectionStatus.SuspendLayout();
            this.pnlDeviceData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeviceConnectionInfoMachineVibroProtection)).BeginInit();
            this.pnlDeviceConnectionInfo.SuspendLayout();
            this.pnlDeviceInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOnlineDevice)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDeviceConnectionStatus
            // 
            this.pnlDeviceConnectionStatus.Controls.Add(this.lblDeviceConnectionStatus);
            this.pnlDeviceConnectionStatus.Controls.Add(this.lblDeviceConnectionInfoDeviceConnection);
            this.pnlDeviceConnectionStatus.Controls.Add(this.lblLine2);
            this.pnlDeviceConnectionStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDeviceConnectionStatus.Location = new System.Drawing.Point(0, 185);
            this.pnlDeviceConnectionStatus.Name = "pnlDeviceConnectionStatus";
            this.pnlDeviceConnectionStatus.Size = new System.Drawing.Size(1026, 70);
            this.pnlDeviceConnectionStatus.TabIndex = 23;
            // 
            // lblDeviceConnectionStatus
            // 
            this.lblDeviceConnectionStatus.AutoSize = true;
            this.lblDeviceConnectionStatus.Location = new System.Drawing.Point(34, 37);
            this.lblDeviceConnectionStatus.Name = "lblDeviceConnectionStatus";
            this.lblDeviceConnectionStatus.Size = new System.Drawing.Size(111, 13);
            this.lblDeviceConnectionStatus.TabIndex = 21;
            this.lblDeviceConnectionStatus.Text = "Статус подключения";
            this.lblDeviceConnectionStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblDeviceConnectionInfoDeviceConnection
            // 
            this.lblDeviceConnectionInfoDeviceConnection.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceConnection.Location = new System.Drawing.Point(16, 13);
            this.lblDeviceConnectionInfoDeviceConnection.Name = "lblDeviceConnectionInfoDeviceConnection";
            this.lblDeviceConnectionInfoDeviceConnection.Size = new System.Drawing.Size(129, 13);
            this.lblDeviceConnectionInfoDeviceConnection.TabIndex = 20;
            this.lblDeviceConnectionInfoDeviceConnection.Text = "Подключение к прибору";
            this.lblDeviceConnectionInfoDeviceConnection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLine2
            // 
            this.lblLine2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine2.Location = new System.Drawing.Point(24, 20);
            this.lblLine2.Name = "lblLine2";
            this.lblLine2.Size = new System.Drawing.Size(350, 2);
            this.lblLine2.TabIndex = 22;
            // 
            // pnlDeviceData
            // 
            this.pnlDeviceData.Controls.Add(this.picDeviceConnectionInfoMachineVibroProtection);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceDataCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoBadChannels);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceTime);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceProgrammVersion);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceSerialNumber);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoMachineRegime);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoBadChannelsCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoMachineVibroProtectionCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoMachineRegimeCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceTimeCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceProgrammVersionCaption);
            this.pnlDeviceData.Controls.Add(this.lblDeviceConnectionInfoDeviceSerialNumberCaption);
            this.pnlDeviceData.Controls.Add(this.lblLine3);
            this.pnlDeviceData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDeviceData.Location = new System.Drawing.Point(0, 255);
            this.pnlDeviceData.Name = "pnlDeviceData";
            this.pnlDeviceData.Size = new System.Drawing.Size(1026, 284);
            this.pnlDeviceData.TabIndex = 24;
            // 
            // picDeviceConnectionInfoMachineVibroProtection
            // 
            this.picDeviceConnectionInfoMachineVibroProtection.BackColor = System.Drawing.Color.Transparent;
            this.picDeviceConnectionInfoMachineVibroProtection.Location = new System.Drawing.Point(188, 136);
            this.picDeviceConnectionInfoMachineVibroProtection.Name = "picDeviceConnectionInfoMachineVibroProtection";
            this.picDeviceConnectionInfoMachineVibroProtection.Size = new System.Drawing.Size(24, 24);
            this.picDeviceConnectionInfoMachineVibroProtection.TabIndex = 37;
            this.picDeviceConnectionInfoMachineVibroProtection.TabStop = false;
            // 
            // lblDeviceConnectionInfoDeviceDataCaption
            // 
            this.lblDeviceConnectionInfoDeviceDataCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceDataCaption.Location = new System.Drawing.Point(14, 5);
            this.lblDeviceConnectionInfoDeviceDataCaption.Name = "lblDeviceConnectionInfoDeviceDataCaption";
            this.lblDeviceConnectionInfoDeviceDataCaption.Size = new System.Drawing.Size(93, 13);
            this.lblDeviceConnectionInfoDeviceDataCaption.TabIndex = 35;
            this.lblDeviceConnectionInfoDeviceDataCaption.Text = "Данные прибора";
            // 
            // lblDeviceConnectionInfoBadChannels
            // 
            this.lblDeviceConnectionInfoBadChannels.AutoSize = true;
            this.lblDeviceConnectionInfoBadChannels.Location = new System.Drawing.Point(185, 166);
            this.lblDeviceConnectionInfoBadChannels.Name = "lblDeviceConnectionInfoBadChannels";
            this.lblDeviceConnectionInfoBadChannels.Size = new System.Drawing.Size(148, 13);
            this.lblDeviceConnectionInfoBadChannels.TabIndex = 34;
            this.lblDeviceConnectionInfoBadChannels.Text = "Неисправные виброканалы";
            // 
            // lblDeviceConnectionInfoDeviceTime
            // 
            this.lblDeviceConnectionInfoDeviceTime.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceTime.Location = new System.Drawing.Point(185, 87);
            this.lblDeviceConnectionInfoDeviceTime.Name = "lblDeviceConnectionInfoDeviceTime";
            this.lblDeviceConnectionInfoDeviceTime.Size = new System.Drawing.Size(94, 13);
            this.lblDeviceConnectionInfoDeviceTime.TabIndex = 33;
            this.lblDeviceConnectionInfoDeviceTime.Text = "Время в приборе";
            // 
            // lblDeviceConnectionInfoDeviceProgrammVersion
            // 
            this.lblDeviceConnectionInfoDeviceProgrammVersion.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Location = new System.Drawing.Point(185, 61);
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Name = "lblDeviceConnectionInfoDeviceProgrammVersion";
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Size = new System.Drawing.Size(106, 13);
            this.lblDeviceConnectionInfoDeviceProgrammVersion.TabIndex = 32;
            this.lblDeviceConnectionInfoDeviceProgrammVersion.Text = "Версия программы";
            // 
            // lblDeviceConnectionInfoDeviceSerialNumber
            // 
            this.lblDeviceConnectionInfoDeviceSerialNumber.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceSerialNumber.Location = new System.Drawing.Point(185, 36);
            this.lblDeviceConnectionInfoDeviceSerialNumber.Name = "lblDeviceConnectionInfoDeviceSerialNumber";
            this.lblDeviceConnectionInfoDeviceSerialNumber.Size = new System.Drawing.Size(93, 13);
            this.lblDeviceConnectionInfoDeviceSerialNumber.TabIndex = 31;
            this.lblDeviceConnectionInfoDeviceSerialNumber.Text = "Серийный номер";
            // 
            // lblDeviceConnectionInfoMachineRegime
            // 
            this.lblDeviceConnectionInfoMachineRegime.AutoSize = true;
            this.lblDeviceConnectionInfoMachineRegime.Location = new System.Drawing.Point(185, 114);
            this.lblDeviceConnectionInfoMachineRegime.Name = "lblDeviceConnectionInfoMachineRegime";
            this.lblDeviceConnectionInfoMachineRegime.Size = new System.Drawing.Size(96, 13);
            this.lblDeviceConnectionInfoMachineRegime.TabIndex = 29;
            this.lblDeviceConnectionInfoMachineRegime.Text = "Режима агрегата";
            // 
            // lblDeviceConnectionInfoBadChannelsCaption
            // 
            this.lblDeviceConnectionInfoBadChannelsCaption.AutoSize = true;
            this.lblDeviceConnectionInfoBadChannelsCaption.Location = new System.Drawing.Point(33, 166);
            this.lblDeviceConnectionInfoBadChannelsCaption.Name = "lblDeviceConnectionInfoBadChannelsCaption";
            this.lblDeviceConnectionInfoBadChannelsCaption.Size = new System.Drawing.Size(151, 13);
            this.lblDeviceConnectionInfoBadChannelsCaption.TabIndex = 28;
            this.lblDeviceConnectionInfoBadChannelsCaption.Text = "Неисправные виброканалы:";
            // 
            // lblDeviceConnectionInfoMachineVibroProtectionCaption
            // 
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.AutoSize = true;
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.Location = new System.Drawing.Point(33, 141);
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.Name = "lblDeviceConnectionInfoMachineVibroProtectionCaption";
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.Size = new System.Drawing.Size(127, 13);
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.TabIndex = 27;
            this.lblDeviceConnectionInfoMachineVibroProtectionCaption.Text = "Виброзащита агрегата:";
            // 
            // lblDeviceConnectionInfoMachineRegimeCaption
            // 
            this.lblDeviceConnectionInfoMachineRegimeCaption.AutoSize = true;
            this.lblDeviceConnectionInfoMachineRegimeCaption.Location = new System.Drawing.Point(33, 114);
            this.lblDeviceConnectionInfoMachineRegimeCaption.Name = "lblDeviceConnectionInfoMachineRegimeCaption";
            this.lblDeviceConnectionInfoMachineRegimeCaption.Size = new System.Drawing.Size(99, 13);
            this.lblDeviceConnectionInfoMachineRegimeCaption.TabIndex = 26;
            this.lblDeviceConnectionInfoMachineRegimeCaption.Text = "Режима агрегата:";
            // 
            // lblDeviceConnectionInfoDeviceTimeCaption
            // 
            this.lblDeviceConnectionInfoDeviceTimeCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceTimeCaption.Location = new System.Drawing.Point(33, 87);
            this.lblDeviceConnectionInfoDeviceTimeCaption.Name = "lblDeviceConnectionInfoDeviceTimeCaption";
            this.lblDeviceConnectionInfoDeviceTimeCaption.Size = new System.Drawing.Size(97, 13);
            this.lblDeviceConnectionInfoDeviceTimeCaption.TabIndex = 25;
            this.lblDeviceConnectionInfoDeviceTimeCaption.Text = "Время в приборе:";
            // 
            // lblDeviceConnectionInfoDeviceProgrammVersionCaption
            // 
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Location = new System.Drawing.Point(33, 61);
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Name = "lblDeviceConnectionInfoDeviceProgrammVersionCaption";
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Size = new System.Drawing.Size(109, 13);
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.TabIndex = 24;
            this.lblDeviceConnectionInfoDeviceProgrammVersionCaption.Text = "Версия программы:";
            // 
            // lblDeviceConnectionInfoDeviceSerialNumberCaption
            // 
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Location = new System.Drawing.Point(33, 36);
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Name = "lblDeviceConnectionInfoDeviceSerialNumberCaption";
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Size = new System.Drawing.Size(96, 13);
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.TabIndex = 23;
            this.lblDeviceConnectionInfoDeviceSerialNumberCaption.Text = "Серийный номер:";
            // 
            // lblLine3
            // 
            this.lblLine3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine3.Location = new System.Drawing.Point(22, 12);
            this.lblLine3.Name = "lblLine3";
            this.lblLine3.Size = new System.Drawing.Size(350, 2);
            this.lblLine3.TabIndex = 36;
            // 
            // pnlDeviceConnectionInfo
            // 
            this.pnlDeviceConnectionInfo.Controls.Add(this.lblDeviceConnectionInfo);
            this.pnlDeviceConnectionInfo.Controls.Add(this.lblDeviceConnectionInfoCaption);
            this.pnlDeviceConnectionInfo.Controls.Add(this.lblLine1);
            this.pnlDeviceConnectionInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDeviceConnectionInfo.Location = new System.Drawing.Point(0, 115);
            this.pnlDeviceConnectionInfo.Name = "pnlDeviceConnectionInfo";
            this.pnlDeviceConnectionInfo.Size = new System.Drawing.Size(1026, 70);
            this.pnlDeviceConnectionInfo.TabIndex = 22;
            // 
            // lblDeviceConnectionInfo
            // 
            this.lblDeviceConnectionInfo.AutoSize = true;
            this.lblDeviceConnectionInfo.Location = new System.Drawing.Point(36, 45);
            this.lblDeviceConnectionInfo.Name = "lblDeviceConnectionInfo";
            this.lblDeviceConnectionInfo.Size = new System.Drawing.Size(126, 13);
            this.lblDeviceConnectionInfo.TabIndex = 20;
            this.lblDeviceConnectionInfo.Text = "Информация по каналу";
            // 
            // lblDeviceConnectionInfoCaption
            // 
            this.lblDeviceConnectionInfoCaption.AutoSize = true;
            this.lblDeviceConnectionInfoCaption.Location = new System.Drawing.Point(18, 18);
            this.lblDeviceConnectionInfoCaption.Name = "lblDeviceConnectionInfoCaption";
            this.lblDeviceConnectionInfoCaption.Size = new System.Drawing.Size(152, 13);
            this.lblDeviceConnectionInfoCaption.TabIndex = 19;
            this.lblDeviceConnectionInfoCaption.Text = "Конфигурация канала связи";
            // 
            // lblLine1
            // 
            this.lblLine1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLine1.Location = new System.Drawing.Point(26, 25);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(350, 2);
            this.lblLine1.TabIndex = 21;
            // 
            // pnlDeviceInfo
            // 
            this.pnlDeviceInfo.Controls.Add(this.buttonShowConfigDCI);
            this.pnlDeviceInfo.Controls.Add(this.lblDeviceConnectionInfoProgrammSerialNumber);
            this.pnlDeviceInfo.Controls.Add(this.lblDeviceConnectionInfoDeviceType);
            this.pnlDeviceInfo.Controls.Add(this.picOnlineDevice);
            this.pnlDeviceInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDeviceInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlDeviceInfo.Name = "pnlDeviceInfo";
            this.pnlDeviceInfo.Size = new System.Drawing.Size(1026, 115);
            this.pnlDeviceInfo.TabIndex = 25;
            // 
            // buttonShowConfigDCI
            // 
            this.buttonShowConfigDCI.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonShowConfigDCI.Location = new System.Drawing.Point(729, 23);
            this.buttonShowConfigDCI.Name = "buttonShowConfigDCI";
            this.buttonShowConfigDCI.Size = new System.Drawing.Size(105, 23);
            this.buttonShowConfigDCI.TabIndex = 43;
            this.buttonShowConfigDCI.Text = "Каналы...";
            this.buttonShowConfigDCI.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonShowConfigDCI.UseVisualStyleBackColor = true;
            // 
            // lblDeviceConnectionInfoProgrammSerialNumber
            // 
            this.lblDeviceConnectionInfoProgrammSerialNumber.AutoSize = true;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblDeviceConnectionInfoProgrammSerialNumber.Location = new System.Drawing.Point(185, 56);
            this.lblDeviceConnectionInfoProgrammSerialNumber.Name = "lblDeviceConnectionInfoProgrammSerialNumber";
            this.lblDeviceConnectionInfoProgrammSerialNumber.Size = new System.Drawing.Size(199, 16);
            this.lblDeviceConnectionInfoProgrammSerialNumber.TabIndex = 32;
            this.lblDeviceConnectionInfoProgrammSerialNumber.Text = "Серийный номер прибора";
            // 
            // lblDeviceConnectionInfoDeviceType
            // 
            this.lblDeviceConnectionInfoDeviceType.AutoSize = true;
            this.lblDeviceConnectionInfoDeviceType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDeviceConnectionInfoDeviceType.Location = new System.Drawing.Point(185, 30);
            this.lblDeviceConnectionInfoDeviceType.Name = "lblDeviceConnectionInfoDeviceType";
            this.lblDeviceConnectionInfoDeviceType.Size = new System.Drawing.Size(103, 16);
            this.lblDeviceConnectionInfoDeviceType.TabIndex = 31;
            this.lblDeviceConnectionInfoDeviceType.Text = "Тип прибора";
            // 
            // picOnlineDevice
            // 
            this.picOnlineDevice.BackColor = System.Drawing.Color.Transparent;
            this.picOnlineDevice.Location = new System.Drawing.Point(22, 8);
            this.picOnlineDevice.Name = "picOnlineDevice";
            this.picOnlineDevice.Size = new System.Drawing.Size(140, 105);
            this.picOnlineDevice.TabIndex = 0;
            this.picOnlineDevice.TabStop = false;
            // 
            // DPRtDeviceConnectionInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlDeviceData);
            this.Controls.Add(this.pnlDeviceConnectionStatus);
            this.Controls.Add(this.pnlDeviceConnectionInfo);
            this.Controls.Add(this.pnlDeviceInfo);
            this.Name = "DPRtDeviceConnectionInfo";
            this.Size = new System.Drawing.Size(1026, 539);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlDeviceConnectionStatus.ResumeLayout(false);
            this.pnlDeviceConnectionStatus.PerformLayout();
            this.pnlDeviceData.ResumeLayout(false);
            this.pnlDeviceData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picDeviceConnectionInfoMachineVibroProtection)).EndInit();
            this.pnlDeviceConnectionInfo.ResumeLayout(false);
            this.pnlDeviceConnectionInfo.PerformLayout();
            this.pnlDeviceInfo.ResumeLayout(false);
            this.pnlDeviceInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOnlineDevice)).EndInit();
            this.ResumeLayout(false);
        }

        
        /// <summary>
        /// Соединение с прибором - состояние соединения изменилось
        /// </summary>
        /// <param name="sender">Объект, инициировавший изменение</param>
        /// <param name="e">Аргументы изменения соединения с прибором</param>
        private delegate void ConnectionStateChangedDelegate(object sender, RTDeviceConnectionStateArgs e);


        /// <summary>
        /// Параметров оборудования - получены текущие параметры от оборудования
        /// </summary>
        /// <param name="sender">Объект, инициировавший изменение</param>
        /// <param name="e">Аргументы изменения параметров</param>
        private delegate void ParamsEDChangedDelegate(object sender, RTParamsEDArgs e);
        
    }
}
