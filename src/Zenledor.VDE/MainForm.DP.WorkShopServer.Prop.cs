#region Using directives

using System;
using System.Text;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEHModel;
#endregion

namespace Zenledor.VDE
{
    /// <summary>
    /// Страница свойств сервера цеха: имя компьютера в сети и порт
    /// </summary>
    internal partial class DPWorkShopServerProp : DataPage
    {
        #region Constants

        public static String CaptionResName = "PropertiesText";
        public static String IconResName = "CommonProp";
        private const int DEFAULT_PORT_NUMBER = 4100;
        private const int MIN_PORT_NUMBER = 1;
        private const int MAX_PORT_NUMBER = 65535;
        #endregion

        #region Variables

        /// <summary>
        /// Данные, загруженные в страницу
        /// </summary>
        Zenledor.VDEHModel.WorkShopServerNode m_WorkShopServerNode;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DPWorkShopServerProp"/> class.
        /// </summary>
        public DPWorkShopServerProp()
            : base()
        {
            InitializeComponent();

            // Привязать событие "данные в контроле изменены"
            txtNetCompName.Validating += DataValidatingEventHandler;
            txtNetCompName.TextChanged += DataChangedEventHandler;

            // Привязка события для контрола, который понимает MaxLength
            txtNetCompName.TextChanged += LimitedTextBoxTextChangedEventHandler;

            // Привязать событие "валидация свойства"
            txtNetCompName.TextChanged += new EventHandler(txtNetCompNameChangedEventHandler);
            // The name check also runs on LostFocus, so the hint shows again when the user leaves
            // the box, even if the text did not change.
            txtNetCompName.LostFocus += new EventHandler(txtNetCompNameChangedEventHandler);

            txtNetPortNumber.Validating += DataValidatingEventHandler;
            txtNetPortNumber.TextChanged += DataChangedEventHandler;
            // There is no LostFocus check for the port, so its hint only updates when the text
            // changes.
            txtNetPortNumber.TextChanged += new EventHandler(txtNetPortNameChangedEventHandler);

        }
        #endregion

        #region Data Management

        /// <summary>
        /// Разобрать адрес вида "компьютер:порт"
        /// </summary>
        /// <param name="address">адрес сервера</param>
        /// <param name="computerName">имя компьютера</param>
        /// <param name="portNumber">номер порта (по умолчанию, если не указан или не число)</param>
        private void ParseAddress(string address, out string computerName, out int portNumber)
        {
            // LastIndexOf splits on the last colon, so "host:extra:4100" gives the name
            // "host:extra" and port 4100. With no colon the whole string is the name.
            int ind = address.LastIndexOf(":");
            if (ind != -1)
            {
                computerName = address.Substring(0, ind);
                String portStr = address.Substring(ind + 1, address.Length - ind - 1);
                // A non-numeric or empty port part falls back to 4100; a numeric port outside
                // 1..65535 is kept as is and only flagged later by the port handler.
                if (!Int32.TryParse(portStr, out portNumber))
                {
                    portNumber = DEFAULT_PORT_NUMBER;
                }
            }
            else
            {
                computerName = address;
                portNumber = DEFAULT_PORT_NUMBER;
            }
        }


        /// <summary>
        /// Handles event TextChanged by checking the computer name and
        /// showing an error hint if it is empty
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void txtNetCompNameChangedEventHandler(object sender, EventArgs e)
        {
            string hint = "";
            // A name made only of spaces counts as empty, the same rule SaveDataTo applies with
            // Trim.
            if (txtNetCompName.Text.Trim().Length == 0)
            {
                hint = ResourceLoaderStr.GetString("EnterWorkShopServerName");
            }
            // An empty hint clears both the error icon and the balloon, so valid input removes an
            // earlier warning.
            errorProvider.SetError(txtNetCompName, hint);
            ToolTipEx.ShowToolTip(toolTip, txtNetCompName, hint);
        }
        /// <summary>
        /// Handles event TextChanged by checking the port number and
        /// showing an error hint if it is out of range
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void txtNetPortNameChangedEventHandler(object sender, EventArgs e)
        {
            string hint = "";
            Int32 portValue;
            // TryParse also rejects blank text, so clearing the box shows the same hint as an
            // out-of-range value.
            bool result = Int32.TryParse(txtNetPortNumber.Text, out portValue);
            if (!result || portValue < MIN_PORT_NUMBER || portValue > MAX_PORT_NUMBER)
            {
                hint = String.Format(ResourceLoaderStr.GetString("EnterPositiveDigitsUpToText"), MAX_PORT_NUMBER);
            }
            errorProvider.SetError(txtNetPortNumber, hint);
            ToolTipEx.ShowToolTip(toolTip, txtNetPortNumber, hint);
        }


        protected override void LocalizeAndLoadImages()
        {
            lblNetCompName.Text = ResourceLoaderStr.GetString("DPWorkShopServerProp_lblNetCompName");
            lblNetPortNumber.Text = ResourceLoaderStr.GetString("DPWorkShopServerProp_lblNetPortNumber");
        }


        /// <summary>
        /// Загрузить свойства сервера цеха в страницу
        /// </summary>
        /// <param name="dataObject">узел WorkShopServerNode</param>
        public override void LoadDataFrom(Object dataObject)
        {
            // Only the name box is cleared; when the object is not a WorkShopServerNode, the port
            // box keeps its old text.
            txtNetCompName.Clear();

            m_WorkShopServerNode = (dataObject as WorkShopServerNode);
            if (m_WorkShopServerNode == null)
            {
                return;
            }

            lblShopServer.Text = m_WorkShopServerNode.NodeName;

            //
            // Computer network name
            //
            string computerName;
            int portNumber;

            ParseAddress(m_WorkShopServerNode.ServerProperties.Address, out computerName, out portNumber);

            txtNetCompName.Text = computerName;
            txtNetPortNumber.Text = portNumber.ToString();

            // Filling the boxes fires DataChangedEventHandler, so the changed flag is reset last
            // so that a fresh load does not count as a user edit.
            IsChanged = false;
        }


        public override void ObjectRenamed(string newName)
        {
            //Ничего не делаем, имя сервера переменяться не будет никогда
        }


        /// <summary>
        /// Сохранить адрес сервера цеха, заданный в странице, в загруженный узел
        /// </summary>
        /// <param name="dataObject">объект свойств (не используется)</param>
        public override Boolean SaveDataTo(Object dataObject)
        {
            // This needs LoadDataFrom to have run with a WorkShopServerNode first; if it has not,
            // m_WorkShopServerNode is null and this line throws.
            WorkshopServer WorkshopServerProps = m_WorkShopServerNode.ServerProperties;
            // The address is rebuilt from trimmed texts without checking them, so an empty name or
            // a bad port is saved as typed, e.g. ":abc".
            WorkshopServerProps.Address = txtNetCompName.Text.Trim() + ":" + txtNetPortNumber.Text.Trim();

            //Сохраняем  в ноду
            m_WorkShopServerNode.ServerProperties = WorkshopServerProps;

            return true;
        }


        public override void FreeDataLoaded()
        {
            m_WorkShopServerNode = null;
        }
        #endregion
    }
}
