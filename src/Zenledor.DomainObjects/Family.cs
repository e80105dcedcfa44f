using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A family: a named group of parameters of a machine model.
	/// </summary>
	[Serializable]
	public class Family : Description
	{
	}
}
