using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IRouteData.
	/// </summary>
	[Guid("28E05F29-A8B0-4037-9BB2-1C3455B02F6A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IRouteData
	{
		Route Properties {get; set;}
		RouteTypes RouteType {get; set;}
		SavedPointTypes SavedPointType {get; set;}
		/// <summary>
		/// PointCount and MeasuredPointCount are kept separately, so a route can be only partly
		/// measured.
		/// </summary>
		uint PointCount {get; set;}
		uint MeasuredPointCount {get; set;}
		byte[] Data {get; set;}
		ISynchroWave[] SynchroWaves {get;}

		IVibroPointData[] VibroPoints {get;}


		/// <summary>
		/// The Create methods add the new object to the matching array and return it.
		/// </summary>
		ISynchroWave CreateNewSynchroWave();

		IVibroPointData CreateNewVibroPoint();
	}
}
