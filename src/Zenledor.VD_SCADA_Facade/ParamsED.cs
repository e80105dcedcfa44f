/*
 * Declares the vibration-input and node pieces that ParametersDO holds in arrays: VibroIn carries
 * an array of numbered float parameters, and NodeED carries a state word and a fixed array of
 * diagnosis flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VD_SCADA_Facade
{
	[Guid("B2BF2334-3EC0-420a-B09F-7BB6F64E0281")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Serializable]
	public class VibroInParam
	{
		#region Number
		private int m_Number = 0;

		public int Number
		{
			set { m_Number = value;}
			get { return m_Number;}
		}
		#endregion

		#region Param
		/// <summary>
		/// No initializer, so Param is null until assigned, and reading Param.Value on a fresh
		/// object throws.
		/// </summary>
		private FloatParam m_Param;

		public FloatParam Param
		{
			set { m_Param = value;}
			get { return m_Param;}
		}
		#endregion
	}

	[Guid("33D33D31-460B-461b-970D-2F510C521AD5")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Serializable]
	public class VibroIn
	{
		#region Params
		/// <summary>
		/// Not allocated here, so Params is null on a new VibroIn, and its length is whatever the
		/// assigner supplies.
		/// </summary>
		private VibroInParam[] m_Params;

		public VibroInParam[] Params
		{
			set { m_Params = value;}
			get { return m_Params;}
		}
		#endregion
	}


	[Guid("38F95D38-CFDF-4c3c-B9C5-D2B6A1BC94E0")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Serializable]
	public class NodeED
	{
		#region State
		private uint m_State;

		public uint State
		{
			get { return m_State; }
			set { m_State = value; }
		}
		#endregion

		#region NodeDiagnosis
		/// <summary>
		/// Allocated with NODEDIAGNOSIS_COUNT (28) slots; the property is get-only, so flags are
		/// set in place.
		/// </summary>
		private bool[] m_NodeDiagnosis = new bool[DataObjectConsts.NODEDIAGNOSIS_COUNT];

		public bool[] NodeDiagnosis
		{
			get { return m_NodeDiagnosis; }
		}
		#endregion
	}
}
