/*
 * Defines two COM-visible, serializable result objects. TagTrendDO records one tag's trend: its
 * name, number, type, int and float bounds, and an untyped value payload. ParametersDO is what
 * GetParameters returns for a device index, and it mixes counters, state enums and relay, block
 * and status flags with fixed-length arrays sized by DataObjectConsts. Those arrays are created in
 * field initializers and exposed through get-only properties, so a producer fills them element by
 * element instead of replacing them. Array slots of reference type stay null until filled.
 */
using System;
using System.Runtime.InteropServices;

using Zenledor.DomainObjects;

namespace Zenledor.VD_SCADA_Facade
{
	/// <summary>
	/// A flat record with public fields only, and nothing in the class ties the int bounds, the
	/// float bounds or the values payload to each other or to tagType.
	/// </summary>
	[Guid("27FA55EC-5C1F-46a4-81FE-36B700842995")]
	[ComVisible(true)]
	[Serializable]
	public class TagTrendDO
	{
		public string tagName;
		public uint tagNumber;
		/// <summary>
		/// TagTypes resolves to the enum declared in this namespace, because members of the
		/// enclosing namespace are found before the using-imported Zenledor.DomainObjects.
		/// </summary>
		public TagTypes tagType;
		public int MaxInt;
		public int MinInt;
		public float MaxFloat;
		public float MinFloat;
		/// <summary>
		/// Typed object, so any payload fits, and readers must cast it back to the shape the
		/// producer stored.
		/// </summary>
		public object values;
	}

	[Guid("4CB3FE97-A8C8-4bc9-BCDA-88996C6984D5")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Serializable]
	public class ParametersDO 
	{
		
		#region DateTime
		/// <summary>
		/// DateTime.MinValue until set.
		/// </summary>
		private DateTime m_DateTime = DateTime.MinValue;

		public DateTime DateTime
		{
			get {return m_DateTime;}
			set { m_DateTime = value;}
		}
		#endregion
		
		#region MH
		private uint m_MH = 0;

		public uint MH
		{
			get {return m_MH;}
			set { m_MH = value;}
		}
		#endregion

		#region RelayWork
		/// <summary>
		/// The relay, block and bus flags all start false and are set independently; no setter
		/// checks or changes any other flag.
		/// </summary>
		private bool m_RelayWork = false;

		public bool RelayWork
		{
			get {return m_RelayWork;}
			set { m_RelayWork = value;}
		}
		#endregion

		#region RelayControl
		private bool m_RelayControl = false;

		public bool RelayControl
		{
			get {return m_RelayControl;}
			set { m_RelayControl = value;}
		}
		#endregion

		#region RelayWarning
		private bool m_RelayWarning = false;

		public bool RelayWarning
		{
			get {return m_RelayWarning;}
			set { m_RelayWarning = value;}
		}
		#endregion

		#region RelayAlarm
		private bool m_RelayAlarm = false;

		public bool RelayAlarm
		{
			get {return m_RelayAlarm;}
			set { m_RelayAlarm = value;}
		}
		#endregion

		#region BlockWork
		private bool m_BlockWork = false;

		public bool BlockWork
		{
			get {return m_BlockWork;}
			set { m_BlockWork = value;}
		}
		#endregion

		#region BlockControl
		private bool m_BlockControl = false;

		public bool BlockControl
		{
			get {return m_BlockControl;}
			set { m_BlockControl = value;}
		}
		#endregion

		#region BlockWarning
		private bool m_BlockWarning = false;

		public bool BlockWarning
		{
			get {return m_BlockWarning;}
			set { m_BlockWarning = value;}
		}
		#endregion

		#region BlockAlarm
		private bool m_BlockAlarm = false;

		public bool BlockAlarm
		{
			get {return m_BlockAlarm;}
			set { m_BlockAlarm = value;}
		}
		#endregion

		#region ModbusWork
		private bool m_ModbusWork = false;

		public bool ModbusWork
		{
			get {return m_ModbusWork;}
			set { m_ModbusWork = value;}
		}
		#endregion

		#region ProfibusWork
		private bool m_ProfibusWork = false;

		public bool ProfibusWork
		{
			get {return m_ProfibusWork;}
			set { m_ProfibusWork = value;}
		}
		#endregion

		#region RALROTIXState
		private uint m_RALROTIXState = 0;

		public uint RALROTIXState
		{
			get {return m_RALROTIXState;}
			set { m_RALROTIXState = value;}
		}
		#endregion

		#region Vitality
		private float m_Vitality;

		public float Vitality
		{
			get {return m_Vitality;}
			set { m_Vitality = value;}
		}
		#endregion

		#region RALROTIXRecoms
		/// <summary>
		/// Allocated once with SDKORECOMS_COUNT (28) entries; the get-only property hands out this
		/// same array, so callers set flags in place and cannot resize or swap it.
		/// </summary>
		private bool[] m_RALROTIXRecoms = new bool[DataObjectConsts.SDKORECOMS_COUNT];

		public bool[] RALROTIXRecoms
		{
			get { return m_RALROTIXRecoms; }
		}
		#endregion

		#region RH
		private uint m_RH = 0;

		public uint RH
		{
			get {return m_RH;}
			set { m_RH = value;}
		}
		#endregion

		#region AssetState
		/// <summary>
		/// No initializer, so AssetState, like AssetRegime below, holds its enum's zero value until
		/// set.
		/// </summary>
		private MachineStateTypes m_AssetState;

		public MachineStateTypes AssetState
		{
			get {return m_AssetState;}
			set { m_AssetState = value;}
		}
		#endregion

		#region AssetRegime
		private MachineRegimeTypes m_AssetRegime;

		public MachineRegimeTypes AssetRegime
		{
			get {return m_AssetRegime;}
			set { m_AssetRegime = value;}
		}
		#endregion

		#region StWarning
		private bool m_StWarning = false;

		public bool StWarning
		{
			get {return m_StWarning;}
			set { m_StWarning = value;}
		}
		#endregion

		#region StAlarm
		private bool m_StAlarm = false;

		public bool StAlarm
		{
			get {return m_StAlarm;}
			set { m_StAlarm = value;}
		}
		#endregion
		
		#region Freqs
		/// <summary>
		/// Sixteen slots (TACHOIN_COUNT), each null until a FloatParam is stored, so Freqs[i].Value
		/// needs a null check on a freshly built object.
		/// </summary>
		private FloatParam[] m_Freqs = new FloatParam[DataObjectConsts.TACHOIN_COUNT];

		public FloatParam[] Freqs
		{
			get { return m_Freqs; }
		}
		#endregion

		#region AssetRecoms
		/// <summary>
		/// Same fixed-size rule as RALROTIXRecoms: ASSETRECOMS_COUNT flags, filled in place.
		/// </summary>
		private bool[] m_AssetRecoms = new bool[DataObjectConsts.ASSETRECOMS_COUNT];

		public bool[] AssetRecoms
		{
			get { return m_AssetRecoms; }
		}
		#endregion

		#region SAUParams
		/// <summary>
		/// Same rule, with SAUPARAMS_COUNT (100) null slots.
		/// </summary>
		private FloatParam[] m_SAUParams = new FloatParam[DataObjectConsts.SAUPARAMS_COUNT];

		public FloatParam[] SAUParams
		{
			get { return m_SAUParams; }
		}
		#endregion

		#region NodeED
		/// <summary>
		/// Sixteen null slots (NODES_COUNT); a NodeED created for a slot brings its own 28-entry
		/// diagnosis array.
		/// </summary>
		private NodeED[] m_NodeED = new NodeED[DataObjectConsts.NODES_COUNT];

		public NodeED[] NodeED
		{
			get { return m_NodeED; }
		}
		#endregion
		
		#region VibroIns
		/// <summary>
		/// Sixteen null slots (VIBROIN_COUNT); on the path VibroIns[i].Params[j].Param.Value, the
		/// slot, the Params array, the element and Param can each be null.
		/// </summary>
		private VibroIn[] m_VibroIns = new VibroIn[DataObjectConsts.VIBROIN_COUNT];

		public VibroIn[] VibroIns
		{
			get { return m_VibroIns; }
		}
		#endregion
		
		#region BadVibroChannelsMask
		/// <summary>
		/// A ushort gives 16 bits, as many as VIBROIN_COUNT.
		/// </summary>
		private ushort m_BadVibroChannelsMask = 0;

		public ushort BadVibroChannelsMask
		{
			get { return m_BadVibroChannelsMask; }
			set { m_BadVibroChannelsMask = value; }
		}
		#endregion
		
		#region BadTachoChannelsMask
		/// <summary>
		/// A ushort holds one bit for each of the 16 tacho channels, matching TACHOIN_COUNT.
		/// </summary>
		private ushort m_BadTachoChannelsMask = 0;

		public ushort BadTachoChannelsMask
		{
			get { return m_BadTachoChannelsMask; }
			set { m_BadTachoChannelsMask = value; }
		}
		#endregion
	}
}
