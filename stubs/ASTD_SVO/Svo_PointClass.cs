// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the point's settings and data. A channel's signal array is made when it is first
	/// asked for.
	/// </summary>
	public class Svo_PointClass : Stubs.ComObject, ISvo_Point
	{
		static Svo_PointClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly AstdDict_PointPropClass m_Settings = new AstdDict_PointPropClass();
		private readonly Svo_BandPropArrayClass m_Bands = new Svo_BandPropArrayClass();
		private readonly Svo_TrendsForCascadeClass m_TrendsForCascade = new Svo_TrendsForCascadeClass();
		private readonly Dictionary<int, Svo_SignalArrayClass> m_Signals = new Dictionary<int, Svo_SignalArrayClass>();

		public IAstdDict_PointProp settings
		{
			get { return m_Settings; }
		}

		public ISvo_BandPropArray Bands
		{
			get { return m_Bands; }
		}

		public ISvo_TrendsForCascade TrendsForCascade
		{
			get { return m_TrendsForCascade; }
		}

		public ISvo_SignalArray get_Signals(int nChannel)
		{
			Svo_SignalArrayClass signals;
			if (!m_Signals.TryGetValue(nChannel, out signals))
			{
				signals = new Svo_SignalArrayClass();
				m_Signals.Add(nChannel, signals);
			}
			return signals;
		}
	}
}
