namespace Zenledor.DomainObjects
{
	/// <summary>
	/// State of the prognosis of a parameter in an inspection report.
	/// </summary>
	public enum InspRepPrognosisStatus
	{
		/// <summary>No prognosis could be made.</summary>
		NoPrognosis = 0,
		NoResults = NoPrognosis,
		/// <summary>A prognosis was made.</summary>
		Ok = 1,
		HaveResults = Ok,
		SmoothlyChanging = Ok
	}
}
