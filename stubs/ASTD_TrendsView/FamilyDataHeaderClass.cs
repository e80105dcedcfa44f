// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the data header set on it, as a copy (see TagHeaderClass).
	/// </summary>
	public class FamilyDataHeaderClass : FamilyDataHeader
	{
		private tFamilyDataHeader m_Data = Empty();

		public tFamilyDataHeader Data
		{
			get { return Copy(m_Data); }
			set { m_Data = Copy(value); }
		}

		public tTagHeader ArgTag
		{
			get { return TagHeaderClass.Copy(m_Data.fArgTag); }
			set { m_Data.fArgTag = TagHeaderClass.Copy(value); }
		}

		public static tFamilyDataHeader Empty()
		{
			tFamilyDataHeader header = new tFamilyDataHeader();
			header.fArgTag = TagHeaderClass.Empty();
			return header;
		}

		public static tFamilyDataHeader Copy(tFamilyDataHeader header)
		{
			header.fArgTag = TagHeaderClass.Copy(header.fArgTag);
			return header;
		}
	}
}
