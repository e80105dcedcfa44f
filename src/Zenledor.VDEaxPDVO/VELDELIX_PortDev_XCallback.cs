/*
 * Acts as the callback through which a portable-device layer asks for routes to send to an
 * instrument and then hands back what the instrument recorded. GetRoutesList must run before
 * GetRouteInfo: it stores the device's serial number, type and program version, raises
 * BeforeLoadRoutes so a handler can supply the route lists, and picks the matching device node's
 * transducers, and the loading helpers read those fields later. GetRouteInfo rebuilds a route's
 * points from the model route through LoadPointsData and a chain of Load*PropData and parameter
 * helpers, converting units to SI and recording per-point parameter names and phase flags.
 * AfterLoadRoutesDataErrors reads those recorded names to turn the device's error codes into a
 * report, while the AfterGet*RouteData methods read returned files, ask the user to link points to
 * machines, run the inspection import and show a status message.
 */
namespace Zenledor.VDEaxPDVO {
    using Astd3DataFileLib;
    using PDObjects_DomainObjectsLib;
    using PDObjects_DeviceInterfacesLib;
    using DeviceConnection_MsgReport;
    using Zenledor.AstdFilesCommon;
    using Zenledor.Astd3DataFiles;
    using Zenledor.DomainObjects;
    using Zenledor.VDEAppControllers;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDECommon;
    using Zenledor.VDEHModel;
    using Zenledor.VDEFacade;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Device-side callback that fills routes for a handheld instrument and imports what the
    /// instrument returns. It may only be built on a workshop node; the constructor throws for any
    /// other node.
    /// </summary>
    public class VELDELIX_PortDev_XCallback : VELDELIX_PortDev_XLib.VELDELIX_PortDev_XCallback, VELDELIX_PortDev_XLib.IVDST_PortDev_XCallback {
        /// <summary>
        /// Used only as the parameter limit for DS_STD_3300 in AfterLoadRoutesDataErrors; the other
        /// listed device types use the literal 32.
        /// </summary>
        private const uint STD3300_MAX_PARAM_COUNT = 32;
        /// <summary>
        /// Compared with the return code of ConvertUnitValue in ConvertValueToSI; zero means the
        /// conversion succeeded.
        /// </summary>
        private const uint S_OK = 0;
        /// <summary>
        /// Tolerance for comparing band limits with wave frequency limits in SetWaveBandForPoint; a
        /// band within 0.1 of both limits counts as covering the whole wave range.
        /// </summary>
        private const float Eps = 0.1f;
        /// <summary>
        /// Backing delegate of BeforeLoadRoutes; it is null until a handler is added, and removing
        /// the last handler makes it null again.
        /// </summary>
        private EventHandler<Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs> f;
        /// <summary>
        /// Invoked with EventArgs.Empty in the finally block of each import method; it may be null,
        /// which is checked before each call.
        /// </summary>
        private readonly UpdateExternalData m_ChangesInformator;
        /// <summary>
        /// The explicit accessors are marked Synchronized, so subscribing and unsubscribing lock on
        /// this instance. Delegate.Combine and Delegate.Remove return new delegate objects, so
        /// GetRoutesList invokes whichever list was stored at that moment.
        /// </summary>
        public event EventHandler<Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs> BeforeLoadRoutes {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.f = ((EventHandler<Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs>)System.Delegate.Combine(this.f, value));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.f = ((EventHandler<Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs>)System.Delegate.Remove(this.f, value));
            }
        }
        /// <summary>
        /// Route lists per device. The constructor's value is replaced in GetRoutesList by the
        /// array a handler set; GetRoutesList and GetRouteInfo both scan it by index.
        /// </summary>
        protected AstdDict_PortableDeviceRouteList[] m_DeviceConfigInfo;
        /// <summary>
        /// Rebuilt in GetRoutesList with one zero entry for each unit group the connected device
        /// supports.
        /// </summary>
        protected Dictionary<UnitGroups, int> m_Dicugs = new Dictionary<UnitGroups,int>();
        /// <summary>
        /// Serial number reported by the device; LoadPointsData uses it to find the device node in
        /// m_portDevicesNode.
        /// </summary>
        private uint m_SerialNumber;
        /// <summary>
        /// Supplies the portable device list and the LS and APF point lists per machine.
        /// </summary>
        protected VDEStructureConfigController m_structCfgController;
        /// <summary>
        /// Device list read at each GetRoutesList call and searched again by LoadPointsData.
        /// </summary>
        protected PortableDevicesNode m_portDevicesNode;
        /// <summary>
        /// The hierarchy node this callback serves; the constructor and GetWorkShopNode both
        /// require a WorkShopNode.
        /// </summary>
        protected StructNode m_StructNode;
        /// <summary>
        /// Regular transducers of the device node that matched in GetRoutesList, or null when none
        /// matched. LoadPointPropData and LoadTransducersPropData index into it for channels
        /// without their own transducer.
        /// </summary>
        private Transducer[] m_Transducers;
        /// <summary>
        /// Maps route IDs to model routes; GetRouteInfo rebuilds points only for IDs found here.
        /// </summary>
        protected Dictionary<Guid, Zenledor.VDEHModel.RouteNode> m_dicIDRoutes;
        public Dictionary<Guid, Zenledor.VDEHModel.RouteNode> DicIDRoutes {
            get { return m_dicIDRoutes; }
        }
        /// <summary>
        /// Overwritten by AfterGetRouteData with the received file path, which its finally block
        /// deletes.
        /// </summary>
        protected string m_RouteFileName;
        /// <summary>
        /// Provides reference tables, the dialog owner and the connection for the import
        /// controllers; several methods cast it to ConnectionController.
        /// </summary>
        protected VDEConnectionController m_ConectController;
        /// <summary>
        /// Units reference table taken once at construction; ConvertUnitToSI queries it for unit
        /// groups and convertible units.
        /// </summary>
        protected RefTableUnits m_RefTableUnits;
        /// <summary>
        /// Notation read once at construction. In SI notation both conversion helpers return their
        /// input unchanged.
        /// </summary>
        protected CalcNotations m_CurrentNotation;
        /// <summary>
        /// Device type reported by the device. It chooses the parameter limit in
        /// AfterLoadRoutesDataErrors and the capabilities checked in LoadPointsData.
        /// </summary>
        protected EN_DATA_SOURCES_tag m_DicDevType;
        /// <summary>
        /// Program version reported by the device, compared with the handler's
        /// LastKnownProgramVersion.
        /// </summary>
        protected uint m_ProgramVersion;

        /// <summary>
        /// Order number to parameter name for the point being loaded. LoadPointsData replaces it
        /// with a fresh list for each point and stores it in m_NamedPointParams, and
        /// GetWaveParamCarriers and GetEnvelopeParamCarriers fill it.
        /// </summary>
        private SortedList<int, string> m_NamedParams;
        /// <summary>
        /// Names of parameters whose order number was already taken in m_NamedParams for the same
        /// point.
        /// </summary>
        private SortedList<int, string> m_SynchroParams;
        /// <summary>
        /// Route position to named-parameter list. AfterLoadRoutesDataErrors maps a device point
        /// index and a packet position to a name through the sorted order of both levels.
        /// </summary>
        private SortedList<int, SortedList<int, string>> m_NamedPointParams;
        /// <summary>
        /// Route position to the repeated-order names of that point, filled in LoadPointsData
        /// together with the other per-point maps.
        /// </summary>
        private SortedList<int, SortedList<int, string>> m_SynchroNamedParams;
        /// <summary>
        /// Route position to phase flags, keyed within each point like m_NamedPointParams;
        /// AddPhaseParamError reads it.
        /// </summary>
        private SortedList<int, SortedList<int, bool>> m_PhasedPointParams;
        /// <summary>
        /// Phase flags of the point being loaded; true for HorRelative and VertRelative bands.
        /// </summary>
        private SortedList<int, bool> m_PhasedParams;

        /// <summary>
        /// Visible name of each point added to the device route, in the order added; a device point
        /// index in the error string indexes this list.
        /// </summary>
        private List<string> PointsNames;
        /// <summary>
        /// Stores the collaborators and creates the empty parameter lists. The node check runs
        /// last, so a non-workshop node throws after all fields have been set.
        /// </summary>
        public VELDELIX_PortDev_XCallback(VDEConnectionController conectController,
                AstdDict_PortableDeviceRouteList[] DeviceConfigInfo, StructNode currentNode,
                VDEStructureConfigController structCfgController, Dictionary<Guid, Zenledor.VDEHModel.RouteNode> dicIDRoutes, string routeFilePath,
                UpdateExternalData changesInformator) {
            m_ConectController = conectController;
            m_StructNode = currentNode;
            m_DeviceConfigInfo = DeviceConfigInfo;
            m_structCfgController = structCfgController;
            m_dicIDRoutes = dicIDRoutes;
            m_RouteFileName = routeFilePath;
            // The controller must be a ConnectionController, or this cast throws
            // InvalidCastException; the units table and notation are read only here.
            m_RefTableUnits = ((ConnectionController)m_ConectController).GetReferenceTable().UnitsTables;
            m_CurrentNotation = m_RefTableUnits.GetCurrentNotation();
            m_ChangesInformator = changesInformator;

            m_NamedParams = new SortedList<int, string>();
            m_SynchroParams = new SortedList<int, string>();
            m_PhasedParams = new SortedList<int, bool>();
            PointsNames = new List<string>();
            m_NamedPointParams = new SortedList<int, SortedList<int, string>>();
            m_SynchroNamedParams = new SortedList<int, SortedList<int, string>>();
            m_PhasedPointParams = new SortedList<int, SortedList<int, bool>>();

            if (!(currentNode is WorkShopNode)) {
                throw new Exception("Запрещено использование на другом узле иерархической модели!\nНеобходимо согласовать поведение.");
            }
        }
        #region IVDST_PortDev_XCallback Members
        /// <summary>
        /// DeviceInfo must implement IAstdDict_PortableDeviceInfo. Any other object gives null with
        /// an empty MessageToUser and leaves the device identity from the previous call in the
        /// fields.
        /// </summary>
        public object GetRoutesList(object DeviceInfo, out string MessageToUser) {
            MessageToUser = string.Empty;
            IAstdDict_PortableDeviceInfo devInfo = DeviceInfo as IAstdDict_PortableDeviceInfo;
            if (devInfo == null) {
                return null;
            }
            // These three values stay in fields because GetRouteInfo, LoadPointsData and
            // AfterLoadRoutesDataErrors read them on later calls.
            m_SerialNumber = devInfo.GetDeviceNumber();
            m_DicDevType = devInfo.GetType();
            m_ProgramVersion = devInfo.GetProgramVersion();

            // The cast between the two enums converts by numeric value, so the device's
            // EN_DATA_SOURCES_tag value has to equal the matching DataSourceTypes value for this
            // lookup.
            DeviceCapabilities capability = DevicesCapabilitiesAll.Get((DataSourceTypes)m_DicDevType);
            UnitGroups[] uGroups = capability.UnitGroupsArray;
            // Dictionary.Add throws ArgumentException if UnitGroupsArray lists the same group
            // twice.
            m_Dicugs.Clear();
            int i = 0;
            for (; i < uGroups.Length; i++) {
                m_Dicugs.Add(uGroups[i], 0);
            }

            // The args carry the node and device identity so a handler can choose route lists for
            // this device; handlers answer through SetDeviceConfigInfo and
            // LastKnownProgramVersion.
            Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs args = new Zenledor.VDEaxPDVO.VELDELIX_PortDev_XCallback.RoutesArgs(
                m_StructNode, (DataSourceTypes)m_DicDevType, m_ProgramVersion, m_SerialNumber
            );
            // The event is invoked without a null check, so at least one handler must be
            // subscribed to BeforeLoadRoutes. The handler must also call SetDeviceConfigInfo,
            // because m_DeviceConfigInfo is replaced from args next and then enumerated.
            f(this, args);

            this.m_DeviceConfigInfo = args.DeviceConfigInfo;
            // uint.MaxValue is the default set in RoutesArgs and means no version was reported, so
            // the warning is shown only when a handler set a newer known version than the one on
            // the device.
            if (args.LastKnownProgramVersion > m_ProgramVersion && !args.LastKnownProgramVersion.Equals(uint.MaxValue)) {
                string obsoleteVersion = _ProgramVersion(args.LastKnownProgramVersion);
                // The dotted version text is passed as argument 0 of the localized format string.
                MessageToUser = string.Format(ResourceLoaderStr.GetString("txtObsoleteProgramVersion"), obsoleteVersion);
            }

            // The list is read again on each call, so LoadPointsData later searches the devices as
            // they were when routes were requested.
            m_portDevicesNode = m_structCfgController.GetPortableDeviceList();
            // Reset before the search so that transducers of a device matched in an earlier call
            // do not carry over when no node matches now.
            m_Transducers = null;
            PortableDeviceNode portDevNode;
            EN_DATA_SOURCES_tag devType;
            uint serNum;

            foreach (KeyValuePair<Guid, PortableDeviceNode> dev in m_portDevicesNode) {
                portDevNode = dev.Value;
                devType = DevicesTypes.ConvertDeviceType(portDevNode.DeviceProperties.DeviceType);
                // A device node matches only when its serial number parses as uint and both the
                // type and the serial equal those reported by the device. If nothing matches,
                // m_Transducers stays null.
                if (UInt32.TryParse(portDevNode.DeviceProperties.SerialNumber, out serNum) && m_DicDevType == devType && m_SerialNumber == serNum) {
                    // These transducers become the defaults for channels without their own
                    // transducer in later GetRouteInfo calls.
                    m_Transducers = portDevNode.DeviceProperties.RegularTransducers;
                    break;
                }
            }
            // Returns the route list for this exact device (serial and type), or null when the
            // configuration has none for it.
            for (int j = 0; j < m_DeviceConfigInfo.Length; j++) {
                if (((IAstdDict_PortableDeviceInfo)m_DeviceConfigInfo[j]).GetDeviceNumber() == m_SerialNumber && ((IAstdDict_PortableDeviceInfo)m_DeviceConfigInfo[j]).GetType() == m_DicDevType) {
                    return m_DeviceConfigInfo[j];
                }
            }
            // Also reached when m_DeviceConfigInfo is an empty array.
            return null;
        }

        /// <summary>
        /// Bits above the low 16 are dropped by the masks; for example, 0x00010203 is shown as
        /// "2.3".
        /// </summary>
        private string _ProgramVersion(uint programVersion) {
            // The low 16 bits hold the version: the high byte is shown first and the low byte
            // second. For example, 0x0305 is shown as "3.5".
            uint Minor = programVersion & 0xFF00;
            uint Major = programVersion & 0x00FF;

            return String.Format("{0}.{1}", (Minor >> 8), Major);
        }

        /// <summary>
        /// Finds the requested route by ID in the configured lists and refills its points from the
        /// model before returning it. Any exception is shown to the user and null is returned.
        /// </summary>
        public object GetRouteInfo(object Route) {
            AstdDict_PortableDeviceRoute Rt;
            int j;
            IAstdCommon_ObjectRefArray r;
            uint i;
            IAstdDict_PortableDeviceRoute rte;

            try {
                // Any other argument type, or an ID found in no list, falls through to null
                // without a message.
                if (Route is AstdDict_PortableDeviceRoute) {
                    Rt = Route as AstdDict_PortableDeviceRoute;
                    // The first route with a matching ID is used, and later lists in the array are
                    // not searched after that.
                    for (j = 0; j < m_DeviceConfigInfo.Length; j++) {
                        r = ((IAstdCommon_ObjectRefArray)(m_DeviceConfigInfo[j]));
                        for (i = 0; i < r.GetCount(); i++) {
                            rte = (IAstdDict_PortableDeviceRoute)(r.getAtObj(i));
                            if (rte.GetID().Equals(((IAstdDict_PortableDeviceRoute)(Rt)).GetID())) {
                                // A route with no entry in m_dicIDRoutes is returned as it is,
                                // without reloading its points.
                                if (m_dicIDRoutes.ContainsKey(rte.GetID())) {
                                    // The model route's DeviceTypeID, not the connected device's
                                    // type, decides which parameters each wave and envelope sends;
                                    // the device type still selects the capabilities checked in
                                    // LoadPointsData.
                                    LoadPointsData(m_dicIDRoutes[rte.GetID()].RProperties.DeviceTypeID, m_dicIDRoutes[rte.GetID()], (IAstdCommon_ObjectRefArray)rte);
                                }
                                return rte;
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                // Only the exception message is shown, with no owner window; the caller then
                // receives null, just as for an unknown route.
                MessageBox.Show(e.Message);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// For a route that needs regime or rotation input, builds one manual-data row per workshop
        /// machine that appears in the route and lets the user edit them. Only on OK is the data
        /// stored to a temporary file, whose name is returned by ref. Without such input the result
        /// is OK and the name stays empty.
        /// </summary>
        private DialogResult AdjustOurRouteData(IRouteData routeData, ref string routeManualDataFileName, WorkShopNode workShopNode) {

            DlgManualRouteDataInput routeAdjustDialog;

            routeManualDataFileName = string.Empty;
            DialogResult result = DialogResult.OK;

            if ((routeData.Properties.IsRegimeInput || routeData.Properties.IsRotationsInput)) {

                // If DataGroupDO is null, no rows are filled, but the dialog below still opens
                // with the empty data.
                Zenledor.VDEConnectivity.HMData ourRouteData = new Zenledor.VDEConnectivity.HMData();
                Zenledor.VDEConnectivity.IHMDataGroupDO hmDataGroupDO = ourRouteData.DataGroupDO;

                if (hmDataGroupDO != null) {

                    hmDataGroupDO.GroupIndex = 1;

                    // Distinct machine IDs that occur in the route points. Rows are created only
                    // for these machines.
                    List<uint> absentMachines = new List<uint>();
                    for (int i = 0; i < routeData.VibroPoints.Length; i++) {
                        uint machineId = routeData.VibroPoints[i].MachineID;
                        if (!absentMachines.Contains(machineId)) {
                            absentMachines.Add(machineId);
                        }
                    }

                    // Rows are written starting at the last existing entry and advance by one for
                    // each machine added.
                    int rowIndex = hmDataGroupDO.MachineData.Entrys - 1;
                    // Machines is indexed from 1 here, up to and including Count.
                    for (int mach = 1; mach <= workShopNode.Machines.Count; mach++) {

                        // ShortMachineId is compared as uint with the point MachineID values
                        // collected above; workshop machines that the route does not use get no
                        // row.
                        if (absentMachines.Contains((uint)workShopNode.Machines[mach].ShortMachineId)) {
                            hmDataGroupDO[0].MachineData[rowIndex].MachineNumber = workShopNode.Machines[mach].MachineProperties.Number;
                            hmDataGroupDO[0].MachineData[rowIndex].MachineName = workShopNode.Machines[mach].MachineProperties.Name;
                            hmDataGroupDO[0].MachineData[rowIndex].MachineId = workShopNode.Machines[mach].MachineProperties.Identifier;
                            hmDataGroupDO[0].MachineData[rowIndex].ShortMachineId = workShopNode.Machines[mach].ShortMachineId;

                            if (routeData.Properties.IsRotationsInput) {
                                // Tacho rows go into the machine row before regime rows, since
                                // each helper starts writing at the current Data.Entrys.
                                HMDOTachoAdd(routeData, hmDataGroupDO[0].MachineData[rowIndex], workShopNode.Machines[mach]);
                            }
                            if (routeData.Properties.IsRegimeInput) {
                                HMDORegimeAdd(hmDataGroupDO[0].MachineData[rowIndex], workShopNode.Machines[mach]);
                            }

                            rowIndex++;
                        }
                    }
                }

                // The dialog receives ourRouteData itself, and StoreToTmp below writes that same
                // object after OK.
                routeAdjustDialog = new DlgManualRouteDataInput(ourRouteData, ((ConnectionController)this.m_ConectController).GetReferenceTable(), routeData.Properties.Name);

                result = routeAdjustDialog.ShowDialog(this.m_ConectController.DialogOwner);
                if (result == DialogResult.OK) {
                    // The temporary file name goes back to AfterGetRouteData, which passes it to
                    // the import and deletes it in its finally block. Any result other than OK
                    // leaves the name empty.
                    routeManualDataFileName = ourRouteData.StoreToTmp();
                }
            }

            return result;
        }

        /// <summary>
        /// Shows the point-to-machine linking dialog for a foreign route. machinesAssigned is read
        /// from the dialog whatever the result, so the caller checks for Cancel first and the flag
        /// second.
        /// </summary>
        private DialogResult AdjustOtherRouteData(IRouteData routeData, out bool machinesAssigned, WorkShopNode workShopNode) {

            DlgOOFRPointsToMachineLink machPointLinkingDlg = new DlgOOFRPointsToMachineLink(workShopNode, routeData);

            DialogResult dlgResult = machPointLinkingDlg.ShowDialog(this.m_ConectController.DialogOwner);

            machinesAssigned = machPointLinkingDlg.MachinesAssigned;
            return dlgResult;
        }

        /// <summary>
        /// Bump variant of the linking dialog. Besides the flag, it returns ImportedFiles, which
        /// AfterGetBumpRouteData passes to the import instead of the original paths.
        /// </summary>
        private DialogResult AdjustBumpRouteData(IList<string[]> routeData, uint[] PointsCount, out bool machinesAssigned, out List<string> importFiles, WorkShopNode workShopNode) {

            DlgBumpPointsToMachineLink machPointLinkingDlg = new DlgBumpPointsToMachineLink(workShopNode, routeData, PointsCount);
            DialogResult dlgResult = machPointLinkingDlg.ShowDialog(this.m_ConectController.DialogOwner);
            machinesAssigned = machPointLinkingDlg.MachinesAssigned;
            importFiles = machPointLinkingDlg.ImportedFiles;
            return dlgResult;
        }

        /// <summary>
        /// Long-signal variant: gathers the LS points of every workshop machine, keyed by machine
        /// identifier, so the dialog can offer them for linking.
        /// </summary>
        private DialogResult AdjustLongSignalRouteData(IRouteData routeData, out bool machinesAssigned, WorkShopNode workShopNode) {

            Dictionary<Guid, PointDO[]> lscPointCollection = new Dictionary<Guid, PointDO[]>(workShopNode.Machines.Count);
            Guid machineIdentifier;

            PointDO[] pointArrayForMachine = null;
            foreach (KeyValuePair<Guid, MachineNode> machineNode in workShopNode.Machines) {
                machineIdentifier = machineNode.Value.Identifier;

                m_structCfgController.GetLSPoints(machineIdentifier, out pointArrayForMachine);
                // The indexer assigns instead of calling Add, so a repeated identifier replaces
                // the earlier array instead of throwing; whatever GetLSPoints returns in the out
                // array is stored as it is.
                lscPointCollection[machineIdentifier] = pointArrayForMachine;
            }

            DlgLSCPointsToMachineLink machPointLinkingDlg = new DlgLSCPointsToMachineLink(workShopNode, routeData, lscPointCollection);

            DialogResult dlgResult = machPointLinkingDlg.ShowDialog(this.m_ConectController.DialogOwner);
            machinesAssigned = machPointLinkingDlg.MachinesAssigned;
            return dlgResult;
        }

        /// <summary>
        /// Coast variant: like the long-signal dialog but with APF points per machine, plus the
        /// times, channel directions and point numbers read from each file; it also returns the
        /// files to import.
        /// </summary>
        private DialogResult AdjustCoastRouteData(IList<string[]> routeData, DateTime[] MeashurmentTimes, DirectionTypes[][] direction, int[] pointsNumber, out bool machinesAssigned, out List<string> Files, WorkShopNode workShopNode) {

            Dictionary<Guid, PointDO[]> lscPointCollection = new Dictionary<Guid, PointDO[]>(workShopNode.Machines.Count);
            Guid machineIdentifier;

            PointDO[] pointArrayForMachine = null;
            foreach (KeyValuePair<Guid, MachineNode> machineNode in workShopNode.Machines) {
                machineIdentifier = machineNode.Value.Identifier;

                m_structCfgController.GetDeviceAPFPoints(machineIdentifier, out pointArrayForMachine);
                lscPointCollection[machineIdentifier] = pointArrayForMachine;
            }

            DlgAPFPointsToMachineLink machPointLinkingDlg = new DlgAPFPointsToMachineLink(workShopNode, routeData, MeashurmentTimes, direction, lscPointCollection, pointsNumber);

            DialogResult dlgResult = machPointLinkingDlg.ShowDialog(this.m_ConectController.DialogOwner);
            machinesAssigned = machPointLinkingDlg.MachinesAssigned;
            Files = machPointLinkingDlg.ImportedFiles;
            return dlgResult;
        }

        /// <summary>
        /// Route holds the paths of the device's data files, one per line. Each file is read for
        /// its machine name, point name, time, point number and channel directions, and the user
        /// then links the points to machines.
        /// </summary>
        public void AfterGetCoastRouteData(string Route) {
            if (Route == null) {
                showInfoMessage("statusImpossible_RouteFileImportEmpty");
                return;
            }
            // Each array below is sized to the number of lines, so index i refers to the same file
            // in all of them.
            String[] rows = Route.Split(new char[] { '\n' });
            string[][] machinesPoints = new string[rows.Length][];
            DateTime[] measureTimes = new DateTime[rows.Length];
            DirectionTypes[][] Directions = new DirectionTypes[rows.Length][];
            string str = string.Empty;
            int[] pointsNumber = new int[rows.Length];

            // Only exceptions, errors or warnings clear this flag, so a cancelled or unassigned
            // run still shows the information icon, with its own status text.
            bool importSucceefull = true;

            try {

                Astd3APFDeviceDataFile2 apfFile = new Astd3APFDeviceDataFile2();
                // A single reader object is reused and closed after each file. The last one read
                // is passed to GetWorkShopNode.
                for (int i = 0; i < rows.Length; i++) {
                    apfFile.Open(rows[i], E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
                    // Each row holds the file path, the machine name and the point name, in that
                    // order, for the linking dialog.
                    machinesPoints[i] = new string[3];
                    machinesPoints[i][0] = rows[i];
                    machinesPoints[i][1] = apfFile.MachineName;
                    machinesPoints[i][2] = apfFile.PointName;

                    measureTimes[i] = apfFile.FirstTime;
                    pointsNumber[i] = apfFile.PointNumber;
                    // Sized by each file's own channel count, so rows can differ in length.
                    Directions[i] = new DirectionTypes[apfFile.ChannelsCount];

                    for (int j = 0; j < apfFile.ChannelsCount; j++) {
                        Directions[i][j] = apfFile.Direction[j];
                    }
                    apfFile.Close();
                }

                bool machinesAssigned;
                List<string> Files;
                // apfFile is already closed here. GetWorkShopNode looks only at m_StructNode, and
                // its NotImplementedException for other nodes is caught below and wrapped like any
                // other error.
                bool isOurRouteFileImportCancelled = (this.AdjustCoastRouteData(machinesPoints, measureTimes, Directions, pointsNumber, out machinesAssigned, out Files, GetWorkShopNode(apfFile))
                    == DialogResult.Cancel);

                if (isOurRouteFileImportCancelled) {
                    str = ResourceLoaderStr.GetString("statusCancelled_RouteFileImport");
                }
                else if (!machinesAssigned) {
                    str = ResourceLoaderStr.GetString("statusImpossible_RouteFileImport");
                }
                else {
                    // Set to false before the import and back to true only if ImportInspectionData
                    // returns, so an exception there leaves it false.
                    importSucceefull = false;
                    VDEImportInspectionController import = new VDEImportInspectionController((ConnectionController)m_ConectController);
                    // Files comes from the dialog, not from the original rows.
                    List<ImportFileResultDO> result = import.ImportInspectionData(Files, false, InspectionsSource.PortableDeviceSource);
                    importSucceefull = true;
                    // If the import returns null or an empty list, str stays empty and the final
                    // message box shows no status text.
                    if (result != null) {
                        // The loop stops at the first result with errors. A warning marks the
                        // import unsuccessful but the loop goes on, and a later result can
                        // overwrite the status text.
                        foreach (ImportFileResultDO item in result) {
                            str = ResourceLoaderStr.GetString("statusFinished_RouteFileImport");

                            if (item.HasErrors) {
                                str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                                importSucceefull = false;
                                break;
                            }
                            else if (item.HasWarnings) {
                                str = ResourceLoaderStr.GetString("statusFinished_RouteFileImportWithWarning");
                                importSucceefull = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                importSucceefull = false;
                str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                // The exception is rethrown, but the finally block still notifies listeners and
                // shows the status message first.
                throw new VDEaxPDVOException("statusError_RouteFileImport", ex);
            }
            finally {
                // Runs after success, cancel and failure alike, so listeners are notified whatever
                // happened.
                if (m_ChangesInformator != null) {
                    m_ChangesInformator(EventArgs.Empty);
                }
                // No owner window is given; the icon follows importSucceefull.
                MessageBox.Show(null, str, ResourceLoaderStr.GetString("dlgText_ImportDeviceRouteToDB"),
                    MessageBoxButtons.OK,
                    importSucceefull ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Works like the coast import, but each file gives only machine name, point name and
        /// MachineID. MachineID is passed to the dialog as the points count.
        /// </summary>
        public void AfterGetBumpRouteData(string Route) {

            if (Route == null) {
                showInfoMessage("statusImpossible_RouteFileImportEmpty");
                return;
            }
            String[] rows = Route.Split(new char[] { '\n' });
            string[][] machinesPoints = new string[rows.Length][];
            bool importSucceefull = true;
            string str = string.Empty;
            uint[] PointsCount = new uint[rows.Length];

            try {
                Astd3BumpDeviceDataFile bowFile = new Astd3BumpDeviceDataFile();
                for (int i = 0; i < rows.Length; i++) {
                    // A file that fails to open throws out of the loop; the catch block wraps the
                    // exception, and the finally block still shows the error status.
                    bowFile.Open(rows[i], E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ);
                    machinesPoints[i] = new string[3];
                    machinesPoints[i][0] = rows[i];
                    machinesPoints[i][1] = bowFile.MachineName;
                    machinesPoints[i][2] = bowFile.PointName;

                    PointsCount[i] = bowFile.MachineID;
                    bowFile.Close();
                }

                bool machinesAssigned;
                List<string> Files;
                bool isOurRouteFileImportCancelled = (this.AdjustBumpRouteData(machinesPoints, PointsCount, out machinesAssigned, out Files, GetWorkShopNode(bowFile))
                    == DialogResult.Cancel);

                // Unlike the coast import, the finished text is set before the branches, so a null
                // or empty import result still reports finished.
                str = ResourceLoaderStr.GetString("statusFinished_RouteFileImport");

                if (isOurRouteFileImportCancelled) {
                    str = ResourceLoaderStr.GetString("statusCancelled_RouteFileImport");
                }
                else if (!machinesAssigned) {
                    str = ResourceLoaderStr.GetString("statusImpossible_RouteFileImport");
                }
                else {
                    // importSucceefull is not cleared before this import; an exception still
                    // clears it in the catch block before the finally block shows the message.
                    VDEImportInspectionController import = new VDEImportInspectionController((ConnectionController)m_ConectController);
                    List<ImportFileResultDO> result = import.ImportInspectionData(Files, false, InspectionsSource.PortableDeviceSource);

                    // Only the first import result decides the status shown.
                    if (result != null && result.Count > 0) {
                        str = ResourceLoaderStr.GetString("statusFinished_RouteFileImport");

                        if (result[0].HasErrors) {
                            str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                            importSucceefull = false;
                        }
                        else if (result[0].HasWarnings) {
                            str = ResourceLoaderStr.GetString("statusFinished_RouteFileImportWithWarning");
                            importSucceefull = false;
                        }
                    }
                }
            }
            catch (Exception ex) {
                importSucceefull = false;
                str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                // The original exception becomes the inner exception of the rethrown one, after
                // the finally block has notified listeners and shown the status.
                throw new VDEaxPDVOException("statusError_RouteFileImport", ex);
            }
            finally {
                if (m_ChangesInformator != null) {
                    m_ChangesInformator(EventArgs.Empty);
                }
                MessageBox.Show(null, str, ResourceLoaderStr.GetString("dlgText_ImportDeviceRouteToDB"),
                    MessageBoxButtons.OK,
                    importSucceefull ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// sFileNames is a ';'-separated list of triples: point index, parameter position within
        /// the point, and error code. Leftover items beyond full triples are ignored. The maximum
        /// parameter count per point depends on device type, and types not listed produce no report
        /// at all.
        /// </summary>
        public void AfterLoadRoutesDataErrors(string sFileNames) {

            // strIdx starts one before the first item and is incremented before each read, so
            // after a full triple it points at that triple's error code.
            List<ErrorReport_Item> errorMessages = new List<ErrorReport_Item>();
            int MaxParamCount = 0;
            int strIdx = -1;

            // Only DS_STD_4200, DS_DALLAS_1000 and DS_STD_3300 go on to parsing, each with a limit
            // of 32. DS_STD_3400, DS_STD_3500 and all other types return at once, so the limit
            // check does not run for them either.
            switch (m_DicDevType) {
                case EN_DATA_SOURCES_tag.DS_STD_4200:
                    MaxParamCount = 32;
                    break;
                case EN_DATA_SOURCES_tag.DS_DALLAS_1000:
                    MaxParamCount = 32;
                    break;
                case EN_DATA_SOURCES_tag.DS_STD_3300:
                    MaxParamCount = (int)STD3300_MAX_PARAM_COUNT;
                    break;
                case EN_DATA_SOURCES_tag.DS_STD_3400:
                case EN_DATA_SOURCES_tag.DS_STD_3500:
                    return;
                default:
                    return;
            }

            // A null or empty string skips the device-reported items, but the limit check further
            // down still runs.
            if (sFileNames != null && sFileNames.Length > 0) {
                String[] ErrStr = sFileNames.Split(new Char[] { ';' });
                // For example, "0;2;-6;1;0;-8" gives two packets.
                int NPackets = ErrStr.Length / 3;

                for (int i = 0; i < NPackets; i++) {
                    ErrorReport_Item errItem = new ErrorReport_Item();
                    // Each item starts as a warning; only code -8 raises it to an error below.
                    errItem.ReportType = ErrorReport_Item_Type.Warn;
                    ++strIdx;

                    // The point index is zero-based into PointsNames, which was filled in route
                    // order by LoadPointsData.
                    int PointIdx = Convert.ToInt32(ErrStr[strIdx]);
                    // Trace of "0;2;-6": PointIdx 0 names the first point, Packet 2 selects the
                    // third name in that point's list, and code -6 adds the limit reason.
                    // Convert.ToInt32 throws FormatException for non-numeric items, and it is not
                    // caught in this method.
                    if (PointIdx >= PointsNames.Count) {
                        MessageBox.Show("Неожиданно не та точка!");
                        // Skips the rest of this triple so that strIdx stays on a triple boundary.
                        strIdx += 2;
                        continue;
                    }

                    errItem.Point = PointsNames[PointIdx];

                    // It starts with a space, and GetErrorDescription adds its own leading space,
                    // so Reason begins with two spaces.
                    string errDesc = " ";

                    ++strIdx;
                    int Packet = Convert.ToInt32(ErrStr[strIdx]);
                    string paramName = " ";
                    // Example: if the points were stored under keys 1, 3 and 4 because a repeated
                    // pair was skipped at position 2, PointIdx 1 maps to key 3.
                    int pointKey = PointIdx+1;
                    // Maps the zero-based index to the key at that position in m_NamedPointParams.
                    // The keys are route positions starting at 1.
                    pointKey = m_NamedPointParams.Keys[pointKey - 1];
                    if (!m_NamedPointParams.ContainsKey(pointKey)) {
                        // Only one step remains in this triple here, because the second item was
                        // already consumed.
                        ++strIdx;
                        continue;
                    }
                    else {
                        // Packet is a position among the point's names sorted by key, not an order
                        // number: with names under keys 2, 5 and 7, Packet 1 selects the name
                        // stored under 5.
                        int ParamCount = m_NamedPointParams[pointKey].Values.Count;
                        if (Packet < ParamCount) {
                            paramName = m_NamedPointParams[pointKey].Values[Packet];
                        }
                        else {
                            // A position past the end of the list also skips the error code, so no
                            // report line is made for that triple.
                            ++strIdx;
                            continue;
                        }
                    }
                    errItem.Description = string.Format(ResourceLoaderStr.GetString("LoadParamError_ParamNotLoaded"), paramName);

                    ++strIdx;
                    Int32 ErrCode = Convert.ToInt32(ErrStr[strIdx]);
                    // Code -8 means the whole point was not loaded, so it is reported as an error
                    // rather than a warning.
                    if (ErrCode == -8) {
                        errItem.ReportType = ErrorReport_Item_Type.Error;
                    }
                    errDesc += GetErrorDescription(ErrCode);
                    // Reason holds the error text, while Description holds the message naming the
                    // parameter.
                    errItem.Reason = errDesc;


                    errorMessages.Add(errItem);

                    // ParamIdx is the key at position Packet, which is the order number under
                    // which the phase flag was recorded.
                    int ParamIdx = -1;
                    if (m_NamedPointParams.ContainsKey(pointKey) && m_NamedPointParams[pointKey].Count > Packet) {
                        ParamIdx = m_NamedPointParams[pointKey].Keys[Packet];
                    }
                    // A parameter whose order number is 0 or below gets no extra phase entry.
                    if (ParamIdx > 0) {
                        AddPhaseParamError(errorMessages, ref errItem, pointKey, PointIdx, ref errDesc, ParamIdx, paramName, ErrCode);
                    }
                }
            }

            // Parameters beyond the device limit are reported as well, even if the device did not
            // list them.
            AddNotLoadedParamsErrors(errorMessages, MaxParamCount);

            // The log and the report form are used only when at least one item was collected.
            if (errorMessages.Count > 0) {
                ReportForm frm = new ReportForm();

                // PrepareReport receives the items with two headers and two message-type texts;
                // both message types come from the same resource key.
                List<string> headers = new List<string>();
                headers.Add(ResourceLoaderStr.GetString("LoadParamError_RouteLoaded"));
                headers.Add(ResourceLoaderStr.GetString("LoadParamError_RouteNotLoaded"));

                List<string> messageTypes = new List<string>();
                messageTypes.Add(ResourceLoaderStr.GetString("LoadParam_RouteLoad"));
                messageTypes.Add(ResourceLoaderStr.GetString("LoadParam_RouteLoad"));

                // Items are written to the log before the modal report form opens.
                WriteToLog(errorMessages);
                frm.PrepareReport(errorMessages, headers, messageTypes);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// If the parameter is a relative (phased) band, adds a second report line for its phase
        /// part. The item and the description passed by ref are replaced.
        /// </summary>
        private void AddPhaseParamError(List<ErrorReport_Item> errorMessages, ref ErrorReport_Item item, int pointKey, int PointIdx, ref string errorDescription, int ParamIdx, string paramName, int errorType) {
            bool isPhased = false;
            // A point or key without a recorded flag counts as not phased, so no extra line is
            // added.
            if (m_PhasedPointParams.ContainsKey(pointKey) && m_PhasedPointParams[pointKey].ContainsKey(ParamIdx)) {
                isPhased = m_PhasedPointParams[pointKey][ParamIdx];
            }

            if (isPhased) {
                item = new ErrorReport_Item();
                item.ReportType = ErrorReport_Item_Type.Warn;
                // The phase line names the same parameter followed by a colon and the localized
                // phase name.
                item.Description = string.Format(ResourceLoaderStr.GetString("LoadParamError_ParamNotLoaded"), paramName + ":" + ResourceLoaderStr.GetString("PhaseName"));
                errorDescription = " ";
                // The phase line repeats the point name and error reason of the parameter line
                // before it.
                item.Point = PointsNames[PointIdx];
                errorDescription += GetErrorDescription(errorType);
                item.Reason = errorDescription;
                errorMessages.Add(item);
            }
        }

        /// <summary>
        /// For each point, reports every named parameter past MaxParamCount as not loaded, with the
        /// limit reason (-6). pointIdx follows the order of the keys, which matches the order of
        /// PointsNames.
        /// </summary>
        private void AddNotLoadedParamsErrors(List<ErrorReport_Item> errorMessages, int MaxParamCount) {
            // Points are counted separately from the keys, because keys may skip route positions
            // while PointsNames has no gaps.
            int pointIdx = 0;

            foreach (int pointIndex in m_NamedPointParams.Keys) {
                int paramsCount = m_NamedPointParams[pointIndex].Count;
                if (paramsCount > MaxParamCount) {
                    int diff = paramsCount - MaxParamCount;
                    for (int i = 0; i < diff; i++) {
                        // realParamNum is a position in the sorted names, starting just after the
                        // last allowed one.
                        int realParamNum = MaxParamCount + i;
                        ErrorReport_Item item = new ErrorReport_Item();
                        item.ReportType = ErrorReport_Item_Type.Warn;
                        // Here the limit reason is appended to Description and Reason is left
                        // unset, unlike the device-reported items.
                        item.Point = PointsNames[pointIdx];

                        string description = " ";
                        // With 35 parameters and a limit of 32, positions 32, 33 and 34 are
                        // reported.
                        description += string.Format(ResourceLoaderStr.GetString("LoadParamError_ParamNotLoaded"), m_NamedPointParams[pointIndex].Values[realParamNum]);
                        description += GetErrorDescription(-6);
                        item.Description = description;
                        errorMessages.Add(item);

                        // The phase lookup uses realParamNum as the key into the point's phase
                        // flags.
                        AddPhaseParamError(errorMessages, ref item, pointIndex, pointIdx, ref description, realParamNum, m_NamedPointParams[pointIndex].Values[realParamNum], -6);
                    }
                }
                pointIdx++;
            }
        }

        /// <summary>
        /// Each report item becomes one VDException tagged "LoadRoute", with its type mapped by
        /// GetMessageType, and is reported for logging and display one item at a time.
        /// </summary>
        private void WriteToLog(List<ErrorReport_Item> errorMessages) {
            foreach (ErrorReport_Item item in errorMessages) {
                VDException vdException = new VDException("LoadRoute", GetMessageType(item.ReportType), -1, item.Point, item.Description, item.Reason, "", ReportType.LOG_AND_SHOW);
                VDException.Report(vdException, ReportType.LOG_AND_SHOW);
            }
        }

        /// <summary>
        /// Error and Warn map to their own message types; any other report type falls back to info.
        /// </summary>
        private MessageType GetMessageType(ErrorReport_Item_Type itemType) {
            switch (itemType) {
                case ErrorReport_Item_Type.Error:
                    return MessageType.MSG_ERROR;
                case ErrorReport_Item_Type.Warn:
                    return MessageType.MSG_WARNING;
                default:
                    return MessageType.MSG_INFO;
            }
        }

        /// <summary>
        /// Maps a device error code to a localized reason that starts with a space. Codes -8 and
        /// -10 share the same text, and unknown codes are shown by number.
        /// </summary>
        private static String GetErrorDescription(Int32 errorType) {
            // Every result starts with a space. An unknown code such as -12 gives " Error type:
            // -12 undefined error.".
            String result = " ";
            switch (errorType) {
                case -0x0001:
                    result += ResourceLoaderStr.GetString("LoadParamError_ParamIsNotSupported");
                    break;

                case -0x0002:
                    result += ResourceLoaderStr.GetString("LoadParamError_UnitTypeIsNotSupported");
                    break;

                case -0x0003:
                    result += ResourceLoaderStr.GetString("LoadParamError_SynchroNeeded");
                    break;

                case -0x0004:
                    result += ResourceLoaderStr.GetString("LoadParamError_NotBounded");
                    break;

                case -0x0005:
                    result += ResourceLoaderStr.GetString("LoadParamError_DeviceIsOld");
                    break;

                case -0x0006:
                    result += ResourceLoaderStr.GetString("LoadParamError_ParamLimit");
                    break;

                case -0x0007:
                    result += ResourceLoaderStr.GetString("LoadParamError_DeviceParamsWarning");
                    break;

                case -0x0008:
                    result += ResourceLoaderStr.GetString("LoadParamError_PointNotLoaded");
                    break;

                case -0x0009:
                    result += ResourceLoaderStr.GetString("LoadParamError_SynchroAndNotBounded");
                    break;

                case -0x000A:
                    result += ResourceLoaderStr.GetString("LoadParamError_PointNotLoaded");
                    break;

                case -0x000B:
                    result += ResourceLoaderStr.GetString("LoadParamError_NonsymmetricalRelativeNotSupported");
                    break;

                default:
                    result += "Error type: " + errorType + " undefined error.";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only a workshop node is supported. Any other node throws NotImplementedException, whose
        /// message AfterGetRouteData shows as it is.
        /// </summary>
        private WorkShopNode GetWorkShopNode(Astd3DataFilesBase astd3DataFile) {
            if (m_StructNode is WorkShopNode) {
                return m_StructNode as WorkShopNode;
            }
            else {
                throw new NotImplementedException("Не принято решение об алгоритме выгрузки маршрута из прибора в случае, если вкладка \"Связь с прибором\" расположена на уровне Предприятия!");
            }
        }

        /// <summary>
        /// Imports a route file received from the device. Our routes may ask for manual regime or
        /// rotation data; other routes ask the user to link points to machines. The file is then
        /// renamed and imported. The received file and any manual-data file are always deleted at
        /// the end.
        /// </summary>
        public void AfterGetRouteData(string Route) {
            bool machinesAssigned = true;
            bool importCancelled = false;
            bool importSucceefull = true;
            String str = string.Empty;
            string manualDataFileName = string.Empty;

            if (Route == null) {
                showInfoMessage("statusImpossible_RouteFileImportEmpty");
                return;
            }

            try {
                Astd3RouteFile ARF_File = new Astd3RouteFile();
                // The field is set before Open, so if Open throws, the finally block still deletes
                // the received file.
                m_RouteFileName = Route;
                // Opened for reading and writing because SystemID is assigned on this file before
                // Close.
                ARF_File.Open(m_RouteFileName, E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE);
                Int32 rd;

                // Only the first route in the file is imported.
                if ((rd = ARF_File.Routes.Length) < 1) {
                    throw new VDEaxPDVOException("statusError_NoRoutesReceivedFromDevice");
                }
                IRouteData routeData = ARF_File.Routes[0];
                if (routeData == null) {
                    throw new VDEaxPDVOException("statusError_ASTD3RouteObjectIsNotCreated");
                }
                // For a non-workshop node this throws NotImplementedException; the first catch
                // block shows its message and rethrows it.
                WorkShopNode workShopNode = GetWorkShopNode(ARF_File);

                // A route without points skips the stamping and the dialogs; the file is closed
                // and the no-data status is shown without any import.
                bool isRouteDataGot = (ARF_File.Routes[0].VibroPoints.Length > 0);
                if (isRouteDataGot) {
                    ASTD3_SYSTEM_ID SysID = new ASTD3_SYSTEM_ID();
                    // Stamps the file with the workshop's organization, plant and workshop codes
                    // before any adjustment dialog is shown.
                    SysID.OrganizationCode = (uint)(workShopNode.ParentPlant.ParentOrganization.OrganizationProperties.Code);
                    SysID.PlantCode = (uint)(workShopNode.ParentPlant.PlantProperties.Code);
                    SysID.WorkShopCode = (uint)(workShopNode.WorkShopProperties.Code);
                    ARF_File.SystemID = SysID;

                    // A route type other than Our and Other gets no dialog; importCancelled stays
                    // false and machinesAssigned stays true, so the file goes straight to the
                    // import.
                    switch (routeData.RouteType) {
                        case RouteTypes.Our:
                            // For Our routes machinesAssigned stays true, and the status checks
                            // below test cancellation only for Other routes, so after a cancelled
                            // dialog the file is still imported without a manual-data file.
                            importCancelled = (this.AdjustOurRouteData(routeData, ref manualDataFileName, workShopNode)
                                == DialogResult.Cancel);
                            break;
                        case RouteTypes.Other:
                            // Order number -1 marks a long-signal route, which is linked through
                            // LS points instead of the ordinary linking dialog.
                            if (routeData.Properties.OrderNumer == -1) {
                                importCancelled = (this.AdjustLongSignalRouteData(routeData, out machinesAssigned, workShopNode) == DialogResult.Cancel);
                            }
                            else {
                                importCancelled = (this.AdjustOtherRouteData(routeData, out machinesAssigned, workShopNode)
                                    == DialogResult.Cancel);
                            }
                            break;
                    }
                }
                ARF_File.Close();

                if (!isRouteDataGot) {
                    str = ResourceLoaderStr.GetString("statusImpossible_RouteFileImport_NoData");
                }
                else if (importCancelled && (routeData.RouteType == RouteTypes.Other)) {
                    str = ResourceLoaderStr.GetString("statusCancelled_RouteFileImport");
                }
                else if (!machinesAssigned && (routeData.RouteType == RouteTypes.Other)) {
                    str = ResourceLoaderStr.GetString("statusImpossible_RouteFileImport");
                }
                else {
                    // здесь пойдёт реимпорт полученного файла (возможно с доп.парниками)
                    // вначале надо сделать временный эксмеплят файла, для того чтобы импортировал
                    // бы распознался предметной областью (Portable Inspection.dat)
                    string fileName = m_RouteFileName;
                    // The fixed name is placed in the same directory as the received file.
                    string dataBaseStorageDir = Path.GetDirectoryName(m_RouteFileName);
                    string corrFileName = @"Portable Inspection.dat";
                    string corrFullFileName = Path.Combine(dataBaseStorageDir,corrFileName);
                    // The import recognizes the file by this fixed name, so any earlier copy is
                    // removed before the received file is moved into its place.
                    File.Delete(corrFullFileName);
                    File.Move(fileName, corrFullFileName);
                    VDEImportInspectionController import = new VDEImportInspectionController((ConnectionController)m_ConectController);
                    // The manual-data file name is empty when no manual input was needed or the
                    // dialog was not confirmed with OK.
                    List<ImportFileResultDO> result = import.ImportInspectionData(corrFullFileName, manualDataFileName, true, InspectionsSource.PortableDeviceSource);

                    // As in the coast import, a null or empty result leaves str empty.
                    if (result != null && result.Count > 0) {
                        str = ResourceLoaderStr.GetString("statusFinished_RouteFileImport");

                        if (result[0].HasErrors) {
                            str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                            importSucceefull = false;
                        }
                        else if (result[0].HasWarnings) {
                            str = ResourceLoaderStr.GetString("statusFinished_RouteFileImportWithWarning");
                            importSucceefull = false;
                        }
                    }
                }
            }
            catch (NotImplementedException ex) {
                // The message comes from GetWorkShopNode and is shown as the status text before
                // the exception leaves the method.
                str = ex.Message;
                importSucceefull = false;
                throw ex;
            }
            catch (Exception ex) {
                importSucceefull = false;
                str = ResourceLoaderStr.GetString("statusError_RouteFileImport");
                // Other exceptions are wrapped with the generic import-error key, which is also
                // the text the status box shows.
                throw new VDEaxPDVOException("statusError_RouteFileImport", ex);
            }
            finally {
                if (m_ChangesInformator != null) {
                    m_ChangesInformator(EventArgs.Empty);
                }
                MessageBox.Show(null, str, ResourceLoaderStr.GetString("dlgText_ImportDeviceRouteToDB"),
                       MessageBoxButtons.OK,
                       importSucceefull ? MessageBoxIcon.Information : MessageBoxIcon.Warning);

                // After the move this path no longer exists. File.Delete does not throw for a
                // missing file.
                if (!string.IsNullOrEmpty(m_RouteFileName)) {
                    File.Delete(m_RouteFileName);
                }
                if (!string.IsNullOrEmpty(manualDataFileName)) {
                    File.Delete(manualDataFileName);
                }
            }
        }

        /// <summary>
        /// Adds one manual row for each tacho point of the machine. The value is the mean of the
        /// matching device tacho readings, rounded to 2 decimals. If any matching reading is not a
        /// float, the row has no data and its value is NaN.
        /// </summary>
        private static void HMDOTachoAdd(IRouteData rd, Zenledor.VDEConnectivity.IHMMachineDataDO spotMachineDataDO, MachineNode machNode) {

            List<IParameterChannelData> processingItems = new List<IParameterChannelData>();

            // Rows are appended from the current entry count; indx advances only for non-null
            // points, so null entries leave no gap.
            int indx = spotMachineDataDO.Data.Entrys;

            foreach (PointNode point in machNode.ModelMachine.TachoPoints.PointNodes) {

                if (point != null) {
                    spotMachineDataDO.Data[indx].PointId = point.Properties.Identifier;
                    spotMachineDataDO.Data[indx].ChannelId = point.ModelPoint.Channels[-1].ChProperties.Identifier;
                    TachoParameterNode tNode = point.ModelPoint.Channels[-1].Signal as TachoParameterNode;
                    if (tNode != null) {
                        spotMachineDataDO.Data[indx].ParameterId = tNode.ParamProperties.Identifier;
                    }

                    // The row is named after the model point, not after its parameter.
                    spotMachineDataDO.Data[indx].ParameterName = point.ModelPoint.MPointProperties.Name;
                    // tNode is used here without the null check made above, so each tacho point's
                    // signal must be a TachoParameterNode.
                    spotMachineDataDO.Data[indx].MeasuredUnits = (int)tNode.ParamProperties.UnitType;

                    processingItems.Clear();
                    bool isTachoDataValid = true;
                    // Only readings from this machine that carry a tacho channel are considered.
                    for (int i = 0; i < rd.VibroPoints.Length; i++) {
                        if ((int)(rd.VibroPoints[i].MachineID) == machNode.ShortMachineId
                            && rd.VibroPoints[i].TachoChannel != null) {
                            // Readings match a point by order number, or by identifier when the
                            // order number is -1.
                            if ((rd.VibroPoints[i].TachoChannel.Properties.OrderNumer != -1
                                && rd.VibroPoints[i].TachoChannel.Properties.OrderNumer == point.Properties.OrderNumer)
                                || (rd.VibroPoints[i].TachoChannel.Properties.OrderNumer == -1
                                && rd.VibroPoints[i].TachoChannel.Properties.Identifier == point.Properties.Identifier)) {

                                if (!rd.VibroPoints[i].TachoChannel.IsFloatValue) {
                                    isTachoDataValid = false;
                                    // Stopping at the first non-float reading discards the
                                    // readings already collected for this point.
                                    break;
                                }

                                processingItems.Add(rd.VibroPoints[i].TachoChannel);
                            }
                        }
                    }

                    // Example: matching readings 1480, 1500 and 1495.5 give 4475.5 / 3 =
                    // 1491.8333, stored as 1491.83. No matching reading at all also gives NaN.
                    if (isTachoDataValid && processingItems.Count > 0) {
                        double tachoValue = 0;
                        foreach (IParameterChannelData item in processingItems) {
                            tachoValue += item.FloatValue;
                        }

                        tachoValue /= processingItems.Count;

                        spotMachineDataDO.Data[indx].IsHaveData = true;
                        spotMachineDataDO.Data[indx].Value = (float)Math.Round(tachoValue, 2);
                    }
                    else {
                        spotMachineDataDO.Data[indx].IsHaveData = false;
                        spotMachineDataDO.Data[indx].Value = float.NaN;
                    }
                    indx++;
                }
            }
        }

        /// <summary>
        /// Adds empty (NaN) rows for the machine's regime points. The user types those values in
        /// the dialog.
        /// </summary>
        private static void HMDORegimeAdd(Zenledor.VDEConnectivity.IHMMachineDataDO handMadeMachineData, MachineNode machineNode) {
            int indx = handMadeMachineData.Data.Entrys;

            foreach (PointNode pointNode in machineNode.ModelMachine.RegimePoints.PointNodes) {
                if (pointNode != null) {
                    handMadeMachineData.Data[indx].PointId = pointNode.Properties.Identifier;
                    handMadeMachineData.Data[indx].ChannelId = pointNode.ModelPoint.Channels[-1].ChProperties.Identifier;

                    RegimeParameterNode regimeNode = pointNode.ModelPoint.Channels[-1].Signal as RegimeParameterNode;
                    if (regimeNode != null) {
                        handMadeMachineData.Data[indx].ParameterId = regimeNode.ParamProperties.Identifier;
                    }

                    handMadeMachineData.Data[indx].ParameterName = pointNode.ModelPoint.MPointProperties.Name;
                    // Each regime point's signal must be a RegimeParameterNode, because its unit
                    // type is read here without the earlier null check.
                    handMadeMachineData.Data[indx].MeasuredUnits = (int)regimeNode.ParamProperties.UnitType;
                    // Regime values come only from the user in the dialog, so every row starts
                    // without data.
                    handMadeMachineData.Data[indx].IsHaveData = false;
                    handMadeMachineData.Data[indx].Value = float.NaN;

                    indx++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the route's points in the device object from the model. It also records
        /// per-point parameter names and phase flags, which the error report uses later. Points is
        /// cleared first, so an early return leaves the route empty.
        /// </summary>
        private void LoadPointsData(DataSourceTypes dsType, Zenledor.VDEHModel.RouteNode routeNode, IAstdCommon_ObjectRefArray Points) {
            // Keys of channel pairs already sent, each made of the machine, point and channel
            // identifiers joined by spaces.
            List<string> channelsList = new List<string>();
            RefTableDirections RefTDirections = ((ConnectionController)this.m_ConectController).GetReferenceTable().DirectionTypes;

            Points.removeAll();

            PortableDeviceNode routePortableDevice = null;
            uint serNum;
            // The device node is matched by serial number only, while GetRoutesList also compares
            // the device type.
            foreach (KeyValuePair<Guid, PortableDeviceNode> dev in m_portDevicesNode) {
                if (UInt32.TryParse(dev.Value.DeviceProperties.SerialNumber, out serNum) && serNum == m_SerialNumber) {
                    routePortableDevice = dev.Value;
                    break;
                }
            }

            // Without a node Points stays empty, and because the name lists are cleared only
            // further down, a later error report still uses the previous route's names.
            if (routePortableDevice == null) {
                return;
            }

            // Capabilities follow the connected device's type, while dsType comes from the model
            // route.
            DeviceCapabilities capabilities = DevicesCapabilitiesAll.Get((DataSourceTypes)m_DicDevType);

            // For non-plug-and-play sensors, every channel without its own transducer must use the
            // same unit as the device's first transducer. Otherwise the load stops with a message.
            if (capabilities.HasCustomTransducers) {
                // RegularTransducers needs at least one element on this path, because its first
                // transducer is read.
                if (dsType != DataSourceTypes.DEVDALLAS1000 &&
                    !routePortableDevice.DeviceProperties.RegularTransducers[0].Model.IsPlugAndPlay) {
                    UnitTypes sensorUnitType = routePortableDevice.DeviceProperties.RegularTransducers[0].Model.SensorUnitType;
                    // Route points are indexed from 1 to Count inclusive.
                    for (int i = 1; i <= routeNode.RoutePoints.Count; i++) {
                        Zenledor.VDEHModel.RoutePointNode point = routeNode.RoutePoints[i];
                        foreach (Zenledor.VDEHModel.RouteChannelNode channel in point.RouteChannels) {
                            if (channel.ChannelTransducer == null) {
                                UnitTypes unit = UnitTypes.Undefined;
                                // Signals other than Wave and Envelope keep Undefined, which fails
                                // the comparison unless the sensor unit is also Undefined.
                                if (channel.Channel.Signal.SignalType == SignalTypes.Wave) {
                                    unit = ((Zenledor.VDEHModel.WaveNode)channel.Channel.Signal).ParamProperties.UnitType;
                                }
                                else if (channel.Channel.Signal.SignalType == SignalTypes.Envelope) {
                                    unit = ((Zenledor.VDEHModel.EnvelopeNode)channel.Channel.Signal).ParamProperties.UnitType;
                                }

                                if (unit != sensorUnitType) {
                                    MessageBox.Show(ResourceLoaderStr.GetString("LoadRouteError_Reason")
                                        + Environment.NewLine
                                        + ResourceLoaderStr.GetString("LoadRouteError_Recomendation"),
                                        ResourceLoaderStr.GetString("LoadRouteError_Message"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                    // Returning here leaves Points empty and the name lists from
                                    // an earlier call in place.
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // These lists are indexed by route position, so they must be cleared before the points
            // are rebuilt.
            PointsNames.Clear();
            m_NamedPointParams.Clear();
            m_PhasedPointParams.Clear();
            m_SynchroNamedParams.Clear();

            for (int i = 1; i <= routeNode.RoutePoints.Count; i++) {
                Guid pointIdent;
                int pointOrderNum;
                string pointVisibleName;
                Transducer addedSCPointChannelTransducer = null;
                // A single channel with a synchro channel is sent as a paired point. Each pair is
                // sent once: both channel keys are recorded, so a later point using either channel
                // is skipped.
                if (routeNode.RoutePoints[i].RouteChannels.Length == 1 && routeNode.RoutePoints[i].RouteChannels[0].SynchroChannel != null) {
                    string chanKey = routeNode.RoutePoints[i].Point.ParentMachine.Identifier + " " + routeNode.RoutePoints[i].Point.Identifier + " "
                        + routeNode.RoutePoints[i].RouteChannels[0].Channel.Identifier;
                    if (channelsList.Contains(chanKey)) {
                        continue;
                    }
                    else {
                        channelsList.Add(chanKey);
                        chanKey = routeNode.RoutePoints[i].RouteChannels[0].SynchroPoint.ParentMachine.Identifier + " " + routeNode.RoutePoints[i].RouteChannels[0].SynchroPoint.Identifier
                            + " " + routeNode.RoutePoints[i].RouteChannels[0].SynchroChannel.Identifier;

                        channelsList.Add(chanKey);
                    }

                    // A paired point takes the synchro point's identifier and order number, not
                    // those of the route point.
                    pointIdent = routeNode.RoutePoints[i].RouteChannels[0].SynchroPoint.Identifier;
                    pointOrderNum = routeNode.RoutePoints[i].RouteChannels[0].SynchroPoint.Properties.OrderNumer;
                    string dirLongName = RefTDirections.GetDirection(routeNode.RoutePoints[i].RouteChannels[0].SynchroChannel.ChProperties.Direction).NameSymbol;
                    string dirShortName = RefTDirections.GetDirection(routeNode.RoutePoints[i].Point.ModelPoint.Channels[1].ChProperties.Direction).NameSymbol;
                    string synchroChannelName = routeNode.RoutePoints[i].RouteChannels[0].SynchroChannel.ChannelName;
                    // Example: a point named A whose Channels[1] direction symbol is V, paired
                    // with channel B whose direction symbol is H, is shown as "A V + B H".
                    pointVisibleName = routeNode.RoutePoints[i].Point.ModelPoint.MPointProperties.Name
                        + " " + dirShortName + " + "
                        +synchroChannelName + " " + dirLongName;

                    // The synchro channel's transducer is searched across the whole route, because
                    // the synchro channel belongs to another point.
                    addedSCPointChannelTransducer = GetTransduserOfSynchroChannel(routeNode, i);
                }
                else {
                    pointIdent = routeNode.RoutePoints[i].Point.Properties.Identifier;
                    pointOrderNum = routeNode.RoutePoints[i].Point.Properties.OrderNumer;
                    pointVisibleName = routeNode.RoutePoints[i].Point.ModelPoint.MPointProperties.Name;
                }

                AstdDict_RoutePoint astdDictRoutePoint = new AstdDict_RoutePointClass();
                astdDictRoutePoint.SetID(pointIdent);
                // The cast is unchecked, so an order number of -1 is sent as uint.MaxValue.
                astdDictRoutePoint.SetIntID((uint)pointOrderNum);
                astdDictRoutePoint.SetPointName(pointVisibleName);
                // The name is added before the point's data is loaded, so it stays in the list
                // even when LoadPointPropData returns false.
                PointsNames.Add(pointVisibleName);


                // The position in the route is i, starting at 1, even when skipped pairs leave
                // gaps.
                astdDictRoutePoint.SetNumberInRoute((uint)i);
                // The signal type of the first route channel stands for the whole point.
                astdDictRoutePoint.SetSignalType(Convert.ToUInt16(routeNode.RoutePoints[i].RouteChannels[0].Channel.Signal.SignalType));
                // Fresh lists for each point. LoadPointPropData fills them through
                // GetWaveParamCarriers, so they must be added before that call.
                m_PhasedParams = new SortedList<int, bool>();
                m_NamedParams = new SortedList<int, string>();
                m_SynchroParams = new SortedList<int, string>();
                LoadMachinePropData(routeNode.RoutePoints[i].Point, astdDictRoutePoint);
                // Keys are route positions i, unique within one call because the maps were cleared
                // above; skipped pairs leave missing keys.
                m_NamedPointParams.Add(i, m_NamedParams);
                m_PhasedPointParams.Add(i, m_PhasedParams);
                m_SynchroNamedParams.Add(i, m_SynchroParams);
                // Its boolean result is ignored, so a point whose wave could not be loaded is
                // still added below, without point properties.
                LoadPointPropData(dsType, routeNode.RoutePoints[i].Point, routeNode.RoutePoints[i].RouteChannels, addedSCPointChannelTransducer, astdDictRoutePoint, pointVisibleName);
                LoadTransducersPropData(routeNode.RoutePoints[i], addedSCPointChannelTransducer, astdDictRoutePoint);
                LoadShaftPropData(routeNode.RoutePoints[i], astdDictRoutePoint);

                Points.add(astdDictRoutePoint);
            }
            // This happens when no point was added at all, for example for a route with no points.
            if (Points.GetCount() == 0) {
                MessageBox.Show(ResourceLoaderStr.GetString("LoadRouteError_ReasonEmptyRoute"),
                    ResourceLoaderStr.GetString("LoadRouteError_Message"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Returns the transducer assigned to the synchro channel on any point of the route, or
        /// null.
        /// </summary>
        private static Transducer GetTransduserOfSynchroChannel(Zenledor.VDEHModel.RouteNode routeNode, int idxRoutePoint) {
            for (int i = 1; i <= routeNode.RoutePoints.Count; i++) {
                foreach (Zenledor.VDEHModel.RouteChannelNode chN in routeNode.RoutePoints[i].RouteChannels) {
                    // Channels are compared by identifier; the first match returns its transducer,
                    // which may be null even if a later match has one.
                    if (chN.Channel.ChProperties.Identifier == routeNode.RoutePoints[idxRoutePoint].RouteChannels[0].SynchroChannel.ChProperties.Identifier) {
                        return chN.ChannelTransducer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ident gets the short machine ID, while Name and VisibleName both get the machine name.
        /// </summary>
        private static void LoadMachinePropData(PointNode pointNode, IAstdDict_RoutePoint Point) {
            IAstdDict_MachineProp machineProp = new CoAstdDict_MachinePropClass();
            ((IAstdDict_Description)machineProp.Description).Ident = pointNode.ParentMachineModelNode.ParentMachine.ShortMachineId;
            ((IAstdDict_Description)machineProp.Description).Name = pointNode.ParentMachineModelNode.ParentMachine.MachineProperties.Name;
            ((IAstdDict_Description)machineProp.Description).VisibleName = pointNode.ParentMachineModelNode.ParentMachine.MachineProperties.Name;
            Point.SetMachine(machineProp);
        }

        /// <summary>
        /// Returns false as soon as a wave channel fails, and then SetPoint is not called for this
        /// point; envelope channels do not make it fail.
        /// </summary>
        private bool LoadPointPropData(DataSourceTypes dsType, Zenledor.VDEHModel.PointNode pointNode, IList<Zenledor.VDEHModel.RouteChannelNode> routeChannels, Transducer addedSCPointChannelTransducer, IAstdDict_RoutePoint point, string syncroPoint) {

            IAstdDict_PointProp pointProp = new CoAstdDict_PointPropClass();
            ((IAstdDict_Description)pointProp.Description).VisibleName = syncroPoint;
            ((IAstdDict_Description)pointProp.Description).Ident = pointNode.Properties.OrderNumer;
            ((IAstdDict_Description)pointProp.Description).TextCode = string.Format("{{{0}}}", pointNode.Properties.Identifier.ToString());
            pointProp.PointNumber = pointNode.Properties.Number;

            // A synchro channel adds one extra channel after the point's own channels.
            pointProp.Channels = routeChannels.Count + ((routeChannels[0].SynchroChannel == null)? 0:1);
            bool res;
            int i = 1;
            for (; i <= routeChannels.Count; i++) {
                // Direction slots are zero-based while i counts from 1, so channel 1 goes to slot
                // 0.
                pointProp.get_Direction(i - 1).OLE_SetValue((uint)routeChannels[i-1].Channel.ChProperties.Direction);
                if (routeChannels[i - 1].Channel.Signal.SignalType == SignalTypes.Wave) {
                    // Each channel's call receives the first channel's synchro node and a flag
                    // telling whether a synchro channel exists.
                    res = LoadWavePropData(dsType, routeChannels[i - 1].Channel, routeChannels[i - 1].ChannelTransducer, point, routeChannels[0].SynchroChannel, !(routeChannels[0].SynchroChannel == null));
                    if (!res) {
                        return res;
                    }
                }
                else if (routeChannels[i - 1].Channel.Signal.SignalType == SignalTypes.Envelope) {
                    LoadEnvelopePropData(dsType, routeChannels[i - 1].Channel, routeChannels[i - 1].ChannelTransducer, point);
                }
            }
            // Extra channels take the synchro transducer; otherwise they take the device
            // transducer at the same index, or the first one if the index is out of range.
            for (; i <= pointProp.Channels; i++) {
                pointProp.get_Direction(i - 1).OLE_SetValue((uint)(routeChannels[0].SynchroChannel.ChProperties.Direction));
                Transducer trn = addedSCPointChannelTransducer;
                if (trn == null) {
                    int j = i-1;
                    // Example: one channel plus a synchro channel gives j = 1, and a device with
                    // one transducer falls back to index 0. m_Transducers must be set here when no
                    // synchro transducer was found.
                    if (j >= m_Transducers.Length) {
                        j = 0;
                    }
                    trn = m_Transducers[j];
                }
                // A synchro signal that is neither Wave nor Envelope still gets its direction slot
                // but no signal data.
                switch (routeChannels[0].SynchroChannel.Signal.SignalType) {
                    case SignalTypes.Wave:
                        res = LoadWavePropData(dsType, routeChannels[0].SynchroChannel, trn, point, null, !(routeChannels[0].SynchroChannel == null));
                        if (!res) {
                            return res;
                        }
                        break;
                    case SignalTypes.Envelope:
                        LoadEnvelopePropData(dsType, routeChannels[0].SynchroChannel, trn, point);
                        break;
                }
            }
            // The point properties are attached only after all channels have loaded.
            point.SetPoint((object)pointProp);
            return true;
        }

        /// <summary>
        /// Assigns a transducer to each channel in order: the channel's own, then the synchro one
        /// for the extra channel, then a device default.
        /// </summary>
        private void LoadTransducersPropData(Zenledor.VDEHModel.RoutePointNode routePointNode, Transducer addedSCPointChannelTransducer, IAstdDict_RoutePoint Point) {
            // Same channel count as in LoadPointPropData: the route channels plus one when the
            // first has a synchro channel.
            int channelsCounts = routePointNode.RouteChannels.Length + ((routePointNode.RouteChannels[0].SynchroChannel == null) ? 0 : 1);
            for (int i = 0; i < channelsCounts; i++) {
                Transducer trn = addedSCPointChannelTransducer;
                if (i < routePointNode.RouteChannels.Length) {
                    trn = routePointNode.RouteChannels[i].ChannelTransducer;
                }
                if (trn == null) {
                    // A channel without its own transducer takes the device transducer at the same
                    // index, or index 0 past the end; m_Transducers must be set for this.
                    int j = i;
                    if (j >= m_Transducers.Length) {
                        j = 0;
                    }
                    trn = m_Transducers[j];
                }

                IAstdDict_TransducerProp transducerProp = new CoAstdDict_TransducerPropClass();
                InitTransducerProp(transducerProp, trn);
                // Transducer slots are zero-based and match the direction slots set in
                // LoadPointPropData.
                Point.SetTrn(Convert.ToUInt32(i), transducerProp);
            }
        }

        /// <summary>
        /// Only points with a rotation point get a shaft parameter; that point's signal must be a
        /// TachoParameterNode, since its unit is read without a null check.
        /// </summary>
        private static void LoadShaftPropData(Zenledor.VDEHModel.RoutePointNode routePointNode, IAstdDict_RoutePoint Point) {
            if (routePointNode.RotationPoint != null) {
                IAstdDict_ParamProp rotationParam = new CoAstdDict_ParamPropClass();

                ((IAstdDict_Description)rotationParam.Description).Ident = routePointNode.RotationPoint.Properties.OrderNumer;
                ((IAstdDict_Description)rotationParam.Description).TextCode = string.Format("{{{0}}}", routePointNode.RotationPoint.Properties.Identifier.ToString());
                ((IAstdDict_Description)rotationParam.Description).VisibleName = routePointNode.RotationPoint.ModelPoint.MPointProperties.Name;

                TachoParameterNode tachoNode = routePointNode.RotationPoint.ModelPoint.Channels[-1].Signal as TachoParameterNode;

                rotationParam.UnitType.OLE_SetValue((uint)tachoNode.ParamProperties.UnitType);

                Point.SetShaft(rotationParam);
            }
        }

        /// <summary>
        /// Writes the wave settings in SI units, using the transducer's unit when one is given.
        /// Returns false, and shows a message, when an absolute band lies outside the wave's
        /// frequency range.
        /// </summary>
        private bool LoadWavePropData(DataSourceTypes dsType, Zenledor.VDEHModel.ChannelNode channelNode, Transducer transduser, IAstdDict_RoutePoint Point,
                Zenledor.VDEHModel.ChannelNode SynchroChannelNode, bool isSynchoChannelExists) {

            WaveNode waveNode = channelNode.Signal as WaveNode;
            // A channel whose signal is not a WaveNode makes the whole point fail in
            // LoadPointPropData.
            if (waveNode == null) {
                return false;
            }

            // The band check runs before anything is written to Point.
            if (Is_BoundAbsBands_Overstep_BoundWave(waveNode)) {
                string msg = string.Format(ResourceLoaderStr.GetString("LoadRouteError_ChannelDescPrefix"), channelNode.ChannelName) + Environment.NewLine;
                msg += ResourceLoaderStr.GetString("LoadRouteError_ReasonBoundAbsBandOverstepBoundWave") + Environment.NewLine;
                msg += ResourceLoaderStr.GetString("LoadRouteError_RecomendationBoundAbsBandOverstepBoundWave");
                MessageBox.Show(msg, ResourceLoaderStr.GetString("LoadRouteError_Message"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            IAstdDict_WaveProp2 wave = new CoAstdDict_WavePropClass();
            // A transducer's sensor unit takes precedence over the wave's own unit; either goes
            // through ConvertUnitToSI, which throws when no SI unit fits.
            if (transduser == null) {
                ((IAstdDict_SignalProp)wave).UnitType.OLE_SetValue((uint)ConvertUnitToSI(waveNode.WProperties.UnitType));
            }
            else {
                ((IAstdDict_SignalProp)wave).UnitType.OLE_SetValue((uint)ConvertUnitToSI(transduser.Model.SensorUnitType));
            }
            ((IAstdDict_Averaging)wave.Averaging).AverageCount = waveNode.WProperties.AverageNumber;
            ((IAstdDict_Averaging)wave.Averaging).AverageSyncType.OLE_SetValue((uint)waveNode.WProperties.AverageSyncType);
            // Frequencies and the sample count are copied without unit conversion.
            wave.LowFrequency = waveNode.WProperties.LowFrequency;
            wave.HighFrequency = waveNode.WProperties.HighFrequency;
            wave.Samples = waveNode.WProperties.Samples;

            Point.SetWave(wave);
            // These device types receive the full list of parameters. On a paired point, the
            // synchro channel's own call passes no synchro node, and its list is not set because
            // the first channel's call already combined both.
            if (dsType == DataSourceTypes.DEVDALLAS1000 || dsType == DataSourceTypes.VIBROPORTABLE4200 || dsType == DataSourceTypes.SPECTRAL4200) {
                if (SynchroChannelNode != null) {
                    WaveNode synchroWN = SynchroChannelNode.Signal as WaveNode;
                    PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray paramCarriersAdd = GetWaveParamCarriers(waveNode, synchroWN);
                    paramCarriersAdd.GetCount();
                    Point.SetBand(paramCarriersAdd);
                }
                else {

                    PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray paramCarriersAdd = GetWaveParamCarriers(waveNode, null);
                    paramCarriersAdd.GetCount();
                    if (!isSynchoChannelExists) {
                        Point.SetBand(paramCarriersAdd);
                    }
                }
            }
            else {
                // Other device types get a single parameter chosen by SetWaveBandForPoint.
                SetWaveBandForPoint(dsType, Point, waveNode);
            }
            return true;
        }

        /// <summary>
        /// Collects the non-calculated bands and parameters of a wave, ordered by order number.
        /// Synchro-channel entries get keys offset by the running count so that they follow the
        /// main ones. Names and phase flags are recorded for the error report.
        /// </summary>
        private PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray GetWaveParamCarriers(WaveNode waveNode, WaveNode synchroWaveNode) {

            // Keyed by order number, so the final array is in ascending order whatever the order
            // of Bands.
            SortedList<int, IAstdDict_Band> carriersArrayForWave = new SortedList<int, IAstdDict_Band>();
            int paramsCount = 0;

            IAstdDict_Band band;
            int ordNum;
            bool isPhased;

            foreach (KeyValuePair<Guid, BandNode> item in waveNode.Bands) {
                if (!item.Value.BProperties.IsCalculated) {
                    ordNum = item.Value.BProperties.OrderNumer;
                    // The first band with a given order number keeps the name and phase flag;
                    // HorRelative and VertRelative bands count as phased.
                    if (!m_NamedParams.ContainsKey(ordNum)) {
                        m_NamedParams.Add(ordNum, item.Value.ParameterName);
                        isPhased = false;
                        if (item.Value.BProperties.BandType.Equals(BandTypes.HorRelative) || item.Value.BProperties.BandType.Equals(BandTypes.VertRelative)) {
                            isPhased = true;
                        }
                        if (!m_PhasedParams.ContainsKey(ordNum)) {
                            m_PhasedParams.Add(ordNum, isPhased);
                        }
                    }
                    else {
                        // A repeated order number goes to the synchro list. SortedList.Add throws
                        // if that list already has the key.
                        m_SynchroParams.Add(ordNum, item.Value.ParameterName);
                    }
                    LoadParamBand(item.Value, ordNum, (uint)item.Value.BProperties.BandType, out band);
                    paramsCount++;
                    // SortedList.Add throws ArgumentException when the order number is already
                    // present, so two non-calculated entries with one order number in a wave abort
                    // the load; GetRouteInfo then shows the message and returns null.
                    carriersArrayForWave.Add(ordNum, band);

                }
            }

            // Calculated-parameter carriers get names but no phase flags.
            foreach (CalcParameterNode item in waveNode.CalcParamNodes) {
                if (!item.ParamProperties.IsCalculated) {
                    ordNum = item.ParamProperties.OrderNumer;
                    if (!m_NamedParams.ContainsKey(ordNum)) {
                        m_NamedParams.Add(ordNum, item.ParameterName);
                    }
                    else {
                        m_SynchroParams.Add(ordNum, item.ParameterName);
                    }
                    LoadParam(item, ordNum, out band);
                    carriersArrayForWave.Add(ordNum, band);
                    paramsCount++;
                }

            }
            // Synchro entries are keyed by order number plus the running count. Example: with 3
            // main entries, synchro orders 1 and 2 get keys 4 and 6, since the count rises to 4
            // after the first.
            if (synchroWaveNode != null) {
                foreach (KeyValuePair<Guid, BandNode> item in synchroWaveNode.Bands) {
                    if (!item.Value.BProperties.IsCalculated) {

                        ordNum = item.Value.BProperties.OrderNumer;
                        LoadParamBand(item.Value, ordNum, (uint)item.Value.BProperties.BandType, out band);
                        // Example: with 3 main parameters, a synchro parameter with order 1 gets
                        // key 4, and the count rises to 4.
                        if (!carriersArrayForWave.ContainsKey(ordNum + paramsCount)) {
                            isPhased = false;
                            if (item.Value.BProperties.BandType.Equals(BandTypes.HorRelative) || item.Value.BProperties.BandType.Equals(BandTypes.VertRelative)) {
                                isPhased = true;
                            }
                            if (!m_PhasedParams.ContainsKey(ordNum + paramsCount)) {
                                m_PhasedParams.Add(ordNum + paramsCount, isPhased);
                            }
                            m_NamedParams.Add(ordNum + paramsCount, item.Value.ParameterName);
                            carriersArrayForWave.Add(ordNum + paramsCount, band);
                            paramsCount++;
                        }
                    }
                }

                foreach (CalcParameterNode item in synchroWaveNode.CalcParamNodes) {
                    if (!item.ParamProperties.IsCalculated) {

                        ordNum = item.ParamProperties.OrderNumer;
                        LoadParam(item, ordNum, out band);
                        // An entry whose shifted key is already taken is dropped and the count
                        // does not rise, although its band was built above.
                        if (!carriersArrayForWave.ContainsKey(ordNum + paramsCount)) {
                            m_NamedParams.Add(ordNum + paramsCount, item.ParameterName);
                            carriersArrayForWave.Add(ordNum + paramsCount, band);
                            paramsCount++;
                        }
                    }
                }
            }

            PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray paramCarriers = new PDObjects_AstdDataObjectsLib.AstdCommon_ObjectRefArray_DOClass();
            foreach (KeyValuePair<int, IAstdDict_Band> item in carriersArrayForWave) {
                paramCarriers.add(item.Value);
            }
            return paramCarriers;
        }

        /// <summary>
        /// Other devices take a single parameter. For these, the first full-range absolute band is
        /// used, compared within Eps of the wave limits. 4200-type devices prefer the phase or RMS
        /// parameter with the lower order number and fall back to that band.
        /// </summary>
        private void SetWaveBandForPoint(DataSourceTypes dsType, IAstdDict_RoutePoint Point, WaveNode waveNode) {
            IAstdDict_Band b;
            // Int32.MaxValue stands for no band found, so any calculated parameter's order number
            // compares lower below.
            int bandOrderNumber = Int32.MaxValue;

            BandNode firstOrderHighBWBand = null;
            foreach (KeyValuePair<Guid, BandNode> item in waveNode.Bands) {
                if (item.Value.BProperties.BandType == BandTypes.RelAbs
                    && Math.Abs(item.Value.BProperties.LowBandRange - waveNode.WProperties.LowFrequency) < Eps
                    && Math.Abs(item.Value.BProperties.HighBandRange - waveNode.WProperties.HighFrequency) < Eps
                    && !item.Value.BProperties.IsCalculated) {

                    // Among full-range absolute bands the lowest order number wins. Example: for a
                    // wave 10–1000, bands 10.05–999.95 (order 4) and 10–1000 (order 2) both match,
                    // and order 2 is chosen.
                    if (firstOrderHighBWBand == null || item.Value.BProperties.OrderNumer < firstOrderHighBWBand.BProperties.OrderNumer) {
                        firstOrderHighBWBand = item.Value;
                    }
                }
            }
            if (firstOrderHighBWBand != null) {
                bandOrderNumber = firstOrderHighBWBand.BProperties.OrderNumer;
            }

            // Device types other than the 4200 types send the band at once; without a band they
            // fall through the switch and get no band.
            if (firstOrderHighBWBand != null
                && dsType != DataSourceTypes.SPECTRAL4200 && dsType != DataSourceTypes.VIBROPORTABLE4200) {

                LoadParamBand(firstOrderHighBWBand, bandOrderNumber, (uint)BandTypes.RelAbs, out b);
                Point.SetBand(b);
                return;
            }

            switch (dsType) {
                case DataSourceTypes.SPECTRAL4200:
                case DataSourceTypes.VIBROPORTABLE4200:
                    CalcParameterNode calcParam = null;
                    UniqueCalcParameterNode synPhaseCP = waveNode.CalcParamNode(ValueTypes.ASPhase);
                    // Example: band order 5, phase order 3 and RMS order 2: phase replaces the
                    // band, then RMS replaces phase, and RMS is sent with order 2.
                    if (synPhaseCP != null && (!synPhaseCP.ParamProperties.IsCalculated) && synPhaseCP.ParamProperties.OrderNumer < bandOrderNumber) {
                        calcParam = synPhaseCP;
                        bandOrderNumber = (calcParam.ParamProperties).OrderNumer;
                    }
                    UniqueCalcParameterNode rmsCP = waveNode.CalcParamNode(ValueTypes.ASRMS);
                    if (rmsCP != null && (!rmsCP.ParamProperties.IsCalculated) && rmsCP.ParamProperties.OrderNumer < bandOrderNumber) {
                        calcParam = rmsCP;
                        bandOrderNumber = (calcParam.ParamProperties).OrderNumer;
                    }
                    if (calcParam != null) {
                        LoadParam(calcParam, bandOrderNumber, out b);
                        Point.SetBand(b);
                    }
                    else if (firstOrderHighBWBand != null) {
                        // The band keeps its own order number here, because bandOrderNumber
                        // changes only when a parameter is chosen.
                        LoadParamBand(firstOrderHighBWBand, bandOrderNumber, (uint)BandTypes.RelAbs, out b);
                        Point.SetBand(b);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends envelope settings the way LoadWavePropData sends wave settings, but without the
        /// band-range check and without a result; a transducer's unit again overrides the
        /// envelope's own.
        /// </summary>
        private void LoadEnvelopePropData(DataSourceTypes dsType, Zenledor.VDEHModel.ChannelNode channelNode, Transducer transduser, IAstdDict_RoutePoint Point) {

            // A signal that is not an EnvelopeNode adds nothing and reports no failure.
            EnvelopeNode envelopeNode = channelNode.Signal as EnvelopeNode;
            if (envelopeNode == null) {
                return;
            }

            IAstdDict_WaveProp2 wave = new CoAstdDict_WavePropClass();
            if (transduser == null) {
                ((IAstdDict_SignalProp)wave).UnitType.OLE_SetValue((uint)ConvertUnitToSI(envelopeNode.EnvelopeProperties.UnitType));
            }
            else {
                ((IAstdDict_SignalProp)wave).UnitType.OLE_SetValue((uint)ConvertUnitToSI(transduser.Model.SensorUnitType));
            }
            ((IAstdDict_Averaging)wave.Averaging).AverageCount = envelopeNode.EnvelopeProperties.AverageNumber;
            ((IAstdDict_Averaging)wave.Averaging).AverageSyncType.OLE_SetValue((uint)envelopeNode.EnvelopeProperties.AverageSyncType);
            wave.LowFrequency = envelopeNode.EnvelopeProperties.LowFrequency;
            wave.HighFrequency = envelopeNode.EnvelopeProperties.HighFrequency;
            wave.Samples = envelopeNode.EnvelopeProperties.Samples;

            Point.SetWave((object)wave);

            // Only DEVDALLAS1000 receives the carrier list; unlike for waves, the 4200 types get
            // only the crest parameter.
            if (dsType == DataSourceTypes.DEVDALLAS1000) {
                Point.SetBand(GetEnvelopeParamCarriers(envelopeNode));
            }
            else {
                SetEnvelopeBandForPoint(dsType, Point, envelopeNode);
            }
        }

        /// <summary>
        /// Only the crest parameter is sent, and only when it is not calculated.
        /// </summary>
        private void SetEnvelopeBandForPoint(DataSourceTypes dsType, IAstdDict_RoutePoint Point, EnvelopeNode envelopeNode) {
            // A missing or calculated crest leaves the point without a band for this envelope.
            if (envelopeNode.Crest != null && !envelopeNode.Crest.ParamProperties.IsCalculated) {
                IAstdDict_Band b;
                LoadParam(envelopeNode.Crest, envelopeNode.Crest.ParamProperties.OrderNumer, out b);
                Point.SetBand((object)b);
                return;
            }
        }

        /// <summary>
        /// Collects only the crest parameter, and unlike SetEnvelopeBandForPoint it sends the crest
        /// even when calculated; with no crest the array is empty.
        /// </summary>
        private PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray GetEnvelopeParamCarriers(EnvelopeNode envelopeNode) {
            SortedList<int, IAstdDict_Band> carriersArrayForWave = new SortedList<int, IAstdDict_Band>();
            List<CalcParameterNode> envelopeParamCarriers = new List<CalcParameterNode>();

            this.AddIfExistParam(envelopeParamCarriers, envelopeNode.Crest);

            IAstdDict_Band band;
            int ordNum;
            foreach (CalcParameterNode param in envelopeParamCarriers) {
                ordNum = param.ParamProperties.OrderNumer;
                LoadParam(param, ordNum, out band);
                carriersArrayForWave.Add(ordNum, band);
                // The name is recorded for the error report only if no entry with that order
                // number exists yet.
                if (!m_NamedParams.ContainsKey(ordNum)) {
                    m_NamedParams.Add(ordNum, param.ParameterName);
                }
            }

            PDObjects_AstdDataObjectsLib.IAstdCommon_ObjectRefArray paramCarriers = new PDObjects_AstdDataObjectsLib.AstdCommon_ObjectRefArray_DOClass();

            foreach (KeyValuePair<int, IAstdDict_Band> item in carriersArrayForWave) {
                paramCarriers.add(item.Value);
            }

            return paramCarriers;
        }
        private void AddIfExistParam(List<CalcParameterNode> paramNodeCollection, CalcParameterNode node) {
            if (node != null) {
                paramNodeCollection.Add(node);
            }
        }

        /// <summary>
        /// Builds a band for a calculated parameter. Value types not listed keep band type 0. Alarm
        /// and warning levels come only from the main region and are converted to the unit sent.
        /// </summary>
        private void LoadParam(CalcParameterNode parameter,
                int ParamOrderNum, out IAstdDict_Band band) {

            IAstdDict_RegionProp regionProp = null;
            band = new CoAstdDict_BandClass();
            band.BandProperties = new CoAstdDict_BandPropClass();
            // Value types other than RMS, Phase and DirectValue keep band type 0.
            uint bandType = 0;
            switch (parameter.ParamProperties.ParameterValueType) {
                case ValueTypes.ASRMS:
                    bandType = (uint)BandTypes.RMS;
                    break;
                case ValueTypes.ASPhase:
                    bandType = (uint)BandTypes.Phase;
                    break;
                case ValueTypes.ASDirectValue:
                    bandType = (uint)BandTypes.DirectValue;
                    break;
            }

            ((IAstdDict_BandProp)band.BandProperties).BandType.OLE_SetValue(bandType);

            ((IAstdDict_BandProp)band.BandProperties).ValueType.OLE_SetValue((uint)parameter.ParamProperties.ParameterValueType);

            ((IAstdDict_BandProp)band.BandProperties).OrderNumber = ParamOrderNum;

            // The band's unit is the SI unit from ConvertUnitToSI, and the alarm levels below are
            // converted into this same unit.
            UnitTypes ConvertUnitsTo = this.ConvertUnitToSI(parameter.ParamProperties.UnitType);

            ((IAstdDict_BandProp)band.BandProperties).UnitType.OLE_SetValue((uint)ConvertUnitsTo);

            // Without a main region the band carries no region properties.
            if (parameter.ParamRegions[ParamRegionTypes.Main] == null) {
                return;
            }
            float val;
            if (parameter.ParamRegions[ParamRegionTypes.Main].PRProperties.HaveHighAlarmLevel) {
                ConvertValueToSI(parameter.ParamProperties.UnitType, ConvertUnitsTo, parameter.ParamRegions[ParamRegionTypes.Main].PRProperties.HighAlarmLevel, out val);
                regionProp = new CoAstdDict_RegionPropClass();
                regionProp.HighAlarmLevel = val;
            }
            if (parameter.ParamRegions[ParamRegionTypes.Main].PRProperties.HaveHighWarningLevel) {
                ConvertValueToSI(parameter.ParamProperties.UnitType, ConvertUnitsTo, parameter.ParamRegions[ParamRegionTypes.Main].PRProperties.HighWarningLevel, out val);
                if (regionProp == null)
                    regionProp = new CoAstdDict_RegionPropClass();
                regionProp.HighWarningLevel = val;
            }

            // Region properties are attached only when at least one of the two levels exists.
            if (regionProp != null) {
                band.RegionProperties = (object)regionProp;
            }
        }

        /// <summary>
        /// Builds a band from a model band, converting its limits. Relative bands also carry the
        /// multiplier as their central frequency.
        /// </summary>
        private void LoadParamBand(BandNode sourceBand,
            int ParamOrderNum, uint bandType, out IAstdDict_Band band) {

            band = new CoAstdDict_BandClass();
            band.BandProperties = new CoAstdDict_BandPropClass();
            IAstdDict_RegionProp regionProp = null;
            ((IAstdDict_BandProp)band.BandProperties).BandType.OLE_SetValue(bandType);

            ((IAstdDict_BandProp)band.BandProperties).ValueType.OLE_SetValue((uint)sourceBand.BProperties.ParameterValueType);
            // Relative bands also carry the multiplier in the central-frequency fields.
            if (this.IsReativeBand(sourceBand)) {
                RelBandProperties rbp = (RelBandProperties)sourceBand.BProperties;
                ((IAstdDict_BandProp)band.BandProperties).CentralFreqType.OLE_SetValue((uint)3);
                ((IAstdDict_BandProp)band.BandProperties).CentralFreqValue = rbp.Multiplier;
            }

            ((IAstdDict_BandProp)band.BandProperties).OrderNumber = ParamOrderNum;
            ((IAstdDict_BandProp)band.BandProperties).LowBandRange = sourceBand.BProperties.LowBandRange;
            ((IAstdDict_BandProp)band.BandProperties).HighBandRange = sourceBand.BProperties.HighBandRange;

            // The unit comes from ParamProperties, while the value type above comes from
            // BProperties.
            UnitTypes ConvertUnitsTo = this.ConvertUnitToSI(sourceBand.ParamProperties.UnitType);
            ((IAstdDict_BandProp)band.BandProperties).UnitType.OLE_SetValue((uint)ConvertUnitsTo);


            if (sourceBand.ParamRegions[ParamRegionTypes.Main] == null) {
                return;
            }
            float val;
            if (sourceBand.ParamRegions[ParamRegionTypes.Main].PRProperties.HaveHighAlarmLevel) {
                ConvertValueToSI(sourceBand.ParamProperties.UnitType, ConvertUnitsTo, sourceBand.ParamRegions[ParamRegionTypes.Main].PRProperties.HighAlarmLevel, out val);
                regionProp = new CoAstdDict_RegionPropClass();
                regionProp.HighAlarmLevel = val;
            }
            if (sourceBand.ParamRegions[ParamRegionTypes.Main].PRProperties.HaveHighWarningLevel) {
                ConvertValueToSI(sourceBand.ParamProperties.UnitType, ConvertUnitsTo, sourceBand.ParamRegions[ParamRegionTypes.Main].PRProperties.HighWarningLevel, out val);
                if (regionProp == null)
                    regionProp = new CoAstdDict_RegionPropClass();
                regionProp.HighWarningLevel = val;
            }

            if (regionProp != null) {
                band.RegionProperties = (object)regionProp;
            }
        }

        /// <summary>
        /// In SI notation, or when the units are equal, the value is left as it is. Otherwise a
        /// failed conversion throws.
        /// </summary>
        private void ConvertValueToSI(UnitTypes inValueUnit, UnitTypes outValueUnit, float inValue, out float outValue) {
            outValue = inValue;
            // In SI notation ConvertUnitToSI also returns the input unit, so both helpers agree
            // that no conversion takes place.
            if (m_CurrentNotation == CalcNotations.SI) {
                return;
            }

            if (inValueUnit == outValueUnit) {
                return;
            }
            // Any non-zero return code from the wrapper throws with the localized unit error.
            int iRes = VdeMath.FunctionCallWrapper.ConvertUnitValue(inValue, (int)inValueUnit, (int)outValueUnit, out outValue);
            if (iRes != S_OK) {
                throw new Exception(ResourceLoaderStr.GetString("statusError_UnitIsNotConverted"));
            }
        }

        /// <summary>
        /// Returns the input unit when the notation is SI or the unit is already SI. Otherwise it
        /// returns the first SI unit that it converts to and that shares a unit group with it,
        /// excluding the force/acceleration group, and throws when there is none.
        /// </summary>
        private UnitTypes ConvertUnitToSI(UnitTypes inUnit) {
            UnitTypes outUnit = inUnit;

            List<UnitTypes> units = null;

            // The input's unit groups are fetched first, even when SI notation returns the unit
            // right away.
            VDEFacade.RefTableUnitGroup[] ParamRTUCollection = m_RefTableUnits.GetUnitGroups(inUnit);
            if (m_CurrentNotation == CalcNotations.SI) return outUnit;

            if (!m_RefTableUnits.IsUnitNotation(CalcNotations.SI, inUnit)) {
                // Candidates are tried in the order the reference table lists them, and the first
                // SI unit with a shared group wins.
                m_RefTableUnits.ListOfConvertableUnits(inUnit, out units);
                for (int i = 0; i < units.Count; i++) {
                    if (m_RefTableUnits.IsUnitNotation(CalcNotations.SI, units[i])) {
                        UnitTypes convertableUnitType = units[i];
                        VDEFacade.RefTableUnitGroup[] ConvertableUnitRTUs = m_RefTableUnits.GetUnitGroups(convertableUnitType);
                        for (int j = 0; j < ConvertableUnitRTUs.Length; j++) {
                            foreach (VDEFacade.RefTableUnitGroup uRTUG in ParamRTUCollection) {
                                // A shared force/acceleration group alone does not count, so such
                                // a unit needs another shared group or the method throws below.
                                if (ConvertableUnitRTUs[j].GroupId == uRTUG.GroupId && ConvertableUnitRTUs[j].GroupId != UnitGroups.ug_forceValueAccel) {
                                    outUnit = units[i];
                                    return outUnit;
                                }
                            }
                        }
                    }
                }
                throw new Exception(ResourceLoaderStr.GetString("statusError_NoUnitsToCovertTo"));
            }

            return outUnit;
        }

        private void InitTransducerProp(IAstdDict_TransducerProp trnProp, Transducer trs) {
            float outValue;
            UnitTypes outUnit = ConvertUnitToSI(trs.Model.SensorUnitType);

            // Sensitivity is inverted before conversion, because a per-unit factor converts the
            // other way. For example, 100 mV/g becomes 1/(converted 0.01).
            ConvertValueToSI(trs.Model.SensorUnitType, outUnit, 1.0f / trs.Sensitivity, out outValue);
            // Inverting again gives the sensitivity in the converted unit. In SI notation a
            // sensitivity of 0 gives 1/0 = infinity, passed through unchanged, and 1/infinity = 0
            // is stored.
            trnProp.Sensivity = 1.0f / outValue;

            // For Accel_Acom sensors the output unit comes from the sensitivity unit; for others
            // it is the sensor unit's SI unit computed again.
            if (trs.Model.SensorUnitType.Equals(UnitTypes.Accel_Acom)) {
                outUnit = ConvertUnitToSI(trs.Model.SensitivityUnitType);
            }
            else {
                outUnit = ConvertUnitToSI(trs.Model.SensorUnitType);
            }

            // The offset is converted from the sensitivity unit, and the unit written below is the
            // one chosen in the branch above, not the one used for sensitivity.
            ConvertValueToSI(trs.Model.SensitivityUnitType, outUnit, trs.Offset, out outValue);
            trnProp.Displacement = outValue;

            trnProp.UnitType.OLE_SetValue((uint)outUnit);
        }

        /// <summary>
        /// Looks up the text by resource key and shows it under the localized information caption.
        /// </summary>
        private void showInfoMessage(string resStr) {
            MessageBox.Show(ResourceLoaderStr.GetString(resStr), ResourceLoaderStr.GetString("InformationText"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }
        #region for BandNode or RelBandNode
        /// <summary>
        /// Определяет относительная ли полоса или дополнительная (с "." или без).
        /// </summary>
        /// <returns>
        /// True - относительная любой разновидностью.
        /// False - нет.
        /// </returns>
        private bool IsReativeBand(BandNode node) {
            // HorRelative and VertRelative are the only relative types; GetWaveParamCarriers uses
            // the same pair to set phase flags.
            return BandTypes.HorRelative == node.BProperties.BandType || BandTypes.VertRelative == node.BProperties.BandType;
        }
        #endregion

        #region for WaveNode
        /// <summary>
        /// True when any non-calculated absolute band extends below or above the wave's frequency
        /// range.
        /// </summary>
        private bool Is_BoundAbsBands_Overstep_BoundWave(WaveNode waveNode) {
            foreach (KeyValuePair<Guid, BandNode> item in waveNode.Bands) {
                if (item.Value.BProperties.IsCalculated == false && item.Value.BProperties.BandType == BandTypes.RelAbs) {
                    float waveFrequenceLow = waveNode.WProperties.LowFrequency;
                    float waveFrequenceHigh = waveNode.WProperties.HighFrequency;
                    float bandFrequenceLow = item.Value.BProperties.LowBandRange;
                    float bandFrequenceHigh = item.Value.BProperties.HighBandRange;
                    // The comparison is strict and uses no Eps. Example: for a wave 10–1000, a
                    // band 10–1000.05 oversteps, while 10–1000 exactly does not.
                    if (bandFrequenceLow < waveFrequenceLow || bandFrequenceHigh > waveFrequenceHigh) {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Passed to BeforeLoadRoutes. LastKnownProgramVersion starts at uint.MaxValue, which means
        /// unknown.
        /// </summary>
        public class RoutesArgs : EventArgs {
            /// <summary>
            /// Identity fields are readonly; handlers answer only through SetDeviceConfigInfo and
            /// LastKnownProgramVersion.
            /// </summary>
            public readonly StructNode Node;
            public readonly DataSourceTypes DeviceType;
            public readonly uint ProgramVersion;
            public readonly uint SerialNumber;
            /// <summary>
            /// Stays null unless a handler calls SetDeviceConfigInfo; GetRoutesList then works with
            /// whatever array is here.
            /// </summary>
            private AstdDict_PortableDeviceRouteList[] m_DeviceConfigInfo;
            /// <summary>
            /// A public field that handlers may raise; GetRoutesList compares it with the version
            /// reported by the device.
            /// </summary>
            public uint LastKnownProgramVersion;

            public AstdDict_PortableDeviceRouteList[] DeviceConfigInfo {
                get { return m_DeviceConfigInfo; }
            }

            public RoutesArgs(StructNode node, DataSourceTypes deviceType, uint programVersion, uint serialNumber) {
                Node = node;
                DeviceType = deviceType;
                ProgramVersion = programVersion;
                SerialNumber = serialNumber;
                m_DeviceConfigInfo = null;
                LastKnownProgramVersion = uint.MaxValue;
            }

            /// <summary>
            /// Stores the array reference as given; the last call made before the event returns is
            /// the one GetRoutesList uses.
            /// </summary>
            public void SetDeviceConfigInfo(AstdDict_PortableDeviceRouteList[] deviceConfigInfo) {
                m_DeviceConfigInfo = deviceConfigInfo;
            }
        }
    }
}
