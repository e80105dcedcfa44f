// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
using System;

namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// A point of a route sent to a device: its id, number and name, and the machine, point,
	/// shaft, wave, band and transducer properties it is measured with.
	/// </summary>
	public interface IAstdDict_RoutePoint
	{
		void SetID(Guid id);
		void SetIntID(uint nID);
		void SetNumberInRoute(uint nNumber);
		void SetPointName(string bstrName);
		void SetSignalType(ushort nSignalType);
		void SetMachine(IAstdDict_MachineProp pMachine);
		/// <summary>
		/// pPoint is an IAstdDict_PointProp.
		/// </summary>
		void SetPoint(object pPoint);
		void SetShaft(IAstdDict_ParamProp pShaft);
		/// <summary>
		/// The transducer of channel nChannel (0-based).
		/// </summary>
		void SetTrn(uint nChannel, IAstdDict_TransducerProp pTransducer);
		/// <summary>
		/// pWave is an IAstdDict_WaveProp2; each call adds one wave.
		/// </summary>
		void SetWave(object pWave);
		/// <summary>
		/// pBand is an IAstdDict_Band or an object array of them; each call adds one.
		/// </summary>
		void SetBand(object pBand);
	}
}
