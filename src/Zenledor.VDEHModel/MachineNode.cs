/*
 * Represents one machine in the structure tree below a workshop. It wraps the machine's MachineDO
 * and exposes child nodes for elements, online devices, parameters and four kinds of
 * additional-data points. Each child node is built from controller data on first read and then
 * cached in a field. The name and code dictionaries come from the owning collection and are shared
 * with sibling machines, so the uniqueness checks in MachineProperties cover the whole workshop.
 * Edits go to the controller first and only then to the local DO and dictionaries.
 * RefreshAdditionalData drops the cached point nodes, so the next read fetches them again.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Summary description for MachineNode.
    /// <remarks>Class for work with machine node</remarks>
    /// </summary>
    public class MachineNode : StructNode
    {
        private const string m_IconName = "Machine";
        /// <summary>
        /// Holds this machine's data. Identifier, name and path are read live from it, so a new
        /// Properties value shows up at once in those overrides.
        /// </summary>
        readonly private MachineDO m_MashDO;
        readonly private WorkShopNode m_ParentWorkShop;
        /// <summary>
        /// Maps each machine name in the workshop to the identifier of the machine that owns it.
        /// The dictionary is passed in by reference, so changes made here are seen by the
        /// collection and by every sibling machine.
        /// </summary>
        readonly private System.Collections.Generic.Dictionary<String, Guid> m_NamesArray;
        /// <summary>
        /// Shared by reference like the names dictionary, so CanHaveCode sees the codes of every
        /// machine in the workshop.
        /// </summary>
        readonly private System.Collections.Generic.Dictionary<int, Guid> m_CodesArray;  // contains machines Code as keys
        readonly private MachineModelNode m_ModelMachine;

        /// <summary>
        /// These child-node fields start null and are filled on first read of the matching
        /// property.
        /// </summary>
        MachineElementsNode m_MachineElements;    
        OnlineDevicesNode m_OnlineDevices;        


        MachineParametersNode m_MachineParametersNode;
        OutRoutePointsNode m_ORTPointsNode;
        BumpTestPointsNode m_BumpTestPointsNode;

        readonly VDEStructureConfigController m_Controller;

        LongSignalPointsNode m_LongSignalPointsNode;
        DeviceAPFPointsNode m_DeviceAPFPointsNode;
        AdditionalDataNode m_AdditionalDataNode;

        /// <summary>
        /// Builds a node only in editing, analyse and real-time modes. Any other client mode
        /// returns null, so callers must allow for a null machine.
        /// </summary>
        internal static MachineNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            switch (fstruct.CMode)
            {
                case ClientMode.EditingMode:
                case ClientMode.AnalyseMode:
                case ClientMode.RTMode:
                {
                    return new MachineNode(fstruct, args);
                }
            }
            return null;
        }

        internal MachineNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            m_MashDO = args.MashDO;
            m_ParentWorkShop = args.ParentWorkShop;
            m_NamesArray = args.NamesArray;
            m_CodesArray = args.CodesArray;
            // Looks up the model node in the controller's model list by the DO's MachineModelID
            // and attaches it to this machine. This happens in the constructor, so ModelMachine
            // and the lazy child builders can always rely on it.
            m_ModelMachine = MachineModelNode.AttachToMachine(base.m_FStruct.Controller.GetMachineModelsList()[m_MashDO.MachineModelID], this);
            m_Controller = base.m_FStruct.Controller;
        }
        #region Properties

        public override Guid Identifier
        {
            get { return m_MashDO.Properties.Identifier; }
        }

        public override StructNode ParentNode
        {
            get {   return m_ParentWorkShop; }
        }

        public override String NodeName
        {
            get {   return m_MashDO.Properties.Name; }
        }

        public override Object NodeIcon
        {
            get {   return ResourceLoaderGra.GetGraphics(m_IconName); }
        }

        public override String IconName
        {
            get { return m_IconName; }
        }

        public override String FullPath
        {
            // Joins the parent's path and this name with a backslash. For example, a workshop path
            // "Shop1" and a machine named "Pump" give "Shop1\Pump".
            get {   return m_ParentWorkShop.FullPath+"\\"+m_MashDO.Properties.Name; }
        }

        // returns short identifier for machine
        public int ShortMachineId
        {
            get { return m_MashDO.ShortMachineId; }
        }

        public bool IsSendMail
        {
            get { return m_MashDO.IsSendMail; }
            set { m_MashDO.IsSendMail = value; }
        }

        public Machine MachineProperties
        {
            // The setter validates, saves through the controller, then updates local state and the
            // shared dictionaries. If UpdateMachine throws, the node and the dictionaries are left
            // unchanged.
            set {   
                    // The identifier is forced to this machine's own, so the value cannot be used
                    // to retarget another machine.
                    value.Identifier = m_MashDO.Properties.Identifier;
                    // A name is rejected only when another machine holds it. Example: {"Pump":
                    // idX}; for machine idY, setting "Pump" throws, but idX keeping its own name
                    // passes.
                    if (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name] != m_MashDO.Properties.Identifier)
                        throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));
                    if(!CanHaveCode(value.Number))
                        throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchCode"));
                    String oldName = m_MashDO.Properties.Name;
                    int oldCode = m_MashDO.Properties.Number;
                    // A fresh DO carries a clone of the value plus the current IsSendMail flag, so
                    // the controller receives the full machine state.
                    MachineDO newMach = new MachineDO();
                    newMach.Properties = ((Machine)value.Clone());
                    newMach.IsSendMail = IsSendMail;
                    base.m_FStruct.Controller.UpdateMachine(newMach);
                    // A second clone is stored, so later changes by the caller to value do not
                    // leak into the node.
                    m_MashDO.Properties = (Machine)value.Clone();
                    // On rename the old key is removed before the new one is added. Example:
                    // "A"→"B" leaves {"B": id}, so the old name becomes free for other machines.
                    if (oldName != m_MashDO.Properties.Name)
                    {
                        m_NamesArray.Remove(oldName);
                        m_NamesArray.Add(m_MashDO.Properties.Name, m_MashDO.Properties.Identifier);
                    }
                    if(oldCode != m_MashDO.Properties.Number)
                    {
                        m_CodesArray.Remove(oldCode);
                        m_CodesArray.Add(m_MashDO.Properties.Number, m_MashDO.Properties.Identifier);
                        // When the code changes and the machine has a single virtual device, the
                        // cached devices node is dropped and rebuilt through the OnlineDevices
                        // getter. That reloads the devices from the controller.
                        if (m_OnlineDevices != null && m_OnlineDevices.Count == 1 && m_OnlineDevices[1].ModelDevice.DevModelProperties.DeviceType == DataSourceTypes.VirtualDevice)
                        {
                            m_OnlineDevices = null;
                            m_OnlineDevices = OnlineDevices;
                        }
                    }
                }
            // Returns a clone, so edits to the result have no effect until they are assigned back
            // through the setter.
            get {   return (Machine)m_MashDO.Properties.Clone(); }
        }

        public MachineModelNode ModelMachine
        {
            get
            {
                // Reading the model also builds the elements node on first call, with the same
                // steps as MachineElements. A single read of ModelMachine therefore loads the
                // elements from the controller.
                if (m_MachineElements == null)
                {
                    ElementDO[] els = m_FStruct.Controller.GetMachineElements(m_MashDO.Properties.Identifier);
                    MachineElementsNode.NodeFactoryArgs es = new MachineElementsNode.NodeFactoryArgs();
                    es.MachineElementDOs = els;
                    es.ModelElements = m_ModelMachine.Elements;
                    es.ParentMachine = this;
                    m_MachineElements = MachineElementsNode.NodeFactory(m_FStruct, es);
                }
                return m_ModelMachine;
            }
        }

        public MachineElementsNode MachineElements
        {
            get
            {
                // Pairs the controller's element DOs for this machine with the model's elements;
                // the factory builds the node from them.
                if (m_MachineElements == null)
                {
                    ElementDO[] els = m_FStruct.Controller.GetMachineElements(m_MashDO.Properties.Identifier);
                    MachineElementsNode.NodeFactoryArgs es = new MachineElementsNode.NodeFactoryArgs();
                    es.MachineElementDOs = els;
                    es.ModelElements = m_ModelMachine.Elements;
                    es.ParentMachine = this;
                    m_MachineElements = MachineElementsNode.NodeFactory(base.m_FStruct, es);
                }
                return m_MachineElements;
            }
        }

        public OnlineDevicesNode OnlineDevices
        {
            get
            {
                // Fetches this machine's device DOs and pairs them with the model's device nodes.
                // The result is cached until MachineProperties clears it after a code change.
                if (m_OnlineDevices == null)
                {
                    OnLineDeviceDO[] modd = m_FStruct.Controller.GetMachineOnlDevices(m_MashDO.Properties.Identifier);
                    OnlineDevicesNode.NodeFactoryArgs od = new OnlineDevicesNode.NodeFactoryArgs();
                    od.ModelDevices = m_ModelMachine.ModelOnlineDevices;
                    od.OnlDevDOs = modd;
                    od.ParentMachine = this;
                    m_OnlineDevices = OnlineDevicesNode.NodeFactory(m_FStruct, od);
                }
                return m_OnlineDevices;
            }
        }

        public WorkShopNode ParentWorkShop
        {
            get { return m_ParentWorkShop; }
        }

        public MachineParametersNode MachineParameters
        {
            get 
            { 
                // MachineParametersNode.NodeFactory returns null outside analyse mode. In that
                // case the field stays null and the factory is called again on every read.
                if ( m_MachineParametersNode == null)
                {
                    MachineParametersNode.NodeFactoryArgs mps = new MachineParametersNode.NodeFactoryArgs();

                    mps.ParentMachine = this;

                    m_MachineParametersNode = MachineParametersNode.NodeFactory(m_FStruct, mps);
                }
                return m_MachineParametersNode; 
            }
        }

        public OutRoutePointsNode ORTPoints
        {
            get
            {
                if (m_ORTPointsNode == null)
                {
                    PointDO[] pointDOs;
                    m_Controller.GetORTPoints(Identifier, out pointDOs);

                    // Makes a copy of the factory settings that shares mode, structure and
                    // controller but uses the machine-points dispatcher. The same pattern appears
                    // in the other three point properties.
                    FactoryStruct fs = new FactoryStruct();

                    fs.CMode = m_FStruct.CMode;
                    fs.CurStructure = m_FStruct.CurStructure;
                    fs.Controller = m_FStruct.Controller;
                    fs.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachinePointsDispatcher();

                    PointsNode.NodeFactoryArgs args = new PointsNode.NodeFactoryArgs();
                    args.MainChannelType = ChannelTypes.AdditionalData;
                    // The OutOfRoute flag selects the out-of-route subtype. The cast throws
                    // InvalidCastException if the factory returns another type, and a null result
                    // stays null.
                    args.OutOfRoute = true;
                    args.ParentMachine = this;
                    args.PointsDO = pointDOs;
                    m_ORTPointsNode = (OutRoutePointsNode)PointsNode.NodeFactory(fs, args);
                }

                return m_ORTPointsNode;
            }
        }

        public LongSignalPointsNode LongSignalPoints
        {
            get
            {
                if (m_LongSignalPointsNode == null)
                {
                    PointDO[] pointDOs;
                    m_Controller.GetLSPoints(Identifier, out pointDOs);

                    FactoryStruct fs = new FactoryStruct();

                    fs.CMode = m_FStruct.CMode;
                    fs.CurStructure = m_FStruct.CurStructure;
                    fs.Controller = m_FStruct.Controller;
                    fs.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachinePointsDispatcher();

                    PointsNode.NodeFactoryArgs args = new PointsNode.NodeFactoryArgs();
                    args.MainChannelType = ChannelTypes.AdditionalData;
                    // Same build as ORTPoints; the LongSignal flag selects the long-signal
                    // subtype.
                    args.LongSignal = true;
                    args.ParentMachine = this;
                    args.PointsDO = pointDOs;
                    m_LongSignalPointsNode = (LongSignalPointsNode)PointsNode.NodeFactory(fs, args);
                }

                return m_LongSignalPointsNode;
            }
        }

        public DeviceAPFPointsNode DeviceAPFPoints
        {
            get
            {
                if (m_DeviceAPFPointsNode == null)
                {
                    PointDO[] pointDOs;
                    m_Controller.GetDeviceAPFPoints(Identifier, out pointDOs);

                    FactoryStruct fs = new FactoryStruct();

                    fs.CMode = m_FStruct.CMode;
                    fs.CurStructure = m_FStruct.CurStructure;
                    fs.Controller = m_FStruct.Controller;
                    fs.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachinePointsDispatcher();

                    PointsNode.NodeFactoryArgs args = new PointsNode.NodeFactoryArgs();
                    args.MainChannelType = ChannelTypes.AdditionalData;
                    // Same build as ORTPoints; the DeviceAPF flag selects the device APF subtype.
                    args.DeviceAPF = true;
                    args.ParentMachine = this;
                    args.PointsDO = pointDOs;
                    m_DeviceAPFPointsNode = (DeviceAPFPointsNode)PointsNode.NodeFactory(fs, args);
                }

                return m_DeviceAPFPointsNode;
            }
        }

        public BumpTestPointsNode BumpTestPoints
        {
            get
            {
                if (m_BumpTestPointsNode == null)
                {
                    PointDO[] pointDOs;
                    m_Controller.GetBumpTestPoints(Identifier, out pointDOs);

                    FactoryStruct fs = new FactoryStruct();

                    fs.CMode = m_FStruct.CMode;
                    fs.CurStructure = m_FStruct.CurStructure;
                    fs.Controller = m_FStruct.Controller;
                    fs.CurrentNodeDispatcher = m_FStruct.Controller.DDispatcher.GetMachinePointsDispatcher();

                    PointsNode.NodeFactoryArgs args = new PointsNode.NodeFactoryArgs();
                    args.MainChannelType = ChannelTypes.AdditionalData;
                    args.BumpTest = true;
                    args.ParentMachine = this;
                    // Only bump-test points also receive the model node. Reading ModelMachine here
                    // also builds the elements node if it is not built yet.
                    args.ParentMachineModelNode = ModelMachine;
                    args.PointsDO = pointDOs;
                    m_BumpTestPointsNode = (BumpTestPointsNode)PointsNode.NodeFactory(fs, args);
                }

                return m_BumpTestPointsNode;
            }
        }

        public AdditionalDataNode AdditionalDataNode
        {
            get
            {
                if (m_AdditionalDataNode == null)
                {
                    AdditionalDataNode.NodeFactoryArgs ads = new AdditionalDataNode.NodeFactoryArgs();
                    ads.ParentMachine = this;
                    // Built with the constructor instead of a mode-switching factory.
                    // RefreshAdditionalData does not clear it.
                    m_AdditionalDataNode = new AdditionalDataNode(m_FStruct, ads);
                }
                return m_AdditionalDataNode;
            }
        }
        #endregion Properties

        #region Public methods
        public bool CanHaveCode(int code)
        {
            // A code is allowed if it is unused or already belongs to this machine. Example: with
            // {5: idX}, machine idY gets false for 5 and true for 6; idX gets true for 5.
            return !m_CodesArray.ContainsKey(code) || m_CodesArray[code] == m_MashDO.Properties.Identifier; 
        }

        /// <summary>
        /// Disposes and clears only the four point nodes, so their next reads fetch fresh data. The
        /// elements, devices, parameters and additional-data nodes stay cached.
        /// </summary>
        public void RefreshAdditionalData()
        {
            if (m_ORTPointsNode != null)
            {
                m_ORTPointsNode.Dispose();
                m_ORTPointsNode = null;
            }
            if (m_LongSignalPointsNode != null)
            {
                m_LongSignalPointsNode.Dispose();
                m_LongSignalPointsNode = null;
            }
            if (m_DeviceAPFPointsNode != null)
            {
                m_DeviceAPFPointsNode.Dispose();
                m_DeviceAPFPointsNode = null;
            }
            if (m_BumpTestPointsNode != null)
            {
                m_BumpTestPointsNode.Dispose();
                m_BumpTestPointsNode = null;
            }
        }
        #endregion Public methods

        
        #region Argument Objects
        /// <summary>
        /// Carries the constructor inputs. The two dictionaries must be the owning collection's own
        /// instances for the uniqueness checks to span the workshop.
        /// </summary>
        internal class NodeFactoryArgs
        {
            public MachineDO MashDO;
            public WorkShopNode ParentWorkShop;
            public System.Collections.Generic.Dictionary<String, Guid> NamesArray;
            public System.Collections.Generic.Dictionary<int, Guid> CodesArray;
        }
        #endregion Argument Objects
    }
}
