/*
 * Editing-mode server node whose properties setter saves changes through the controller.
 */
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public class EditWorkShopServerNode : WorkShopServerNode
	{
		internal EditWorkShopServerNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct, args)
		{
		}

		/// <summary>
		/// Returns copy of WorkShopServer properties
		/// </summary>
		public override WorkshopServer ServerProperties
		{
			get 
			{
				return base.ServerProperties;
			}
			set
			{

				// The caller's object gets this server's identifier. The controller and the local
				// copy each receive separate clones, and a controller failure leaves the local
				// copy unchanged.
				value.Identifier=m_ServerDO.Properties.Identifier;
				WorkShopServerDO	wshsDO=new WorkShopServerDO();
				
				wshsDO.Properties=value.Clone() as WorkshopServer;
				m_FStruct.Controller.SetWorkShopServerInfo(wshsDO);
				m_ServerDO.Properties=value.Clone() as WorkshopServer;
			}
		}
	}
}
