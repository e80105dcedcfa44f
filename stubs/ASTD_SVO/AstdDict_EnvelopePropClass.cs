// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	/// <summary>
	/// Envelope settings: the wave settings and the filter pass bands, in the order added.
	/// </summary>
	public class AstdDict_EnvelopePropClass : AstdDict_WavePropClass, IAstdDict_EnvelopeProp
	{
		private readonly List<KeyValuePair<float, float>> m_Filters = new List<KeyValuePair<float, float>>();

		/// <summary>
		/// The pass bands added, Key as low and Value as high frequency.
		/// </summary>
		public IList<KeyValuePair<float, float>> Filters
		{
			get { return m_Filters.AsReadOnly(); }
		}

		public void AddFilter(float rLowFrequency, float rHighFrequency)
		{
			m_Filters.Add(new KeyValuePair<float, float>(rLowFrequency, rHighFrequency));
		}
	}
}
