/*
 * Defines string constants for client, sink and action identifiers, and for key-exchange values: a
 * public key, a shared key and a shared IV.
 */
using System;
using Zenledor.DomainObjects;
namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Summary description for Headers.
	/// </summary>
	public class Headers
	{
		public const string ID = "sc_ClientID";
		public const string SinkID = "sc_SinkID";
		public const string Action = "sc_ActionType";				

		// Key Exchange
		public const string PublicKey = "sc_PublicKey";
		public const string SharedKey = "sc_SharedKey";
		public const string SharedIV = "sc_SharedIV";		
	}
}
