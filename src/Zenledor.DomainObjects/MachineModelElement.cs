using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An element of a machine model.
	/// </summary>
	[Serializable]
	public class MachineModelElement : Description
	{
	}
}
