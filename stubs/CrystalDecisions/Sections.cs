// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	using System.Collections.Generic;

	/// <summary>
	/// The sections of a layout.
	/// </summary>
	public class Sections
	{
		private readonly List<Section> m_Sections = new List<Section>();

		public Section this[int index]
		{
			get { return m_Sections[index]; }
		}
	}
}
