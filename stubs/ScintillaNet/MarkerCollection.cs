// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	using System.Collections.Generic;

	/// <summary>
	/// The 32 markers and the lines they are set on (a line keeps a mask of marker numbers).
	/// </summary>
	public class MarkerCollection
	{
		private readonly Marker[] m_Markers = new Marker[32];
		private readonly Dictionary<int, uint> m_LineMasks = new Dictionary<int, uint>();

		public MarkerCollection()
		{
			for (int i = 0; i < m_Markers.Length; i++)
			{
				m_Markers[i] = new Marker();
			}
		}

		public Marker this[int number]
		{
			get { return m_Markers[number]; }
		}

		/// <summary>Sets the markers of the mask on a line.</summary>
		public void AddInstanceSet(int line, uint markerMask)
		{
			uint mask;
			m_LineMasks.TryGetValue(line, out mask);
			m_LineMasks[line] = mask | markerMask;
		}

		public void DeleteAll()
		{
			m_LineMasks.Clear();
		}
	}
}
