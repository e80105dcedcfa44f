/*
 * Wraps the remote structure-configuration service in a client-side controller, and passes itself
 * to node factories as their controller. Through it callers read and change element and machine
 * models, devices, organisations, plants, workshops, divisions, machines, routes, transducers,
 * recommendations and formulas. Most calls are synchronous: a connection check, one remote call,
 * and any exception routed to the connection controller, with an empty or default value as the
 * fallback. Point sets, monitoring formulas, formula tests and the database read run on a worker
 * thread while a modal progress form is open. m_ShownEvent holds each worker back until the form
 * is shown, and the worker reports completion through the form's state and m_LastException, which
 * the caller checks after joining the thread. Disconnection clears the remote reference and
 * reconnection re-reads it, so null-checked calls return defaults while disconnected.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using System.Threading;
using Zenledor.ASTDMessages;

namespace Zenledor.VDEHModel
{
	/// <summary>
	/// Dispose detaches the instance from the connection controller's events and from the cancel
	/// event. Until it is called, reconnects keep replacing the remote reference held here.
	/// </summary>
	public class VDEStructureConfigController : StructureConfigController , IDisposable
	{
		#region Members
		/// <summary>
		/// Fetched from the connection controller in the constructor and exposed through RefTbl;
		/// Dispose sets it to null.
		/// </summary>
		RefTable m_RefTbl;
		readonly ClientMode m_CMode;
		readonly CurrentStructure m_CStructure;
		/// <summary>
		/// Cast from the controller's RemoteType. It is not readonly because ServerDisconnected
		/// clears it and ServerConnected replaces it, and the null checks throughout turn calls
		/// made while it is null into no-ops that return defaults.
		/// </summary>
		IVDEStructureConfig m_StructureConfig;
		/// <summary>
		/// The same RemoteType object typed as the facade interface. It is readonly,
		/// ServerConnected does not refresh it, and only GetElementModelsList uses it.
		/// </summary>
		readonly IFacadeStructureConfig m_FacadeConfig;
		readonly VDEConnectionController m_ConnController;
		/// <summary>
		/// Error from the latest threaded operation. Worker threads write it, and so does
		/// OperationStateChanged when the server reports a finalised operation. The calling thread
		/// reads it after Join, either through CheckLastException or by rethrowing it in
		/// GetDatabase.
		/// </summary>
		Exception m_LastException;
		/// <summary>
		/// Lock taken only by OperationStateChanged while it updates the progress form and
		/// m_LastException together.
		/// </summary>
		readonly object m_SyncThis = new object();
		/// <summary>
		/// Starts signalled, so a WaitOne that is not preceded by a Reset passes at once. The
		/// threaded calls reset it before starting a worker, a form's Shown handler sets it, and
		/// the worker waits on it so its remote call begins only once the dialog is on screen.
		/// </summary>
		readonly EventWaitHandle m_ShownEvent = new EventWaitHandle(true, EventResetMode.ManualReset);
		// Form for indication of operation progress 
		readonly ProgressForm m_ProgressForm;
		/// <summary>
		/// Indeterminate-progress form, used only by GetDatabase and its worker; its Shown event
		/// also sets m_ShownEvent.
		/// </summary>
		readonly ProgressFormMarquee m_ProgressFormMarquee;
		/// <summary>
		/// Cached element model tree returned by GetElementModelsList; this class never clears it
		/// once it is set.
		/// </summary>
		ElementModelsNode m_ElementModels;
		/// <summary>
		/// Cached machine model tree. GetMachineModelsList stores its result here even when that
		/// result is null, so a failed fetch is retried on the next call.
		/// </summary>
		MachineModelsNode m_MachineModels;
		/// <summary>
		/// Written by the database worker thread and read by GetDatabase after Join.
		/// </summary>
		DBPropertiesDO m_DatabaseProps;
		/// <summary>
		/// Set by the percent form's cancel handler and reset at the start of each formula test,
		/// which returns it through its out parameter.
		/// </summary>
		bool m_OperationIsCanceled;
		/// <summary>
		/// One dispatcher per controller instance, shared with other classes in the assembly
		/// through DDispatcher.
		/// </summary>
		readonly DataDispatcher m_DDispatcher = new DataDispatcher();
		#endregion
		#region Private methods
		private void CheckLastException(string opName)
		{
			// Passes the worker's recorded error, which is null when the operation succeeded, to
			// the connection controller with the localised operation name; CheckException decides
			// what happens next.
			m_ConnController.CheckException(m_LastException, opName);
		}

		/// <summary>
		/// Indicates that the operation is done.
		/// </summary>
		private void OperationDone()
		{
			// Marks the percent progress form as closable. Worker threads call this on both
			// success and failure, so the modal dialog the caller opened can end and the caller's
			// Join can proceed.
			if (m_ProgressForm != null)
				m_ProgressForm.State = OperationStateInProgressForm.CanClose;
		}
		#endregion

		public VDEStructureConfigController(VDEConnectionController ccontroller, ClientMode cmode, CurrentStructure cstructure)
			: base(ccontroller)
		{
			// Both references come from the same RemoteType object; this cast throws
			// InvalidCastException if that object does not implement IVDEStructureConfig.
			m_StructureConfig =  (IVDEStructureConfig) (ccontroller.RemoteType);
			m_FacadeConfig = ccontroller.RemoteType;
			m_ConnController = ccontroller;
			m_RefTbl = m_ConnController.GetReferenceTable();
			// These subscriptions let the instance drop its remote reference on disconnect and
			// take the new one on reconnect; Dispose removes them.
			ccontroller.Disconnected += new VDEConnectionController.DisconnectedEventHandler(ServerDisconnected);
			ccontroller.Connected += new VDEConnectionController.ConnectedEventHandler(ServerConnected);

			// Create form for operation progress indication
			m_ProgressForm = new ProgressForm(false);
			// Each form's Shown event releases m_ShownEvent, which is how a waiting worker thread
			// learns that its dialog is visible.
			m_ProgressForm.Shown += new EventHandler(ShownHandler);
			m_ProgressFormMarquee = new ProgressFormMarquee(false);
			m_ProgressFormMarquee.Shown += new EventHandler(ProgressFormShownHandler);
			// Cancellation is wired only on the percent form, and the formula tests are the only
			// operations here that enable its cancel option.
			m_ProgressForm.OperationCanceled += new EventHandler(ProgressForm_OperationCanceled);
			m_CMode = cmode;
			m_CStructure = cstructure;
		}

		private void ShowDialog(string OperatioName)
		{
			// Clears the progress and activity left by a previous operation, then opens the form
			// modally over the connection controller's dialog owner; the call returns when the
			// form closes.
			if (m_ProgressForm != null)
			{
				m_ProgressForm.Operation = OperatioName;
				m_ProgressForm.Progress = 0;
				m_ProgressForm.Activity = "";
				m_ProgressForm.ShowDialog(m_ConnController.DialogOwner);
			}
		}


		private void ShowProgressFormMarquee(string OperatioName)
		{
			// The operation name serves as both the title and the activity text. The form is
			// marked closable only through HideProgressForm, called from the database worker.
			m_ProgressFormMarquee.Operation = OperatioName;
			m_ProgressFormMarquee.Activity = OperatioName;
			m_ProgressFormMarquee.ShowDialog(m_ConnController.DialogOwner);
		}


		private void HideProgressForm()
		{
			// Counterpart of OperationDone for the marquee form, called by the database worker
			// after its remote read has finished or failed.
			if (m_ProgressFormMarquee != null)
			{
				m_ProgressFormMarquee.State = OperationStateInProgressForm.CanClose;
			}
		}


		/// <summary>
		/// Shown event handler.
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event data</param>
		private void ProgressFormShownHandler(object sender, EventArgs e)
		{
			// Releases the worker waiting in ThreadGetDatabase once the marquee form is on screen.
			m_ShownEvent.Set();
		}

		#region Calls to configuration WEB service
        public ElementModelsNode GetElementModelsList(Guid elementModelID)
		{
            // The cache is consulted before the connection check, so a cached tree is returned
            // even while disconnected. It is also returned whatever elementModelID is passed.
            if (m_ElementModels != null)
            {
                return m_ElementModels;
            }
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetElementModelList"));
            ElementModelsNode result = null;
			try
			{
                // Uses the facade reference, which disconnection does not clear. A null here
                // returns without caching, so a later call tries again.
                if (m_FacadeConfig == null)
                    return null;
                ElementModelDO[] serialized = m_FacadeConfig.GetElementModelsList(elementModelID);
                
                // Builds the tree from the serialised array with this controller in the factory
                // settings. The node is cached only when both the remote call and the factory
                // succeed.
                result = ElementModelsNode.NodeFactory(
					new FactoryStruct() { Controller = this, CMode = m_CMode, CurStructure = m_CStructure, CurrentNodeDispatcher = null },
					serialized);
                m_ElementModels = result;
                return result;
                
			}
			catch(Exception ex)
			{
				// If CheckException returns normally, null is returned and the cache stays empty.
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetElementModelList"));
			}
			return result;
		}

		

		public MachineModelsNode GetMachineModelsList()
		{
            
			// Unlike GetElementModelsList, the connection check runs before the cache is
			// consulted, so it runs even when the tree is already cached.
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineModelsList"));
            if (m_MachineModels != null)
            {
                return m_MachineModels;
            }
			MachineModelsNode result = null;
			try
			{
				MachineModelDO[] serialized = m_FacadeConfig.GetMachineModelList();
                result = MachineModelsNode.NodeFactory(
					new FactoryStruct() { CMode = m_CMode, CurStructure = m_CStructure, Controller = this },
					serialized);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetMachineModelsList"));
			}
            // Runs after a caught failure too, storing null so that the next call fetches again.
            m_MachineModels = result;
			return result;
		}

		/// <summary>
		/// Returns the remote machine model object directly, with no node built and no caching.
		/// </summary>
		public MachineModelDO GetMachineModel(Guid machineModelID)
		{
            
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineModel"));
			MachineModelDO  mmDO = null;
			try
			{
                // mmDO stays null while disconnected or when the call fails and CheckException
                // returns.
                mmDO = m_StructureConfig.GetMachineModel(machineModelID);
			}
			catch(Exception ex)
			{
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetMachineModelsList"));
			}
			return mmDO;
		}

		public PortableDevicesNode GetPortableDeviceList()
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetPortableDevList"));
			PortableDevicesNode result = null;
			try
			{
				// A null remote reference means disconnected; null is returned and no node is
				// built.
				if(m_StructureConfig == null)
					return null;
				Zenledor.DomainObjects.PortableDevice[] serPontables = m_StructureConfig.GetPortableDevicesList();
				// The device array reaches the factory inside NodeFactoryArgs rather than as a
				// direct argument.
				PortableDevicesNode.NodeFactoryArgs nfa = new PortableDevicesNode.NodeFactoryArgs();
				nfa.PortableDeviceProps = serPontables;
				result = PortableDevicesNode.NodeFactory(
					new FactoryStruct() { Controller = this, CMode = m_CMode, CurStructure = m_CStructure, CurrentNodeDispatcher = null },
					nfa);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetPortableDevList"));
			}
			return result;
		}

		/// <summary>
		/// Reference table captured at construction; it reads as null after Dispose.
		/// </summary>
		public RefTable RefTbl
		{
			get{ return m_RefTbl; }
		}

		internal DataDispatcher DDispatcher
		{
			get { return m_DDispatcher; }
		}
       
		/// <summary>
		/// Sends the edited properties straight to the server; no local tree or cache in this class
		/// is changed.
		/// </summary>
		internal void SetPortableDeviceInfo(PortableDevice devproperties)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetPortableDev"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetPortableDeviceInfo(devproperties);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetPortableDev"));
			}
		}

		internal PortableDevice CreatePortableDevice(PortableDevice devproperties)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreatePortableDev"));
			// Starts with an empty PortableDevice, so callers get a non-null object when
			// disconnected or when the create call fails and CheckException returns.
			PortableDevice portabeDev = new PortableDevice();
			try
			{
				if(m_StructureConfig != null)
					portabeDev = m_StructureConfig.CreatePortableDevice(devproperties);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreatePortableDev"));
			}
			return portabeDev;
		}

		public void DeletePortableDevice(Guid identifier)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeletePortableDev"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeletePortableDevice(identifier);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeletePortableDev"));
			}
		}
        
		public void SetElementModelInfo(ElementModel emproperties)
		{
            // Updates the element model on the server only. m_ElementModels is not touched, so a
            // tree already cached by GetElementModelsList keeps its previous content.
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetElementModel"));
            try
            {
                if (m_StructureConfig != null)
                    m_StructureConfig.UpdateElementModel(emproperties);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetElementModel"));
            }
		}

		public Guid CreateElementModel(ElementModel emproperties)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateElementModel"));
            // Guid.Empty comes back when disconnected or after a caught failure, so callers can
            // test for it.
            Guid emID = Guid.Empty;
            try
            {
                if (m_StructureConfig != null)
                    emID = m_StructureConfig.AddElementModel(emproperties);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateElementModel"));
            }
            return emID;
		}
        
		/// <summary>
		/// Deletes on the server only; the cached element model tree is not updated here.
		/// </summary>
		public void DeleteElementModel(Guid emidentifier)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteElementModel"));
            try
            {
                if (m_StructureConfig != null)
                    m_StructureConfig.DeleteElementModel(emidentifier);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteElementModel"));
            }
		}
        
		public void GetFullElementModelPoints(Guid ElementModelID, out ModelPointsDO pointsdo)
		{
			int ms1 = Environment.TickCount;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			// Preset to an empty ModelPointsDO so the out parameter has a value even when the
			// remote call is skipped while disconnected or throws before assigning it.
			pointsdo = new ModelPointsDO();
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.GetFullElementModelPoints(ElementModelID, out pointsdo);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			}
		}

		public void GetFullMachineElementModelPoints(Guid EntityId, bool bIsMachine, out VDEConnectivity.MachinePointsDO machinePointsDO)
		{
			int ms1 = Environment.TickCount;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			// Same preset as in GetFullElementModelPoints, here for the machine-points out
			// parameter; bIsMachine is forwarded unchanged.
			machinePointsDO = new VDEConnectivity.MachinePointsDO();
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.GetFullMachineElementModelPoints(EntityId, bIsMachine, out machinePointsDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			}
		}


        public System.Collections.Generic.Dictionary<Guid, ExtendedModelPointDO> GetElementModelPoint(System.Collections.Generic.List<Guid> pointID)
        {
			// Stays null when disconnected or after a caught failure; on success the remote call
			// fills it through its out parameter.
			System.Collections.Generic.Dictionary<Guid, ExtendedModelPointDO> result = null;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			try
			{
                if (m_StructureConfig != null)
                    m_StructureConfig.GetElementModelPoint(pointID, out result);
                
            }
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetModelPointsConfig"));
			}
			return result;
		}


		public System.Collections.Generic.Dictionary<Guid, SlideBearingDO> GetElelementSlideBearings(Guid elementID)
		{
			// Null while disconnected or after a caught failure, whereas the rolling-bearing and
			// gearing getters below start from an empty dictionary.
			System.Collections.Generic.Dictionary<Guid, SlideBearingDO> result = null;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetElelementSlideBearings"));
			try
			{
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetElementSlideBearings(elementID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetElelementSlideBearings"));
			}
			return result;
		}

		public System.Collections.Generic.Dictionary<Guid, System.Collections.Generic.List<RollingBearingDO>> GetElementRollingBearings(Guid elementID)
		{
			// Starts as an empty dictionary, which is what callers receive when disconnected or
			// after a caught failure; the server's dictionary replaces it on success.
			Dictionary<Guid, System.Collections.Generic.List<RollingBearingDO>> result = new Dictionary<Guid, System.Collections.Generic.List<RollingBearingDO>>();
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetElementRollingBearings"));
			try
			{
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetElementRollingBearings(elementID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetElementRollingBearings"));
			}
			return result;
		}

		public Dictionary<Guid, System.Collections.Generic.List<GearingDO>> GetElementGearings(Guid elementID)
		{
			// Same empty-dictionary fallback as GetElementRollingBearings.
			Dictionary<Guid, System.Collections.Generic.List<GearingDO>> result = new Dictionary<Guid, System.Collections.Generic.List<GearingDO>>();
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetElementGearings"));
			try
			{
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetElementGearings(elementID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetElementGearings"));
			}
			return result;
		}


		public void AddElementModelPoint(Guid ElementModelId, out ModelPointDO modelPoint)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpAddElementModelPoint"));
            // Preset for the same reason as in the points getters: the out parameter must hold a
            // value on every path, including disconnection and failure.
            modelPoint = new ModelPointDO();
            try
            {
                if (m_StructureConfig != null)
                    m_StructureConfig.AddElementModelPoint(ElementModelId, out modelPoint);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpAddElementModelPoint"));
            }
		}
        
		public void SetPointProperties(ModelPointProperties pointProperties, SlideBearingDO slideBearingDo, 
			System.Collections.Generic.List<RollingBearingDO> rollingBearings, System.Collections.Generic.List<GearingDO> gearings)
		{
			string opName = ResourceLoaderStr.GetString("OpSetPointProperties");
			m_ConnController.CheckConnectionException(opName);
			try
			{
				// Point properties, slide bearing, rolling bearings and gearings all travel to the
				// server in one remote call.
				if(m_StructureConfig != null)
					m_StructureConfig.SetPointProperties(pointProperties, slideBearingDo, rollingBearings, gearings);
				
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetPointProperties"));
			}
		}

		public void DeleteElementModelPoint(Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteElementModelPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteElementModelPoint(pointID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteElementModelPoint"));
			}
		}
		
		public void SetPointSignals(Guid elementModelID, ModelPointDO modelPoint)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetPointSignals"));
            try
            {
                // Sends one model point's signal data for the given element model; nothing is
                // cached locally.
                if (m_StructureConfig != null)
                    m_StructureConfig.SetPointSignals(elementModelID, modelPoint);                
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetPointSignals"));
            }
		}

		public void SetPointControlParameters(Guid elementModelID, ModelPointControlParametersDO arrControlParameters)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetPointControlParameters"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetPointControlParameters(elementModelID, arrControlParameters);
				
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetPointControlParameters"));
			}
		}

		/// <summary>
		/// Starts the server operation, then creates a fresh AsyncOperationController on the
		/// connection controller for the worker to wait on. There is no null check here, so a
		/// disconnected state shows up as an exception in the worker's catch block.
		/// </summary>
		private AsyncOperationController BeginSetElementModelPoints(Guid ElementModelId, ModelPointsDO pointsdo, bool allCreateNew)
		{
			m_StructureConfig.BeginSetElementModelPoints(ElementModelId, pointsdo, allCreateNew);
			return new AsyncOperationController(m_ConnController);
		}
		/// <summary>
		/// This function requests change of the element points configuration.
		/// </summary>
		/// <param name="pointsdo">Structure describing the points to be set.</param>
		public void SetElementModelPoints(Guid ElementModelId, ModelPointsDO pointsdo, bool allCreateNew)
		{
            // The update runs on a worker thread while this thread holds the modal progress form
            // open. The worker's error, if any, is reported through CheckLastException after the
            // thread has been joined.
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetModelPointsConfig"));
            try
            {
                Thread tr = new Thread(new ParameterizedThreadStart(ThreadSetElementModelPoints));
                tr.Name = "ThreadSetElementModelPoints";
                // The worker takes the application's culture for both formatting and UI resources,
                // matching the calling thread.
                tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
                tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
                // The reset has to happen before the thread starts. Otherwise WaitOne in the
                // worker passes immediately and the operation can run before the dialog opens.
                if (m_ProgressForm != null)
                    m_ShownEvent.Reset();
                SetElementModelPointsArgs sa = new SetElementModelPointsArgs(ElementModelId, pointsdo, allCreateNew);
                tr.Start(sa);
                // ShowDialog returns when the form closes. The worker marks the form closable
                // through OperationDone on both success and failure, and Join then waits for the
                // worker itself to return.
                ShowDialog(ResourceLoaderStr.GetString("OpSetConfig"));
                //just wait till the thread is dead
                tr.Join();
            }

            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetModelPointsConfig"));
            }
            // Outside the try, so the worker's error is reported even when the threading steps
            // above raised nothing. m_LastException may also hold the finalised error stored by
            // OperationStateChanged.
            CheckLastException(ResourceLoaderStr.GetString("OpSetModelPointsConfig"));
		}

		public RotationDO[] GetElementModelRotations(Guid ElementModelId)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetElementModelRotations"));
            // An empty array, not null, is returned when disconnected or after a caught failure.
            RotationDO[] rotationDOs = new RotationDO[0];
            try
            {
                if (m_StructureConfig != null)
                    rotationDOs = m_StructureConfig.GetRotationList(ElementModelId);

            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetElementModelRotations"));
            }
            return rotationDOs;
		}

		public void SetElementModelRotations(Guid ElementModelId, RotationDO[] RotationDOs)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetElementModelRotations"));
			try
			{
				// Sends the full rotation array for the element model in one call.
				if(m_StructureConfig != null)
					m_StructureConfig.SetRotationList(ElementModelId,RotationDOs);

			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetElementModelRotations"));
			}
		}

		public bool GetRotationDependencies(Guid RotationId)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRotationsDependencies"));
            // Defaults to true, which is what callers get while disconnected or after a caught
            // failure.
            bool res = true;
            try
            {
                if (m_StructureConfig != null)
                    res = m_StructureConfig.GetRotationDependencies(RotationId);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetRotationsDependencies"));
            }
            return res;
            
		}

		public Guid CreateMachineModel(MachineModel mchm)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateMachineModel"));
            // Guid.Empty when disconnected or after a caught failure, as in the other Create
            // methods.
            Guid mmId = Guid.Empty;
			try
			{
                if (m_StructureConfig != null)
                    mmId = m_StructureConfig.AddMachineModel(mchm);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateMachineModel"));
			}
			return mmId;
		}


		public void DeleteMachineModel(Guid mmId)
		{
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteMachineModel"));
            try
            {
                if (m_StructureConfig != null)
                    m_StructureConfig.DeleteMachineModel(mmId);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteMachineModel"));
            }
		}

		public void SetMachineModelInfo(MachineModel mchm)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineModelInfo"));
			try
			{
				// The update takes a MachineModelDO, so the properties are wrapped in a new one
				// with only Properties assigned.
				VDEFacade.MachineModelDO MachineModelInfo = new VDEFacade.MachineModelDO();
				MachineModelInfo.Properties = mchm;
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateMachineModel(MachineModelInfo);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineModelInfo"));
			}

		}

		public Guid DuplicateMachineModel(Guid machineModelID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateMachineModel"));
			try
			{
				if(m_StructureConfig != null)
					return m_StructureConfig.DuplicateMachineModel(machineModelID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateMachineModel"));
			}
			// Reached only when disconnected or when CheckException returns after a failure; a
			// successful call returns from inside the try.
			return Guid.Empty;
		}

		public Guid[] DuplicatePointModel(Guid modelPointID, int numberOfCopies)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicatePointModel"));
			try
			{
				if(m_StructureConfig != null)
					return m_StructureConfig.DuplicatePointModel(modelPointID, numberOfCopies);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicatePointModel"));
			}
			// An empty array is returned when disconnected or after a caught failure;
			// numberOfCopies is passed to the server as given.
			return new Guid[0];
		}

		public Guid DuplicateElementModel(Guid elementModelID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateElementModel"));
			try
			{
				if(m_StructureConfig != null)
					return m_StructureConfig.DuplicateElementModel(elementModelID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateElementModel"));
			}
			// Guid.Empty fallback, reached on the same paths as in DuplicateMachineModel.
			return Guid.Empty;
		}
        
		public Dictionary<Guid, System.Collections.Generic.KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(Guid machineID, Guid machineElementID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineSlideBearings"));
			try
			{
                if (m_StructureConfig != null)
                    return m_StructureConfig.GetMachineSlideBearings(machineID, machineElementID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetMachineSlideBearings"));
			}
			// The fallback here is null, while the rolling-bearing and gearing counterparts below
			// fall back to empty dictionaries.
			return null;
		}

		public Dictionary<Guid, System.Collections.Generic.KeyValuePair<System.Collections.Generic.List<RollingBearingDO>, 
			System.Collections.Generic.List<RollingBearingDO>>> GetMachineRollingBearings(Guid machineID, Guid machineElementID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineRollingBearings"));
			try
			{
                if (m_StructureConfig != null)
					return m_StructureConfig.GetMachineRollingBearings(machineID, machineElementID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetMachineRollingBearings"));
			}
			// Empty dictionary when disconnected or after a caught failure.
			return new Dictionary<Guid, KeyValuePair<System.Collections.Generic.List<RollingBearingDO>, System.Collections.Generic.List<RollingBearingDO>>>();
		}

		public Dictionary<Guid, System.Collections.Generic.KeyValuePair<System.Collections.Generic.List<GearingDO>, System.Collections.Generic.List<GearingDO>>> GetMachineGearings(Guid machineID, Guid machineElementID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMachineGearings"));
			try
			{
                if (m_StructureConfig != null)
					return m_StructureConfig.GetMachineGearings(machineID, machineElementID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetMachineGearings"));
			}
			// Empty dictionary when disconnected or after a caught failure, matching
			// GetMachineRollingBearings.
			return new Dictionary<Guid, System.Collections.Generic.KeyValuePair<System.Collections.Generic.List<GearingDO>, System.Collections.Generic.List<GearingDO>>>();
            
		}

		public void SetMachineSlideBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, SlideBearingProperties slideBearingProperties)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("SetMachineSlideBearings"));
			try
			{
                // Sends one slide bearing for the point setting of the given machine element.
                if (m_StructureConfig != null)
					m_StructureConfig.SetMachineSlideBearings(machineID, machineElementID, pointSettingID, slideBearingProperties);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("SetMachineSlideBearings"));
			}
		}

		public void SetMachineRollingBearings(Guid machineID, Guid machineElementID, Guid pointSettingID, System.Collections.Generic.List<RollingBearingDO> rollingBearings)
		{
			string opName = ResourceLoaderStr.GetString("SetMachineRollingBearings");
			m_ConnController.CheckConnectionException(opName);
			try
			{
                if (m_StructureConfig != null)
					m_StructureConfig.SetMachineRollingBearings(machineID, machineElementID, pointSettingID, rollingBearings);
				
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("SetMachineRollingBearings"));
			}
		}

		public void SetMachineGearings(Guid machineID, Guid machineElementID, Guid pointSettingID, System.Collections.Generic.List<GearingDO> gearings)
		{
			string opName = ResourceLoaderStr.GetString("SetMachineGearings");
			m_ConnController.CheckConnectionException(opName);
			try
			{
                if (m_StructureConfig != null)
					m_StructureConfig.SetMachineGearings(machineID, machineElementID, pointSettingID, gearings);
				
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("SetMachineGearings"));
			}
		}

		public VDEConnectivity.PointExistingAdditionalDataTypes GetPointExistingAdditionalData(Guid machineID, Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetPointExistingAdditionalData"));
			try
			{
                if (m_StructureConfig != null)
					return m_StructureConfig.GetPointExistingAdditionalData(machineID, pointID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetPointExistingAdditionalData"));
			}
			// Null when disconnected or after a caught failure, so callers must handle a missing
			// result.
			return null;
		}

		public MachineModelElementDO CreateMachineModelElement(Guid mmId, Guid meId, MachineModelElement mprop)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateMachineModelElement"));
			// Preset to an empty element object, which is returned when disconnected or after a
			// caught failure.
			MachineModelElementDO result = new MachineModelElementDO();
			try
			{
				if(m_StructureConfig != null)
					result = m_StructureConfig.AddMachineModelElement(mmId, meId, mprop);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateMachineModelElement"));
			}
			return result;
		}

		public void DeleteMachineModelElement(Guid mmeId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteMachineModelElement"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteMachineElementModel(mmeId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteMachineModelElement"));
			}
		}
        
		public void SetMachineModelElementInfo(MachineModelElement elemprop)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineModelElement"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateMachineModelElement(elemprop);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineModelElement"));
			}
		}

		/// <summary>
		/// The same begin-then-wrap sequence as BeginSetElementModelPoints, here for a machine
		/// model's points.
		/// </summary>
		private AsyncOperationController BeginSetMachineModelPoints(Guid MachineModelId, PointsDO pointsdo, bool allCreateNew)
		{
			m_StructureConfig.BeginSetMachineModelPoints(MachineModelId, pointsdo, allCreateNew);
			return new AsyncOperationController(m_ConnController);
		}


		/// <summary>
		/// This function requests change of the machine model points configuration.
		/// </summary>
		/// <param name="pointsdo">Structure describing the points to be set.</param>
		public void SetMachineModelPoints(Guid MachineModelId, PointsDO pointsdo, bool allCreateNew)
		{
			// Same worker-and-dialog sequence as SetElementModelPoints, with
			// ThreadSetMachineModelPoints as the worker.
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineModelPoints"));
			try
			{
				Thread tr = new Thread(new ParameterizedThreadStart(ThreadSetMachineModelPoints));
				tr.Name = "ThreadSetMachineModelPoints";
				tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
				tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
				if(m_ProgressForm != null)
					m_ShownEvent.Reset();
				SetMachineModelPointsArgs sa = new SetMachineModelPointsArgs(MachineModelId, pointsdo, allCreateNew);
				tr.Start(sa);
				ShowDialog(ResourceLoaderStr.GetString("OpSetMachineModelPoints"));
				//just wait till the thread is dead
				tr.Join();
			}

			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineModelPoints"));				
			}
			CheckLastException(ResourceLoaderStr.GetString("OpSetMachinePointsConfig"));
		}

		/// <summary>
		/// Begin call for the formula update; the returned AsyncOperationController is created
		/// after the server call has been issued.
		/// </summary>
		private AsyncOperationController BeginSetMachineModelMonitoringFormulas(Guid MachineModelId, MonitoringFormulaDO[] formulasdo, bool allCreateNew)
		{
			m_StructureConfig.BeginSetMachineModelMonitoringFormulas(MachineModelId, formulasdo, allCreateNew);
			return new AsyncOperationController(m_ConnController);
		}

		public void SetMonitoringFormulas(Guid MachineModelId, MonitoringFormulaDO[] formulasdo, bool allCreateNew)
		{
			// Monitoring formulas are sent on a worker like the point sets, using
			// ThreadSetMachineFormulas and the percent progress form.
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineFormulasConfig"));
			try
			{
				Thread tr = new Thread(new ParameterizedThreadStart(ThreadSetMachineFormulas));
				tr.Name = "ThreadSetMachineFormulas";
				tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
				tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
				if(m_ProgressForm != null)
					m_ShownEvent.Reset();
				SetMachineModelMonitoringFormulasArgs sa = new SetMachineModelMonitoringFormulasArgs(MachineModelId, formulasdo, allCreateNew);
				tr.Start(sa);
				ShowDialog(ResourceLoaderStr.GetString("OpSetMachineFormulasConfig"));
				//just wait till the thread is dead
				tr.Join();
			}

			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineFormulasConfig"));				
			}
            CheckLastException(ResourceLoaderStr.GetString("OpSetMachineFormulasConfig"));
		}

		public RotationFreqDO[] GetLinkedRotations(Guid mmId)
		{
			// Empty array when disconnected or after a caught failure.
			RotationFreqDO[] rotdos = new RotationFreqDO[0];
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineRotationsConfig"));
			try
			{
				if(m_StructureConfig != null)
					rotdos = m_StructureConfig.GetMachineModelRotations(mmId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetMachineRotationsConfig"));
			}
			return rotdos;
		}

		public void SetLinkedRotations(Guid mmId, RotationFreqDO[] rotdos, bool deleteMeasurements)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineRotationsConfig"));
			try
			{
				// deleteMeasurements is forwarded to the server as given; this method does nothing
				// else with it.
				if(m_StructureConfig != null)
					m_StructureConfig.SetMachineModelRotation(mmId, rotdos, deleteMeasurements);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineRotationsConfig"));
			}
		}

		public void SetMachineModelFamily(Guid mmid, FamilyDO[] fDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetMachineModelFamily"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetMachineModelFamilies(mmid, fDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetMachineModelFamily"));
			}
		}

		public FamilyDO[] GetMachineFamilies(Guid mmId)
		{
			// Empty array when disconnected or after a caught failure.
			FamilyDO[] frefs = new FamilyDO[0];
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineFamilies"));
			try
			{
				if(m_StructureConfig != null)
					frefs = m_StructureConfig.GetMachineModelFamilies(mmId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetMachineFamilies"));
			}
			return frefs;
		}

		public OnLineDeviceModelDO[] GetOnLineDevicesList(Guid mmodelId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetOnLineDevicesList"));
			// Empty array when disconnected or after a caught failure.
			OnLineDeviceModelDO[] ondev_models = new OnLineDeviceModelDO[0];
			try
			{
				if(m_StructureConfig != null)
					ondev_models = m_StructureConfig.GetOnLineDeviceModelsList(mmodelId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetOnLineDevicesList"));
			}
			return ondev_models;
		}


		public OnLineDeviceModelDO GetOnLineDeviceModel(Guid onldevModelId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetOnLineDeviceModel"));
			// A new empty device model is returned when disconnected or after a caught failure.
			OnLineDeviceModelDO ondev_model = new OnLineDeviceModelDO();
			try
			{
				if(m_StructureConfig != null)
					ondev_model = m_StructureConfig.GetOnLineDeviceModel(onldevModelId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetOnLineDeviceModel"));
			}
			return ondev_model;
		}

		public Guid CreateOnlineDevice(Guid mmodelId, OnLineDeviceModelDO onldmDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateOnlineDevice"));
			// Guid.Empty when disconnected or after a caught failure.
			Guid onldId = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					onldId = m_StructureConfig.AddOnLineDeviceModel(mmodelId, onldmDO);
			}
			catch(Exception ex)
			{			
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateOnlineDevice"));
			}
            return onldId;
		}

		public void DeleteOnlineDevice(Guid onldmId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteMachineModelElement"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteOnLineDeviceModel(onldmId); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteMachineModelElement"));
			}
		}

		public void SetOnlineDeviceInfo(OnlineDeviceProperties onldprop)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetOnlineDeviceInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateOnLineDeviceModel(onldprop);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetOnlineDeviceInfo"));
			}
		}

		public void SetOnlineDeviceChannels(Guid DeviceId, OnLineDeviceModelDO onldmDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetOnlineDeviceChannels"));
			try
			{
				// onldmDO is dereferenced only inside this branch, and its three channel groups go
				// to the server as separate arguments. A null onldmDO throws inside the try and is
				// passed to CheckException.
				if(m_StructureConfig != null)
					m_StructureConfig.SetOnLineDeviceModelChannels(DeviceId, onldmDO.Vibro, onldmDO.Tacho, onldmDO.Sau);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetOnlineDeviceChannels"));
			}
		}

		public bool IsOnlineDeviceLogicalNumberAvailable(Guid machineID, Guid deviceID, int number)
		{		
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpOnlineDeviceCanHaveLogicalNumber"));
			try
			{
				if(m_StructureConfig != null)
					return m_StructureConfig.IsOnlineDeviceLogicalNumberAvailable(machineID, deviceID, number);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpOnlineDeviceCanHaveLogicalNumber"));
			}
			// false when disconnected or after a caught failure, so a number that could not be
			// checked reads as unavailable.
			return false;
		}

		public void DeleteORTPoint(Guid machineID, Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteORTPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteORTPoint(machineID, pointID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteORTPoint"));
			}
		}

		public void SetORTPoint(PointDO point)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetORTPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetORTPoints(point); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetORTPoint"));
			}
		}

		public void DeleteLSPoint(Guid machineID, Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteLSPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteLSPoint(machineID, pointID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteLSPoint"));
			}
		}
        
		public void DeleteAPFPoint(Guid machineID, Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteAPFPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteDeviceAPFPoint(machineID, pointID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteAPFPoint"));
			}
		}

		public void DeleteBumpTestPoint(Guid machineID, Guid pointID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteBumpTestPoint"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteBumpTestPoint(machineID, pointID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteBumpTestPoint"));
			}
		}

		public DatabaseNode GetDatabase()
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetDatabase"));
			// The factory settings are prepared before the try, so the node can still be built on
			// the failure path.
			FactoryStruct fs = new FactoryStruct();
			fs.Controller = this;
			fs.CMode = m_CMode;
			fs.CurStructure = m_CStructure;
			DatabaseNode.NodeFactoryArgs nfa = null;
			try
			{
				// Reset unconditionally, and before the worker starts, so the worker blocks until
				// the marquee form's Shown handler runs.
				m_ShownEvent.Reset();
				Thread tr = new Thread(new ThreadStart(ThreadGetDatabase));
				tr.Name = "ThreadGetDatabase";
				tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
				tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
				tr.Start();
				// The marquee form is shown only when it exists, and the worker waits on the event
				// under the same condition.
				if(m_ProgressFormMarquee != null)
				{
					ShowProgressFormMarquee(ResourceLoaderStr.GetString("OpGetDatabase"));
				}
				//just wait till the thread is dead
				tr.Join();
				// Rethrowing inside the try sends the worker's error through the same
				// CheckException path as errors raised here.
				if(m_LastException != null)
					throw m_LastException;

				// m_DatabaseProps is read only after Join, which is what makes the worker's write
				// visible here. If the worker threw, its error is reported before this point.
				nfa = new DatabaseNode.NodeFactoryArgs();
				// A worker that finished without error has set m_DatabaseProps, and the node
				// arguments take both the plain properties and the whole object.
				nfa.DatabaseProperties = m_DatabaseProps.Properties;
				nfa.AdditionalDBProperties = m_DatabaseProps;
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetDatabase"));
			}
			// Reached on every path that gets past the connection check. nfa is still null here
			// when reading failed and CheckException returned.
			return DatabaseNode.NodeFactory(fs, nfa);
		}

		public void SetDBProperties(Database dbProps)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetDatabase"));
			try
			{
				// No null check here. While disconnected the call throws, and the exception is
				// passed to CheckException.
				m_StructureConfig.SetDBProperties(dbProps);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetDatabase"));
			}
		}

		public void SetOrganizationInfo(OrganizationDO orgDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetOrganizationInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateOrganization(orgDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetOrganizationInfo"));
			}
		}

		public Guid CreateOrganization(OrganizationDO orgDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateOrganization"));
			// Guid.Empty when disconnected or after a caught failure.
			Guid org_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					org_ID = m_StructureConfig.AddOrganization(orgDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateOrganization"));
			}
			return org_ID;
		}

		public OrganizationDO DuplicateOrganization(Guid fromOrganizationId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateOrganization"));
			// Starts from a new empty OrganizationDO, returned when disconnected or after a caught
			// failure.
			OrganizationDO orgDO = new OrganizationDO();
			try
			{
				if(m_StructureConfig != null)
					orgDO = m_StructureConfig.DuplicateOrganization(fromOrganizationId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateOrganization"));
			}
			return orgDO;
		}

		public int AddRecomendation(RecomendationDO recDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpAddRecomendation"));
			// -1 is returned when disconnected or after a caught failure; otherwise the server's
			// integer is passed through.
			int oldRecID = -1;
			try
			{
				if(m_StructureConfig != null)
					 oldRecID = m_StructureConfig.AddRecomendation(recDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpAddRecomendation"));
			}
			return oldRecID;
		}

		public void DeleteRecomendation(int recID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteRecomendation"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteRecomendation(recID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteRecomendation"));
			}
		}

		public void UpdateRecomendation(int curCode, RecomendationDO recDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpUpdateRecomendation"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateRecomendation(curCode, recDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpUpdateRecomendation"));
			}
		}

		public RecomendationDO[] GetRecomendations()
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRecomendations"));
			// Empty array when disconnected or after a caught failure.
			RecomendationDO[] recs = new RecomendationDO[0];
			try
			{
				if(m_StructureConfig != null)
					recs = m_StructureConfig.GetRecomendations();
			}
			catch(Exception ex)
			{				
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetRecomendations"));
			}
			return recs;
		}

		public PlantDO DuplicatePlant(Guid fromPlant, Guid toOrganization)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicatePlant"));
			// Like the other Duplicate methods below, starts from a new empty object so callers
			// receive one even when disconnected or after a caught failure.
			PlantDO plDO = new PlantDO();
			try
			{
				if(m_StructureConfig != null)
					plDO = m_StructureConfig.DuplicatePlant(fromPlant, toOrganization);
			}
			catch(Exception ex)
			{				
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicatePlant"));
			}
			return plDO;
		}

		public WorkShopDO DuplicateWorkShop(Guid fromWprkShop, Guid toPlant, Guid toDivision)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateWorkShop"));
			// Both target ids are passed to the server as given.
			WorkShopDO wshDO = new WorkShopDO();
			try
			{
				if(m_StructureConfig != null)
					wshDO = m_StructureConfig.DuplicateWorkShop(fromWprkShop, toPlant, toDivision);
			}
			catch(Exception ex)
			{				
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateWorkShop"));
			}
			return wshDO;
		}

		public DivisionDO DuplicateDivision(Guid fromDivision, Guid toPlant, Guid toDivision)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateDivision"));
			DivisionDO divDO = new DivisionDO();
			try
			{
				if(m_StructureConfig != null)
					divDO = m_StructureConfig.DuplicateDivision(fromDivision, toPlant, toDivision);
			}
			catch(Exception ex)
			{				
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateDivision"));
			}
			return divDO;
		}

		public MachineDO DuplicateMachine(Guid fromMachine, Guid toWorkShop)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDuplicateMachine"));
			MachineDO machDO = new MachineDO();
			try
			{
				if(m_StructureConfig != null)
					machDO = m_StructureConfig.DuplicateMachine(fromMachine, toWorkShop);
			}
			catch(Exception ex)
			{				
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDuplicateMachine"));
			}
			return machDO;
		}

		public void DeleteOrganization(Guid orgID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteOrganization"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteOrganization(orgID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteOrganization"));
			}
		}

		public void SetPlantInfo(PlantDO plDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetPlantInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdatePlant(plDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetPlantInfo"));
			}
		}

		public Guid CreatePlant(Guid orgID, PlantDO plDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreatePlant"));
			// Guid.Empty when disconnected or after a caught failure.
			Guid plant_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					plant_ID = m_StructureConfig.AddPlant(orgID, plDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreatePlant"));
			}
			return plant_ID;
		}

		public void DeletePlant(Guid plantID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeletePlant"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeletePlant(plantID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeletePlant"));
			}
		}

		public void SetWorkShopInfo(WorkShopDO wshDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetWorkShopInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateWorkshop(wshDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetWorkShopInfo"));
			}
		}

		public Guid CreateWorkShop(Guid plantID, Guid divisionID, WorkShopDO wshDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateWorkShop"));
			// The workshop is created under both a plant id and a division id, both forwarded
			// unchanged.
			Guid w_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					w_ID = m_StructureConfig.AddWorkshop(plantID, divisionID, wshDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateWorkShop"));
			}
			return w_ID;
		}

		public void DeleteWorkShop(Guid wshID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteWorkShop"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteWorkshop(wshID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteWorkShop"));
			}
		}

		public void SetWorkShopServerInfo(WorkShopServerDO serverDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetWorkShopServerInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateWorkshopServer(serverDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetWorkShopServerInfo"));
			}
		}

		public Guid CreateWorkShopServer(Guid workshopID, WorkShopServerDO serverDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateWorkShopServer"));
			Guid wss_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					wss_ID = m_StructureConfig.AddWorkshopServer(workshopID, serverDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateWorkShopServer"));
			}
			return wss_ID;
		}

		public void DeleteWorkShopServer(Guid serverID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteWorkShopServer"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteWorkshopServer(serverID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteWorkShopServer"));
			}
		}

		public WorkShopServerDO GetWorkShopServer(Guid workshopID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetWorkShopServer"));
			// A new empty server object is returned when disconnected or after a caught failure.
			WorkShopServerDO srvDO = new WorkShopServerDO();
			try
			{
				if(m_StructureConfig != null)
					srvDO = m_StructureConfig.GetWorkshopServer(workshopID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetWorkShopServer"));
			}
			return srvDO;
		}

		public void SeDivisionInfo(DivisionDO divDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSeDivisionInfo"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateDivision(divDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSeDivisionInfo"));
			}
		}

		public Guid CreateDivision(Guid plantID, Guid divisionID, DivisionDO divDO)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateDivision"));
			// Guid.Empty when disconnected or after a caught failure.
			Guid d_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					d_ID = m_StructureConfig.AddDivision(plantID, divisionID, divDO);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateDivision"));
			}
			return d_ID;
		}

		public void DeleteDivision(Guid divisionID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteDivision"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteDivision(divisionID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteDivision"));
			}
		}

		public Guid CreateMachine(Guid MachineModelID, Guid workShopID, MachineDO machine)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateMachine"));
			// Guid.Empty when disconnected or after a caught failure; the machine model id and
			// workshop id are forwarded as given.
			Guid machine_ID = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					machine_ID = m_StructureConfig.AddMachine(MachineModelID, workShopID, machine);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateMachine"));
			}
			return machine_ID;
		}

		public void UpdateMachine(MachineDO machine)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpUpdateMachine"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateMachine(machine);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpUpdateMachine"));
			}
		}

		public void DeleteMachine(Guid machineID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteMachine"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteMachine(machineID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteMachine"));
			}
		}
        
		public void UpdateMachineElement(ElementDO element)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpUpdateMachineElement"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateMachineElement(element);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpUpdateMachineElement"));
			}
		}
        
		public OnLineDeviceDO[] GetMachineOnlDevices(Guid mashId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetMachineOnlDevices"));
			// Empty array when disconnected or after a caught failure.
			OnLineDeviceDO[] onldevices = new OnLineDeviceDO[0];
			try
			{
				if(m_StructureConfig != null)
					onldevices = m_StructureConfig.GetOnLineDevices(mashId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetMachineOnlDevices"));
			}			
			return onldevices;
		}


		public void SetOnlineDevice(OnLineDeviceDO onlineDevice)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetOnlineDevice"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetOnLineDevice(onlineDevice);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetOnlineDevice"));
			}
		}

		public RouteDO[] GetRoutes(Guid wshopID)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRoutes"));
			// Empty array when disconnected or after a caught failure.
			RouteDO[] routes = new RouteDO[0];
			try
			{
				if(m_StructureConfig != null)
					routes = m_StructureConfig.GetRoutes(wshopID);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetRoutes"));
			}
			return routes;
		}

		public void SetRoutes(Guid wshopID, RouteDO[] routes)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpSetRoutes"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.SetRoutes(wshopID, routes);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpSetRoutes"));
			}
		}

		/// <summary>
		/// Overload that sends organisation, plant and shop ids plus device parameters to the
		/// server; its fallback is the same empty array.
		/// </summary>
		public RouteDO[] GetRoutes(Guid organisationId,Guid plantId,Guid shopId, RefTableDataObjects deviceParams)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRoutes"));
			RouteDO[] routes = new RouteDO[0];
			try
			{
				if(m_StructureConfig != null)
					routes = m_StructureConfig.GetRoutes(organisationId,plantId,shopId,deviceParams);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetRoutes"));
			}
			return routes;
		}

        public uint GetLastProgramVersionFor(DataSourceTypes deviceType)
        {
            m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetRoutes"));
            try
            {
                if (m_StructureConfig != null)
                    return m_StructureConfig.GetLastProgramVersionFor(deviceType);
            }
            catch (Exception ex)
            {
                m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetRoutes"));
            }
            // UInt32.MaxValue (4294967295) is returned when disconnected or after a caught
            // failure, so a caller comparing versions sees the largest possible value.
            return UInt32.MaxValue;
        }


		public ModelTransducersNode GetModelTransducersNode()
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpGetModelTransducersNode"));
			ModelTransducersNode result = null;
			try
			{
				// Returns null without building a node while disconnected, like
				// GetPortableDeviceList; nothing is cached.
				if(m_StructureConfig == null)
					return null;
				ModelTransducerDO[] serialized = m_StructureConfig.GetModelTransducersList();

				// CurrentNodeDispatcher is set to null explicitly, as in the other node factories
				// in this class that set it.
				FactoryStruct fs = new FactoryStruct();
				fs.Controller = this;
				fs.CMode = m_CMode;
				fs.CurStructure = m_CStructure;
				fs.CurrentNodeDispatcher = null;
				ModelTransducersNode.NodeFactoryArgs nfa = new ModelTransducersNode.NodeFactoryArgs();
				nfa.MTrsDOs = serialized;
				result = ModelTransducersNode.NodeFactory(fs, nfa);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpGetModelTransducersNode"));
			}
			return result;
		}

		public Guid CreateModelTransducer(ModelTransducerDO modeltrs)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpCreateModelTransducer"));
			// Guid.Empty when disconnected or after a caught failure.
			Guid mtrsId = Guid.Empty;
			try
			{
				if(m_StructureConfig != null)
					mtrsId = m_StructureConfig.AddModelTransducer(modeltrs);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpCreateModelTransducer"));
			}
			return mtrsId;
		}

		public void DeleteModelTransducer(Guid mtrsId)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpDeleteModelTransducer"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.DeleteModelTransducer(mtrsId);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpDeleteModelTransducer"));
			}
		}

		public void UpdateModelTransducer(ModelTransducerDO modelTransducer)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("OpUpdateModelTransducer"));
			try
			{
				if(m_StructureConfig != null)
					m_StructureConfig.UpdateModelTransducer(modelTransducer);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("OpUpdateModelTransducer"));
			}
		}

		public PointInfoDO[] GetPointInfo(Guid machineID, Guid[] pointID)
		{
			// Stays null when disconnected or after a caught failure; the same holds for
			// GetChannelInfo and GetMMParameterInfo below.
			PointInfoDO[] result = null;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetPointInfoOperation"));
			try
			{
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetPointInfo(machineID, pointID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetPointInfoOperation"));
			}
			return result;
		}

		public ChannelInfoDO[] GetChannelInfo(Guid machineModelID, Guid elementInMMID, Guid[] channelID)
		{
			ChannelInfoDO[] result = null;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetChannelInfoOperation"));
			try
			{
				// The machine model, the element within it and the channel ids are forwarded
				// unchanged.
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetChannelInfo(machineModelID,elementInMMID, channelID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetChannelInfoOperation"));
			}
			return result;
		}

		public ParameterInfoDO[] GetMMParameterInfo(ParameterInfoDO[] parameterID)
		{
			ParameterInfoDO[] result = null;
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetMMParameterInfoOperation"));
			try
			{
				// The request array of ParameterInfoDO is passed to the server as given, and the
				// server's array is returned.
				if(m_StructureConfig != null)
					result = m_StructureConfig.GetMMParameterInfo(parameterID); 
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetMMParameterInfoOperation"));
			}
			return result;
		}

		public VDECommon.ScriptResultInfo CheckFormulaSynax(string formulaText)
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("CheckFormulaSynaxOperation"));
			try
			{
				// No null check here. While disconnected the NullReferenceException goes to
				// CheckException, and a new empty ScriptResultInfo is returned if that call
				// returns.
				return m_StructureConfig.CheckFormulaSynax(formulaText);
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("CheckFormulaSynaxOperation"));
			}
			return new VDECommon.ScriptResultInfo();
		}

		public VDECommon.ScriptResultInfo CalcMachineFormulaTest(Guid machineModelID, string formulaText, out bool canceled)
		{
			// Error and cancel state are reset on the calling thread before the worker starts, so
			// values left by an earlier operation cannot show up in this call's canceled flag or
			// CheckLastException.
			m_LastException = null;
			m_OperationIsCanceled = false;
			string opName = ResourceLoaderStr.GetString("CalcMachineFormulaTestOperation");

			m_ConnController.CheckConnectionException(opName);
			VDECommon.ScriptResultInfo result = new VDECommon.ScriptResultInfo();
			try
			{
				// Reset before Start so that the worker waits until the progress form is shown.
				if(m_ProgressForm != null)
					m_ShownEvent.Reset();
				// The args object also carries the result back: the worker writes m_Result, and
				// the caller reads it after Join, which makes that write visible.
				CalcMachineFormulaTestArgs cfa = new CalcMachineFormulaTestArgs(machineModelID, formulaText);
				
				Thread tr = new Thread(new ParameterizedThreadStart(ThreadCalcMachineFormulaTest));
				tr.Name = "ThreadCalcMachineFormulaTest";
				tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
				tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
				tr.Start(cfa);
				if(m_ProgressForm != null)
				{
					// Only the formula tests enable cancellation. Pressing cancel runs
					// ProgressForm_OperationCanceled, which sets m_OperationIsCanceled and asks
					// the server to cancel.
					m_ProgressForm.CancelationEnabled = true;
					ShowDialog(opName);
				}

				//just wait till the thread is dead
				tr.Join();
				// Read only after Join. If the worker failed, m_Result keeps its default and the
				// error is reported by CheckLastException below.
				result = cfa.m_Result;
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, opName);
			}
			CheckLastException(opName);
			// Reports whether the cancel handler ran during this call; the result is returned
			// either way.
			canceled = m_OperationIsCanceled;
			return result;
		}

		public VDECommon.ScriptResultInfo CalcPointFormulaTest(Guid pointSettingsID, DomainObjects.SignalTypes signalType, 
			string formulaText, out bool canceled)
		{
			// Same sequence as CalcMachineFormulaTest, except that the server receives the point
			// settings id and the signal type instead of a machine model id.
			m_LastException = null;
			m_OperationIsCanceled = false;
			string opName = ResourceLoaderStr.GetString("CalcPointFormulaTestOperation");

			m_ConnController.CheckConnectionException(opName);
			VDECommon.ScriptResultInfo result = new VDECommon.ScriptResultInfo();
			try
			{
				if(m_ProgressForm != null)
					m_ShownEvent.Reset();
				CalcPointFormulaTestArgs cfa = new CalcPointFormulaTestArgs(pointSettingsID, signalType, formulaText);
				
				Thread tr = new Thread(new ParameterizedThreadStart(ThreadCalcPointFormulaTest));
				tr.Name = "ThreadCalcPointFormulaTest";
				tr.CurrentCulture = System.Windows.Forms.Application.CurrentCulture;
				tr.CurrentUICulture = System.Windows.Forms.Application.CurrentCulture;
				tr.Start(cfa);
				if(m_ProgressForm != null)
				{
					m_ProgressForm.CancelationEnabled = true;
					ShowDialog(opName);
				}

				//just wait till the thread is dead
				tr.Join();
				result = cfa.m_Result;
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, opName);
			}
            CheckLastException(opName);
			canceled = m_OperationIsCanceled;
			return result;
		}

		public byte[] GetFormulaEditorConfiguration()
		{
			m_ConnController.CheckConnectionException(ResourceLoaderStr.GetString("GetFormulaEditorConfigurationOperation"));
			try
			{
				// No null check; returns the server's byte array, or null after a caught failure
				// when CheckException returns.
				return m_StructureConfig.GetFormulaEditorConfiguration();
			}
			catch(Exception ex)
			{
				m_ConnController.CheckException(ex, ResourceLoaderStr.GetString("GetFormulaEditorConfigurationOperation"));
			}
			return null;
		}

		#endregion

		#region Server event handling
		/// <summary>
		/// Disconnected event handling function
		/// </summary>
		/// <param name="sender">Object who's event is caught</param>
		/// <param name="e">Arguments of the event.</param>
		public void ServerDisconnected(object sender, EventArgs e)
		{
			// Dropping the reference makes every null-checked call in this class a no-op that
			// returns its default, until ServerConnected runs.
			m_StructureConfig = null;
		}

		/// <summary>
		/// Connected event handling function
		/// </summary>
		/// <param name="sender">Object who's event is caught</param>
		/// <param name="e">Arguments of the event.</param>
		public void ServerConnected(object sender, EventArgs e)
		{
			// The sender is cast to VDEConnectionController, so a sender of another type throws
			// here. The new RemoteType replaces the reference, while m_FacadeConfig keeps the one
			// from construction.
			VDEConnectionController ctrl = (VDEConnectionController)sender;
			m_StructureConfig =  (IVDEStructureConfig) (ctrl.RemoteType);
		}

		/// <summary>
		/// Handler of the server operation progress and state.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OperationStateChanged(object sender, ServerStateArgs e)
		{
			// Runs for each state report from an AsyncOperationController the worker subscribed
			// to, and the lock keeps the form update and the error write together. For example,
			// OperationName "Save" with ActivityName "Points" shows "Save" on one line and
			// "(Points)" on the next.
			lock(m_SyncThis)
			{
				if(m_ProgressForm != null)
				{
					m_ProgressForm.Progress = e.OperationSt.ProgressPercentage;
					m_ProgressForm.Activity = e.OperationSt.OperationName + "\n("+e.OperationSt.ActivityName+")";
				}
				// Only a finalised report stores its Error, which may be null on success, and it
				// overwrites the value the worker cleared when it started.
				if(e.OperationSt.IsFinalised)
				{
					m_LastException = e.OperationSt.Error;
				}
			}
		}

		/// <summary>
		/// Shown event handler.
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">event data</param>
		private void ShownHandler(object sender, EventArgs e)
		{
			// Releases the worker thread that is waiting for the percent progress form to appear.
			m_ShownEvent.Set();
		}

		private void ProgressForm_OperationCanceled(object sender, EventArgs e)
		{
			// The flag is set before the cancel request, so the caller sees canceled as true even
			// if the request throws. The cast requires the remote object to implement
			// ICommonAsyncOperation.
			m_OperationIsCanceled = true;
			((ICommonAsyncOperation)m_StructureConfig).CancelOperation();
		}
 
		private void ThreadSetMachineFormulas(object args)
		{
			// Blocks until the progress form's Shown handler signals; SetMonitoringFormulas resets
			// the event before starting this thread.
			m_ShownEvent.WaitOne();

			SetMachineModelMonitoringFormulasArgs sa = (SetMachineModelMonitoringFormulasArgs)args;
			// Cleared here on the worker before the operation begins; a finalised state report or
			// the catch block below may set it again.
			m_LastException = null;
			AsyncOperationController aoc = null;
			try
			{
				aoc = BeginSetMachineModelMonitoringFormulas(sa.MachineModelId, sa.FormulasDo, sa.AllCreateNew);
				// Subscribed after the begin call returns, so progress and the final error reach
				// the form and m_LastException while WaitOperation blocks.
				aoc.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
				aoc.WaitOperation();
				OperationDone();
			}
			catch(Exception ex)
			{
				m_LastException = ex;
				// Called on failure as well, so the modal dialog can close and the caller's Join
				// can return.
				OperationDone();
			}
			finally
			{
				// aoc is null when the begin call itself threw, and then there is nothing to
				// dispose.
				if(aoc != null)
					aoc.Dispose();
			}


		}

		/// <summary>
		/// Thread starter function
		/// </summary>
		/// <param name="args">Parameters for set points configuration operation.</param>
		private void ThreadSetElementModelPoints(object args)
		{
			// Worker for SetElementModelPoints. It follows the same sequence as
			// ThreadSetMachineFormulas: wait for the dialog, begin, subscribe, wait, mark done.
			m_ShownEvent.WaitOne();

			SetElementModelPointsArgs sa = (SetElementModelPointsArgs)args;
			m_LastException = null;
			AsyncOperationController aoc = null;
			try
			{
				aoc = BeginSetElementModelPoints(sa.ElementModelId, sa.Pointsdo, sa.AllCreateNew);
				aoc.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
				aoc.WaitOperation();
				OperationDone();
			}
			catch(Exception ex)
			{
				m_LastException = ex;
				OperationDone();
			}
			finally
			{
				if(aoc != null)
					aoc.Dispose();
			}
		}

		/// <summary>
		/// Thread starter function
		/// </summary>
		/// <param name="args">Parameters for set points configuration operation.</param>
		private void ThreadSetMachineModelPoints(object args)
		{
			// Worker for SetMachineModelPoints with the same sequence; the args object is cast
			// back from the object parameter that ParameterizedThreadStart supplies.
			m_ShownEvent.WaitOne();

			SetMachineModelPointsArgs sa = (SetMachineModelPointsArgs)args;
			m_LastException = null;
			AsyncOperationController aoc = null;
			try
			{
				aoc = BeginSetMachineModelPoints(sa.MachineModelId, sa.Pointsdo, sa.AllCreateNew);
				aoc.StateChanged += new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
				aoc.WaitOperation();
				OperationDone();
			}
			catch(Exception ex)
			{
				m_LastException = ex;
				OperationDone();
			}
            finally
            {
                if (aoc != null)
                    aoc.Dispose();
            }
		}

		private void ThreadGetDatabase()
		{
			// Waits only when a marquee form exists, mirroring GetDatabase, which shows the form
			// only in that case.
			if(m_ProgressFormMarquee != null)
			{
				m_ShownEvent.WaitOne();
			}
			
			// A failure is stored for the caller, and the marquee form is finalised in any case.
			m_LastException = null;
			try
			{
				// The result goes into a field because a ThreadStart delegate has no argument or
				// return value; GetDatabase reads it after Join.
				m_DatabaseProps = m_StructureConfig.GetDBProperties();
			}
			catch(Exception ex)
			{
				m_LastException = ex;
			}
			// Called on both paths, so the marquee form becomes closable and GetDatabase's modal
			// call can return.
			HideProgressForm();
			// Leaves the event reset after the read; the threaded calls in this class reset it
			// themselves before starting a worker.
			m_ShownEvent.Reset();
		}

		private void ThreadCalcMachineFormulaTest(object args)
		{
			// Worker for CalcMachineFormulaTest. Unlike the point-set workers, it uses an
			// AOCCalcFormulaTest so that the typed script result can be read after waiting.
			if(m_ProgressForm != null)
			{
				m_ShownEvent.WaitOne();
			}

			m_LastException = null;
			CalcMachineFormulaTestArgs cfa = (CalcMachineFormulaTestArgs)args;
			try
			{
				// The begin call comes before the controller is created, and there is no null
				// check, so a disconnected state lands in the catch block and in m_LastException.
				m_StructureConfig.BeginCalcMachineFormulaTest(cfa.m_MachineModelID, cfa.m_FormulaText);
				using(AOCCalcFormulaTest aoc = new AOCCalcFormulaTest(m_ConnController))
				{
					AsyncOperationController.StateChangedEventHandler evh = new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
					aoc.StateChanged += evh;
					aoc.WaitOperation();
					// The handler is removed before the result is read, and the controller is
					// disposed at the end of the using block.
					aoc.StateChanged -= evh;
					// Stored in the shared args object; the caller reads it after Join.
					cfa.m_Result = aoc.Result;
				}
				if(m_ProgressForm != null)
				{
					// Cancellation is switched off before the form is marked closable, on both the
					// success path and the failure path.
					m_ProgressForm.CancelationEnabled = false;
					OperationDone();
				}
			}
			catch(Exception ex)
			{
				m_LastException = ex;
				if(m_ProgressForm != null)
				{
					m_ProgressForm.CancelationEnabled = false;
					OperationDone();
				}
			}
		}

		private void ThreadCalcPointFormulaTest(object args)
		{
			// Worker for CalcPointFormulaTest, with the same structure as
			// ThreadCalcMachineFormulaTest but the point begin call.
			if(m_ProgressForm != null)
			{
				m_ShownEvent.WaitOne();
			}

			m_LastException = null;
			CalcPointFormulaTestArgs cfa = (CalcPointFormulaTestArgs)args;
			try
			{
				m_StructureConfig.BeginCalcPointFormulaTest(cfa.m_PointSettingsID, cfa.m_SignalType, cfa.m_FormulaText);
				using(AOCCalcFormulaTest aoc = new AOCCalcFormulaTest(m_ConnController))
				{
					AsyncOperationController.StateChangedEventHandler evh = new AsyncOperationController.StateChangedEventHandler(OperationStateChanged);
					aoc.StateChanged += evh;
					aoc.WaitOperation();
					aoc.StateChanged -= evh;
					cfa.m_Result = aoc.Result;
				}
				if(m_ProgressForm != null)
				{
					m_ProgressForm.CancelationEnabled = false;
					OperationDone();
				}
			}
			catch(Exception ex)
			{
                m_LastException = ex;
				if(m_ProgressForm != null)
				{
					m_ProgressForm.CancelationEnabled = false;
					OperationDone();
				}
			}
		}		
		#endregion

        #region IDispose Members
        public void Dispose()
        {
            // Delegates compare by target and method, so these newly created delegates remove the
            // subscriptions made in the constructor.
            if (m_ProgressForm != null)
            {
                m_ProgressForm.OperationCanceled -= new EventHandler(ProgressForm_OperationCanceled);
            }
            m_ConnController.Disconnected -= new VDEConnectionController.DisconnectedEventHandler(ServerDisconnected);
            m_ConnController.Connected -= new VDEConnectionController.ConnectedEventHandler(ServerConnected);
            // From here on RefTbl returns null.
            m_RefTbl = null;
        }
        #endregion
        #region private classes
        /// <summary>
        /// Read-only bundle passed through ParameterizedThreadStart to ThreadSetMachineModelPoints;
        /// the other Set args classes play the same role for their workers.
        /// </summary>
        private sealed class SetMachineModelPointsArgs
		{
			public readonly Guid MachineModelId;
			public readonly PointsDO Pointsdo;
			public readonly bool AllCreateNew;
			public SetMachineModelPointsArgs(Guid machineModelId, PointsDO pointsdo, bool allCreateNew)
			{
				this.MachineModelId = machineModelId; this.Pointsdo = pointsdo; this.AllCreateNew = allCreateNew;
			}
		}

		private sealed class SetMachineModelMonitoringFormulasArgs
		{
			public readonly Guid MachineModelId;
			public readonly MonitoringFormulaDO[] FormulasDo;
			public readonly bool AllCreateNew;
			public SetMachineModelMonitoringFormulasArgs(Guid machineModelId, MonitoringFormulaDO[] formulasdo, bool allCreateNew)
			{
				this.MachineModelId = machineModelId; this.FormulasDo = formulasdo; this.AllCreateNew = allCreateNew;
			}
		}

		private sealed class SetElementModelPointsArgs
		{
			public readonly Guid ElementModelId;
			public readonly ModelPointsDO Pointsdo;
			public readonly bool AllCreateNew;
			public SetElementModelPointsArgs(Guid elementModelId, ModelPointsDO pointsdo, bool allCreateNew)
			{
				this.ElementModelId = elementModelId; this.Pointsdo = pointsdo; this.AllCreateNew = allCreateNew;
			}
		}

		/// <summary>
		/// The input fields are read-only. m_Result is the one writable field: the worker sets it
		/// and the caller reads it after Join.
		/// </summary>
		private sealed class CalcMachineFormulaTestArgs
		{
			public readonly Guid m_MachineModelID;
			public readonly string m_FormulaText;
			public VDECommon.ScriptResultInfo m_Result;

			public CalcMachineFormulaTestArgs(Guid machineModelID, string formulaText)
			{
				m_MachineModelID = machineModelID;
				m_FormulaText = formulaText;
			}
		}

		/// <summary>
		/// Point-test counterpart of CalcMachineFormulaTestArgs, adding the signal type.
		/// </summary>
		private sealed class CalcPointFormulaTestArgs
		{
			public readonly Guid m_PointSettingsID;
			public readonly DomainObjects.SignalTypes m_SignalType;
			public readonly string m_FormulaText;
			public VDECommon.ScriptResultInfo m_Result;

			public CalcPointFormulaTestArgs(Guid pointSettingsID, DomainObjects.SignalTypes signalType, string formulaText)
			{
				m_PointSettingsID = pointSettingsID;
				m_SignalType = signalType;
				m_FormulaText = formulaText;
			}
		}

		/// <summary>
		/// Async operation controller
		/// </summary>
		private sealed class AOCCalcFormulaTest:AsyncOperationController
		{		
			/// <summary>
			/// Async operation controller that also captures the typed result of a formula test.
			/// The result stays unset when the operation reports no result.
			/// </summary>
			VDECommon.ScriptResultInfo  m_Result;
			public AOCCalcFormulaTest(ConnectionController cc): base(cc){}
			public VDECommon.ScriptResultInfo Result
			{
				get{ return m_Result; }
			}
			/// <summary>
			/// Overrides the base hook for collecting a result. The object is cast to
			/// ScriptResultInfo only when m_AsyncOperation reports that a result exists, and a
			/// result of another type throws InvalidCastException.
			/// </summary>
			protected override void GetOperationResult()
			{
				object result;
				if(m_AsyncOperation.GetOperationResult(out result))
					m_Result = (VDECommon.ScriptResultInfo)result;
			}
		}
		#endregion
	}
}
