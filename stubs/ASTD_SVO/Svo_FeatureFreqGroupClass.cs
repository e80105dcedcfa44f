// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the group's name, visibility and frequencies; a new group is visible.
	/// </summary>
	public class Svo_FeatureFreqGroupClass : Stubs.ComObject, ISvo_FeatureFreqGroup
	{
		static Svo_FeatureFreqGroupClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly Svo_FeatureFreqArrayClass m_Freqs = new Svo_FeatureFreqArrayClass();

		public Svo_FeatureFreqGroupClass()
		{
			groupVisible = true;
		}

		public string groupName { get; set; }
		public bool groupVisible { get; set; }

		public ISvo_FeatureFreqArray Freqs
		{
			get { return m_Freqs; }
		}
	}
}
