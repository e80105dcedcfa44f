// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	public class Svo_SignalArrayClass : Stubs.ComObject, ISvo_SignalArray
	{
		static Svo_SignalArrayClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		/// <summary>
		/// The signal kinds the callers add.
		/// </summary>
		public const uint WaveKind = 1;
		public const uint SpectrumKind = 2;
		public const uint EnvelopeKind = 8;

		private readonly List<ISvo_Signal> m_Items = new List<ISvo_Signal>();

		public uint Count()
		{
			return (uint)m_Items.Count;
		}

		public ISvo_Signal GetAt(uint nIndex)
		{
			return nIndex < m_Items.Count ? m_Items[(int)nIndex] : null;
		}

		public void DeleteAt(uint nIndex)
		{
			m_Items.RemoveAt((int)nIndex);
		}

		public void Add(uint nKind, out ISvo_Signal pSignal)
		{
			switch (nKind)
			{
				case WaveKind:
					pSignal = new Svo_WaveClass();
					break;
				case SpectrumKind:
					pSignal = new Svo_SpectrumClass();
					break;
				case EnvelopeKind:
					pSignal = new Svo_EnvelopeClass();
					break;
				default:
					pSignal = new Svo_SignalClass(nKind);
					break;
			}
			m_Items.Add(pSignal);
		}
	}
}
