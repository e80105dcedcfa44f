using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	/// <summary>
	/// Scripts read these codes by name through late binding, so each DispId and returned number
	/// must stay fixed once scripts depend on them.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ValueTypesScriptObject
    {
		/// <summary>
		/// Root Mean Square value
		/// </summary>
		[DispId(1)]		
		public int Rms
		{
			get { return 1; }
		}
		/// <summary>
		/// Peak Value
		/// </summary>
		[DispId(2)]		
		public int Peak
		{
			get { return 2; }
		}
		/// <summary>
		/// Peak to Peak Value
		/// </summary>
		[DispId(3)]		
		public int PeakPeak
		{
			get { return 3; }
		}
		/// <summary>
		/// Phase Value in Degree
		/// </summary>
		[DispId(4)]		
		public int Phase
		{
			// The codes are not consecutive and differ from the DispIds; a script must use the
			// property rather than assume an order.
			get { return 5; }
		}
		/// <summary>
		/// Crest factor
		/// </summary>
		[DispId(5)]		
		public int Creast
		{
			// The name is spelled Creast; renaming it would break scripts that call it by name.
			get { return 14; }
		}
		/// <summary>
		/// Kurtosis 
		/// </summary>
		[DispId(6)]		
		public int Kurtosis
		{
			get { return 15; }
		}
		/// <summary>
		/// Skewness
		/// </summary>
		[DispId(7)]		
		public int Skewness
		{
			get { return 16; }
		}
		/// <summary>
		/// Modulation factor
		/// </summary>
		[DispId(8)]		
		public int ModulationFactor
		{
			get { return 17; }
		}
		/// <summary>
		/// Peak value of the resulting Wave 
		/// </summary>
		[DispId(9)]		
		public int EqPeak
		{
			get { return 18; }
		}
		/// <summary>
		/// Peak to Peak value of the resulting Wave 
		/// </summary>
		[DispId(10)]		
		public int EqPeakPeak
		{
			get { return 19; }
		}
        /// <summary>
		/// RMS value of the resulting Wave 
		/// </summary>
        [DispId(11)]
        public int WaveRms
        {
            get { return 20; }
        }
    }
}
