using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IRouteData2.
	/// </summary>
	[Guid("798E4A85-EB98-49ad-92F4-6372F2629B90")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IRouteData2
	{ 
		/// <summary>
		/// A separate interface so that IRouteData keeps its published layout; this adds the
		/// position of the point in the route.
		/// </summary>
		IVibroPointData CreateNewVibroPoint(int numberInRoute);
	}
}
