using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	/// <summary>
	/// Codes run 1 to 8 without gaps after the -1 Undefined value; adding a kind means taking 9 and
	/// DispId 10.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class SignalTypesScriptObject
	{
		/// <summary>
		/// SignalTypeUndefined
		/// </summary>
		[DispId(1)]
		public int SignalTypeUndefined 
		{
			get { return -1; }
		}
		/// <summary>
		/// SignalTypeWave
		/// </summary>
		[DispId(2)]
		public int SignalTypeWave
		{
			get { return 1; }
		}
		/// <summary>
		/// SignalTypeSpectrum
		/// </summary>
		[DispId(3)]
		public int SignalTypeSpectrum
		{
			get { return 2; }
		}
		/// <summary>
		/// SignalTypeEnSpectrum
		/// </summary>
		[DispId(4)]
		public int SignalTypeEnSpectrum
		{
			get { return 3; }
		}
		/// <summary>
		/// SignalTypeParameter
		/// </summary>
		[DispId(5)]
		public int SignalTypeParameter
		{
			get { return 4; }
		}
		/// <summary>
		/// SignalTypeRPM
		/// </summary>
		[DispId(6)]
		public int SignalTypeRPM
		{
			// RPM is its own signal kind, separate from Parameter (4) and RegimeParameter (6).
			get { return 5; }
		}
		/// <summary>
		/// SignalTypeRegimeParameter
		/// </summary>
		[DispId(7)]
		public int SignalTypeRegimeParameter
		{
			get { return 6; }
		}
		/// <summary>
		/// SignalTypeLongSignal
		/// </summary>
		[DispId(8)]
		public int SignalTypeLongSignal
		{
			get { return 7; }
		}
		/// <summary>
		/// SignalTypeEnvelope
		/// </summary>
		[DispId(9)]
		public int SignalTypeEnvelope
		{
			get { return 8; }
		}
	}
}
