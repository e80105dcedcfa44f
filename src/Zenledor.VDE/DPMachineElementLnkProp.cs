/*
 * Shows a machine element's serial number and comments as editable text. Its element model's name,
 * device type, manufacturer, description, option flags and picture are shown as display-only
 * controls. LoadDataFrom clears every control, then fills both the text boxes and their label
 * counterparts, so MakeReadOnly can swap the boxes for labels without reloading. SaveDataTo writes
 * only the serial number and comments back to the element.
 */
#region Using

using System;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDEFacade;

#endregion

namespace Zenledor.VDE
{
    /// <summary>
    /// DataPage объект обеспечивает отображение\модификацию объекта MachineElementNode,
    /// LinkedMachineElementNode
    /// </summary>
    internal partial class DPMachineElementLnkProp : DataPage
    {
        public static string CaptionResName = "PropertiesText";
        public static string IconResName = "CommonProp";

        public DPMachineElementLnkProp()
        {
            InitializeComponent();

            uscElementName.Font = new System.Drawing.Font(uscElementName.Font,
                System.Drawing.FontStyle.Bold);

            txtSerialNumber.TextChanged += DataChangedEventHandler;
            // Each text box is wired to both the change handler and the length-limit handler.
            txtSerialNumber.TextChanged += LimitedTextBoxTextChangedEventHandler;

            txtShortDescription.TextChanged += DataChangedEventHandler;
            txtShortDescription.TextChanged += LimitedTextBoxTextChangedEventHandler;

            // The model picture is display-only on this page.
            uscModelScheme.ReadOnly = true;
        }

        protected override void LocalizeAndLoadImages()
        {
            lblSerialNumber.Text = ResourceLoaderStr.GetString("DPMachineElementLnkProp_lblSerialNumberText");
            lblComments.Text = ResourceLoaderStr.GetString("DPMachineElementLnkProp_lblCommentsText");
            lblModel.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblModelText");
            lblDeviceType.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblDeviceTypeText");
            chkSameBands.Text = ResourceLoaderStr.GetString("chkSameBandsText");
            chkSameMeasures.Text = ResourceLoaderStr.GetString("chkSameMeasuresText");
            lblManufacturer.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblManufacturerText");
            lblShortDescription.Text = ResourceLoaderStr.GetString("DPElementModelProp_lblShortDescriptionText");
            uscModelScheme.Localize();
        }

        public override void MakeReadOnly()
        {
            // Each text box is swapped for the label that LoadDataFrom already filled with the
            // same text.
            txtSerialNumber.Hide();
            uscSerialNumber.Show();

            txtShortDescription.Hide();
            uscShortDescription.Show();
        }

        public override void LoadDataFrom(object dataObject)
        {
            // Clearing first makes a non-element object leave the page blank instead of showing
            // the previous element.
            uscElementName.Clear();
            txtSerialNumber.Clear();
            uscSerialNumber.Clear();
            txtShortDescription.Clear();
            uscShortDescription.Clear();
            uscModel.Clear();
            uscDeviceType.Clear();
            uscManufacturer.Clear();
            uscModelDescription.Clear();

            var mEn = dataObject as MachineElementNode;
            if (mEn == null)
            {
                return;
            }

            MachineElement mEp = mEn.ElementProperties;
            txtSerialNumber.Text = mEp.SerialNumber;
            uscSerialNumber.Caption = txtSerialNumber.Text;
            txtShortDescription.Text = mEp.Comments;
            uscShortDescription.Caption = txtShortDescription.Text;

            MachineModelElementNode mMEn = mEn.ModelElement;
            uscElementName.Caption = mMEn.MMEProperties.Name;
            DomainObjects.ElementModel mod = mMEn.Model.ElementModelPropertes;

            uscModel.Caption = mod.Name;
            // The device type name comes from the reference table. Failing that, it comes from the
            // first capability entry whose DeviceTypeId equals the type's integer value. Failing
            // both, the enum value's name is shown.
            RefTableDeviceTypeBase device = RefTable.DeviceTypes.GetDeviceType(mod.DeviceType);
            if (device != null)
            {
                uscDeviceType.Caption = device.DeviceTypeName;
            }
            else
            {
                var DS_Type = (int)mod.DeviceType;
                var item = DeviceCapabilitiesSupport.GetFirstToolStripPieceFor(x => x.DeviceTypeId.Equals(DS_Type));
                uscDeviceType.Caption = item != null ? item.LocalizedDeviceName : mod.DeviceType.ToString();   
            }

            chkSameMeasures.Checked = mod.IsSameMeasures;
            chkSameBands.Checked = mod.IsSameBands;
            uscManufacturer.Caption = mod.Manufacturer;
            uscModelDescription.Caption = mod.Comments;
            uscModelScheme.LoadFromStream(mod.Picture);

            // The text box assignments above fire DataChangedEventHandler; resetting here leaves a
            // freshly loaded page unchanged.
            IsChanged = false;
        }

        public override bool SaveDataTo(object dataObject)
        {
            // Unlike the binding-frequency page, a wrong object type returns false here.
            var mEn = dataObject as MachineElementNode;
            if (mEn == null)
            {
                return false;
            }
            MachineElement mEp = mEn.ElementProperties;
            mEp.SerialNumber = txtSerialNumber.Text;
            mEp.Comments = txtShortDescription.Text;
            // The edited properties object is assigned back to the node after both fields are set.
            mEn.ElementProperties = mEp;

            return true;
        }
    }
}
