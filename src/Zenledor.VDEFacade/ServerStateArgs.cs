using System;
namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Summary description for ServerStateArgs.
	/// </summary>
	public class ServerStateArgs : EventArgs
	{
		/// <summary>
		/// Set once in the constructor and never reassigned.
		/// </summary>
		public readonly OperationState OperationSt;
		
		public ServerStateArgs( OperationState operationst ) { OperationSt = operationst; }
	}
}
