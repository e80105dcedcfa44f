/*
 * Tree node for a workshop, wrapping its record and linking to a parent division or, when there is
 * none, the plant. The name and code maps come from the constructor args and are updated in place
 * when properties change, so uniqueness is checked against every other holder of those maps.
 * Machines and routes are loaded from the controller on first access and cached; the server is
 * loaded once behind a flag because a workshop may have none. Creating and deleting the server
 * also go through the controller and keep that cache in step.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Collections.Generic;

namespace Zenledor.VDEHModel
{
	public class WorkShopNode : DivisionOrWorkShopNode
	{
		internal class NodeFactoryArgs
		{
			public WorkShopDO		WshDO;
			public PlantNode		ParentPlant;
			public DivisionNode		ParentDivision;
			public Dictionary<string, System.Guid>	NamesArray;
			public Dictionary<int, System.Guid>		CodesArray;
		}

		internal static WorkShopNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs 	args)
		{
			return new WorkShopNode(fstruct, args);
		}

		private WorkShopDO								m_WshDO;
		private readonly string							m_IconName="Shop";
		private MachinesNode							m_Machines;

		private WorkShopServerNode						m_WorkShopServer;
		private	bool									m_WorkShopServerIsLoaded=false;

		/// <summary>
		/// Maps workshop code to workshop id; CanHaveCode and the properties setter read and update
		/// it.
		/// </summary>
		private Dictionary<int, System.Guid>		m_CodesArray;
		// storage for dev logical numbers 
		// -  key is DeviceLogicalNumber, 
		// -  value is corresponding device id
		private Dictionary<int, System.Guid>		m_DevLogicalNumbers=new Dictionary<int, System.Guid>();

		private RoutesNode						m_Routes;

		internal WorkShopNode(FactoryStruct fstruct, NodeFactoryArgs 		args) : base(fstruct)
		{
			m_WshDO=args.WshDO;
			m_ParentDivision=args.ParentDivision;
			m_ParentPlant=args.ParentPlant;
			m_NamesArray=args.NamesArray;
			m_CodesArray=args.CodesArray;

		}

		public override System.Guid Identifier 
		{ 
			get { return m_WshDO.Properties.Identifier; }
		}

		public override StructNode ParentNode
		{
			get 
			{ 
				if(m_ParentDivision==null)
					return m_ParentPlant; 

				return m_ParentDivision;
			}
		}

		public override string NodeName
		{
			get { return m_WshDO.Properties.Name; }
		}

		public override object NodeIcon
		{
			get { return ResourceLoaderGra.GetGraphics(m_IconName); }
		}

		public override string  IconName
		{
			get { return m_IconName; }
		}

		/// <summary>
		/// For example, a parent path "Plant\Div" and name "Shop1" give "Plant\Div\Shop1".
		/// </summary>
		public override string FullPath 
		{
			get
			{
				string			path;

				if (m_ParentDivision!=null)
					path=string.Format("{0}\\{1}", m_ParentDivision.FullPath, m_WshDO.Properties.Name);

				else
					path=string.Format("{0}\\{1}", m_ParentPlant.FullPath, m_WshDO.Properties.Name);

				return path;
			}
		}

		#region Properties
		/// <summary>
		/// Returns copy of  Workshop properties 
		/// </summary>
		public WorkShop WorkShopProperties
		{
			get
			{
				return m_WshDO.Properties.Clone() as WorkShop;
			}
			set
			{				
				// The caller's object is forced to this workshop's identifier, so the checks below
				// treat its own current name and code as free.
				value.Identifier=m_WshDO.Properties.Identifier;
				if  (m_NamesArray.ContainsKey(value.Name) && m_NamesArray[value.Name]!=m_WshDO.Properties.Identifier)
					throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchName"));

				if(!CanHaveCode(value.Code))
					throw new ArgumentException(ResourceLoaderStr.GetString("ErrorNodeExistsSuchCode"));

				// Old name and code are kept so the maps can be rekeyed after the controller save
				// succeeds; if that save throws, the local record and maps stay unchanged.
				string			prevName=m_WshDO.Properties.Name;
				int				prevCode=m_WshDO.Properties.Code;

				WorkShopDO		wshDO=new WorkShopDO();

				wshDO.Properties=value.Clone() as WorkShop;
				m_FStruct.Controller.SetWorkShopInfo(wshDO);
				m_WshDO.Properties=value.Clone() as WorkShop;

				if  (prevName!=m_WshDO.Properties.Name)
				{
					m_NamesArray.Remove(prevName);
					m_NamesArray.Add(m_WshDO.Properties.Name, m_WshDO.Properties.Identifier);
				}

				if(prevCode!=m_WshDO.Properties.Code)
				{
					m_CodesArray.Remove(prevCode);
					m_CodesArray.Add(m_WshDO.Properties.Code, m_WshDO.Properties.Identifier);
				}
			}
		}
		#endregion

		#region Childs
		public MachinesNode Machines
		{
			get
			{
				if ( m_Machines==null)
				{
					MachineDO[]		machDOs=m_FStruct.Controller.GetMachines(m_WshDO.Properties.Identifier);
					MachinesNode.NodeFactoryArgs	mnodeFactoryArgs=new MachinesNode.NodeFactoryArgs();
					mnodeFactoryArgs.MachDOs=machDOs;
					mnodeFactoryArgs.ParentWorkShop=this;
					// The device logical number map is passed by reference, so the machines node
					// works with the map owned by this workshop.
					mnodeFactoryArgs.WSDevLogicalNumbers=m_DevLogicalNumbers;
					
					m_Machines=MachinesNode.NodeFactory(m_FStruct, mnodeFactoryArgs);
				}

				return m_Machines;
			}
		}

		public WorkShopServerNode WorkShopServer
		{
			get
			{
				// A flag rather than a null check is used, so a workshop without a server does not
				// query the controller on every read; the field then stays null.
				if (! m_WorkShopServerIsLoaded)
				{
					WorkShopServerDO		wshsDO=m_FStruct.Controller.GetWorkShopServer(m_WshDO.Properties.Identifier);

					if (wshsDO!=null)
					{
						WorkShopServerNode.NodeFactoryArgs		wshsFactArgs=new WorkShopServerNode.NodeFactoryArgs();

						wshsFactArgs.ParentNode=this;
						wshsFactArgs.ServerDO=wshsDO;

						m_WorkShopServer=WorkShopServerNode.NodeFactory(m_FStruct, wshsFactArgs);
					}

					m_WorkShopServerIsLoaded=true;
				}

				return m_WorkShopServer;
			}
		}

		public RoutesNode Routes
		{
			get
			{
				if (m_Routes==null)
				{
					RouteDO[]		routeDOs=m_FStruct.Controller.GetRoutes(m_WshDO.Properties.Identifier);
					RoutesNode.NodeFactoryArgs	rnodeFactoryArgs=new RoutesNode.NodeFactoryArgs();

					rnodeFactoryArgs.ParentWorkshop=this;
					rnodeFactoryArgs.RouteDOs=routeDOs;

					m_Routes=RoutesNode.NodeFactory(m_FStruct, rnodeFactoryArgs);
				}

				return m_Routes;
			}
		}
		#endregion

		/// <summary>
		/// True when the code is unused or already belongs to this workshop, so resaving an
		/// unchanged code passes.
		/// </summary>
		public bool CanHaveCode(int code)
		{
			return (!m_CodesArray.ContainsKey(code) || m_CodesArray[code]==m_WshDO.Properties.Identifier);
		}
		/// <summary>
		/// Create new server for current workshop
		/// </summary>
		public void CreateWSServer()
		{
			// Only one server per workshop: if the controller already has one, an
			// ArgumentException is thrown.
			if( m_FStruct.Controller.GetWorkShopServer(m_WshDO.Properties.Identifier)==null)
			{
				WorkShopServerDO				wshsrv=new WorkShopServerDO();

				wshsrv.Properties.Address="";

				m_FStruct.Controller.CreateWorkShopServer(m_WshDO.Properties.Identifier, wshsrv);

				WorkShopServerNode.NodeFactoryArgs			wsnFactoryArgs=new WorkShopServerNode.NodeFactoryArgs();

				wsnFactoryArgs.ParentNode=this;
				wsnFactoryArgs.ServerDO=wshsrv;

				// Clearing the flag and reading WorkShopServer reloads the server from the
				// controller, so the node wraps the stored record rather than the local one.
				m_WorkShopServerIsLoaded=false;
				m_WorkShopServer=WorkShopServer;
			}
			else
				throw new ArgumentException(ResourceLoaderStr.GetString("ErrorOnlyOneServerInShop"));
		}

		public void DeleteWSServer()
		{
			// Throws if the workshop has no server, because the server node is dereferenced
			// directly.
			m_FStruct.Controller.DeleteWorkShopServer(WorkShopServer.Identifier);

			// The loaded flag stays true, so later reads of WorkShopServer return null without
			// querying the controller.
			m_WorkShopServer.Dispose();

			m_WorkShopServer=null;
		}
	}
}
