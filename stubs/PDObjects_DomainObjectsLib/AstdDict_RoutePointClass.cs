// Stand-in for the portable device domain object type library (PDObjects_DomainObjectsLib), whose
// interop assembly is not here: only the members the callers use.
using System;
using System.Collections.Generic;

namespace PDObjects_DomainObjectsLib
{
	/// <summary>
	/// Keeps what is set on it: waves and bands in the order given, transducers by channel.
	/// </summary>
	public class AstdDict_RoutePointClass : AstdDict_RoutePoint
	{
		private readonly List<object> m_Waves = new List<object>();
		private readonly List<object> m_Bands = new List<object>();
		private readonly Dictionary<uint, IAstdDict_TransducerProp> m_Transducers = new Dictionary<uint, IAstdDict_TransducerProp>();

		public Guid ID { get; private set; }
		public uint IntID { get; private set; }
		public uint NumberInRoute { get; private set; }
		public string PointName { get; private set; }
		public ushort SignalType { get; private set; }
		public IAstdDict_MachineProp Machine { get; private set; }
		public object Point { get; private set; }
		public IAstdDict_ParamProp Shaft { get; private set; }

		public IList<object> Waves
		{
			get { return m_Waves.AsReadOnly(); }
		}

		public IList<object> Bands
		{
			get { return m_Bands.AsReadOnly(); }
		}

		public IDictionary<uint, IAstdDict_TransducerProp> Transducers
		{
			get { return m_Transducers; }
		}

		public void SetID(Guid id)
		{
			ID = id;
		}

		public void SetIntID(uint nID)
		{
			IntID = nID;
		}

		public void SetNumberInRoute(uint nNumber)
		{
			NumberInRoute = nNumber;
		}

		public void SetPointName(string bstrName)
		{
			PointName = bstrName;
		}

		public void SetSignalType(ushort nSignalType)
		{
			SignalType = nSignalType;
		}

		public void SetMachine(IAstdDict_MachineProp pMachine)
		{
			Machine = pMachine;
		}

		public void SetPoint(object pPoint)
		{
			Point = pPoint;
		}

		public void SetShaft(IAstdDict_ParamProp pShaft)
		{
			Shaft = pShaft;
		}

		public void SetTrn(uint nChannel, IAstdDict_TransducerProp pTransducer)
		{
			m_Transducers[nChannel] = pTransducer;
		}

		public void SetWave(object pWave)
		{
			m_Waves.Add(pWave);
		}

		public void SetBand(object pBand)
		{
			m_Bands.Add(pBand);
		}
	}
}
