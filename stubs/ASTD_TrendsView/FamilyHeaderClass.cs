// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the family header set on it, as a copy (see TagHeaderClass).
	/// </summary>
	public class FamilyHeaderClass : FamilyHeader
	{
		private tFamilyHeader m_Data = Empty();

		public tFamilyHeader Data
		{
			get { return Copy(m_Data); }
			set { m_Data = Copy(value); }
		}

		public tFamilyDataHeader FamilyDataHeader
		{
			get { return FamilyDataHeaderClass.Copy(m_Data.fDataHeader); }
			set { m_Data.fDataHeader = FamilyDataHeaderClass.Copy(value); }
		}

		public static tFamilyHeader Empty()
		{
			tFamilyHeader header = new tFamilyHeader();
			header.fCompanyName = new ushort[255];
			header.fPlantName = new ushort[255];
			header.fShopName = new ushort[255];
			header.fMachineName = new ushort[255];
			header.fModelName = new ushort[255];
			header.fFamilyName = new ushort[255];
			header.fDataHeader = FamilyDataHeaderClass.Empty();
			return header;
		}

		public static tFamilyHeader Copy(tFamilyHeader header)
		{
			header.fCompanyName = TagHeaderClass.CopyText(header.fCompanyName);
			header.fPlantName = TagHeaderClass.CopyText(header.fPlantName);
			header.fShopName = TagHeaderClass.CopyText(header.fShopName);
			header.fMachineName = TagHeaderClass.CopyText(header.fMachineName);
			header.fModelName = TagHeaderClass.CopyText(header.fModelName);
			header.fFamilyName = TagHeaderClass.CopyText(header.fFamilyName);
			header.fDataHeader = FamilyDataHeaderClass.Copy(header.fDataHeader);
			return header;
		}
	}
}
