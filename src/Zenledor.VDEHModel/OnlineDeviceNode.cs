/*
 * Wraps one online device attached to a machine, pairing its device DO with the model device node
 * that supplies its name and icon. Edits to the device properties are checked and saved through
 * the controller before the local DO changes. The node itself holds no other state.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Summary description for OnlineDeviceNode.
    /// </summary>
    public class OnlineDeviceNode : StructNode
    {
        readonly private MachineNode m_ParentMachine;
        readonly private OnLineDeviceDO m_DevDO;
        readonly private ModelOnlineDeviceNode m_ModelDevice;

        /// <summary>
        /// Creates a node in editing, analyse and real-time modes; any other client mode returns
        /// null.
        /// </summary>
        internal static OnlineDeviceNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch ( fstruct.CMode )
            {
                case ClientMode.EditingMode:
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                {
                    return new OnlineDeviceNode(fstruct, args);
                }
            }
            return null;
        }

        internal OnlineDeviceNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_DevDO = args.OnlDevDO;
            m_ModelDevice = args.ModelDevice;
            m_ParentMachine = args.ParentMachine;
        }
        #region Properties
        #region Public Properties
        public override StructNode ParentNode
        {
            get {   return m_ParentMachine; }
        }

        public override Guid Identifier
        {
            get { return m_DevDO.Properties.Identifier; }
        }

        public override String NodeName
        {
            get {   return m_ModelDevice.DevModelProperties.Name; }
        }

        public override Object NodeIcon
        {
            get 
            { 
                // Returns null when no model device was supplied. NodeName and FullPath read the
                // model device without this check.
                if (m_ModelDevice == null)
                    return null;

                return m_ModelDevice.NodeIcon;
            }
        }

        public override String IconName
        {
            get 
            {
                if (m_ModelDevice == null)
                    return "";
                return m_ModelDevice.IconName;
            }
        }

        public override String FullPath
        {
            get 
            {
                // Joins the parent machine's path and the model device name with a backslash, e.g.
                // "Shop1\Pump" and "Sensor" give "Shop1\Pump\Sensor".
                return m_ParentMachine.FullPath+"\\"+m_ModelDevice.DevModelProperties.Name;
            }
        }

        public OnlineDevice DeviceProperties
        {
            // Returns a clone, or null when no DO is held, so the caller must assign the value
            // back for changes to take effect.
            get { return (m_DevDO != null ? m_DevDO.Properties.Clone() as OnlineDevice : null); }
            set
            {
                // The identifier is forced to this device's own, and the logical number is checked
                // against the parent machine before anything is saved.
                value.Identifier = m_DevDO.Properties.Identifier;
                if(!CanHaveLogicalNumber(m_ParentMachine.MachineProperties.Identifier, value.LogicalNumber))
                    throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchCode"));
                OnLineDeviceDO newMashOnl = new OnLineDeviceDO();
                // Unlike MachineNode, the given object is stored without cloning, both in the
                // controller DO and locally.
                newMashOnl.Properties = value;
                base.m_FStruct.Controller.SetOnlineDevice(newMashOnl);
                m_DevDO.Properties = value;
            }
        }

        public ModelOnlineDeviceNode ModelDevice
        {
            get { return m_ModelDevice; }
        }

        public MachineNode ParentMachine
        {
            get { return m_ParentMachine; }
        }

        public DomainObjects.DeviceGroups DeviceGroup
        {
            get { return m_DevDO.DeviceGroup; }
        }
        #endregion Public Properties
        #endregion Properties

        #region Public methods
        public bool CanHaveLogicalNumber(Guid machineId, int number)
        {
            // The controller decides availability. This device's own identifier is passed along
            // with the machine and the number.
            return m_FStruct.Controller.IsOnlineDeviceLogicalNumberAvailable(machineId, m_DevDO.Properties.Identifier, number);
        }
        #endregion Public methods

        #region Argument Objects
        public class NodeFactoryArgs
        {
            public MachineNode ParentMachine;
            public OnLineDeviceDO OnlDevDO;
            public ModelOnlineDeviceNode ModelDevice;
        }
        #endregion Argument Objects

    }
}
