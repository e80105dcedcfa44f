/*
 * Tree node for a workshop's server under its parent workshop node. The factory returns an
 * editable subclass in editing mode, this read-only class in real-time or analyse mode, and null
 * otherwise; here reading properties returns a clone and setting them throws
 * NotSupportedException.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	/// <summary>
	/// WorkShop server node.
	/// </summary>
	public class WorkShopServerNode : StructNode
	{
		internal class NodeFactoryArgs
		{
			public WorkShopServerDO		ServerDO;
			public WorkShopNode			ParentNode;
		}

		internal static WorkShopServerNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
		{
			switch(fstruct.CMode)
			{
				case ClientMode.EditingMode:
					return new EditWorkShopServerNode(fstruct, args);

				case ClientMode.RTMode:
					return new WorkShopServerNode(fstruct, args);

				case ClientMode.AnalyseMode:
					return new WorkShopServerNode (fstruct, args);


				default:
					return null;
			}
		}

		internal WorkShopServerNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
		{
			m_ServerDO=args.ServerDO;
			m_ParentNode=args.ParentNode;
		}

		public override Guid Identifier
		{
			get { return m_ServerDO.Properties.Identifier;}
		}

		public override string NodeName
		{
			// The display name is a fixed resource string, while FullPath below uses the server
			// record's Name, so the two can differ.
			get { return ResourceLoaderStr.GetString("WorkShopServerNodeName"); }
		}

		protected const string		m_IconName="ShopServer";

		public override Object NodeIcon
		{
			get { return ResourceLoaderGra.GetGraphics(m_IconName); }
		}

		public override string IconName
		{
			get { return m_IconName; }
		}

		public override string FullPath
		{
			get
			{
				// For example, parent path "Plant\Shop1" and server name "Srv" give
				// "Plant\Shop1\Srv".
				return string.Format("{0}\\{1}", m_ParentNode.FullPath, m_ServerDO.Properties.Name);
			}
		}		

		protected WorkShopServerDO			m_ServerDO;
		/// <summary>
		/// Set once in the constructor; ParentShop exposes it.
		/// </summary>
		protected readonly WorkShopNode		m_ParentNode;

		public WorkShopNode ParentShop
		{
			get { return m_ParentNode; }
		}

		/// <summary>
		/// Returns copy of WorkShopServer properties
		/// </summary>
		public virtual WorkshopServer ServerProperties
		{
			get 
			{
				return m_ServerDO.Properties.Clone() as WorkshopServer;
			}
			set 
			{
				throw new NotSupportedException();
			}
		}
	}
}
