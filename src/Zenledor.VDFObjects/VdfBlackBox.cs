/*
 * Holds one black box record as read-only values for COM automation clients: shop, machine, a time
 * span with a step, and its parameter trends. The values are set only through Initialize, which
 * COM cannot see. Until Initialize runs, the IDs are -1 and both times are
 * VdfConsts.VdfUndefinedTime. Each time is exposed as a whole-second DateTime plus a separate
 * millisecond part.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDFObjects
{
	/// <summary>
	/// VdfBlackBox class.
	/// </summary>
	[Guid("83A9A9CA-9AD2-4E27-BFF9-7F9281E7BFBD")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class VdfBlackBox
	{
		public VdfBlackBox()
		{}


		private int m_ShopID = -1;
		public int ShopID
		{
			get { return m_ShopID; }
		}

		private int m_MachineNum = -1;
		public int MachineNum
		{
			get { return m_MachineNum; }
		}
		
		
		private DateTime m_FirstTime = VdfConsts.VdfUndefinedTime;
		public DateTime FirstTime
		{
			get { return VdfUtils.RemoveMilliSeconds(m_FirstTime); }
		}

		public int FirstTimeMSec
		{
			get { return m_FirstTime.Millisecond; }
		}

		private DateTime m_LastTime = VdfConsts.VdfUndefinedTime;
		public DateTime LastTime
		{
			get { return VdfUtils.RemoveMilliSeconds(m_LastTime); }
		}

		public int LastTimeMSec
		{
			get { return m_LastTime.Millisecond; }
		}


		private int m_Step;
		public int Step
		{
			get { return m_Step; }
		}


		private VdfParameterTrends m_ParameterTrends;
		public object ParameterTrends
		{
			// Marshalled as IDispatch, so late-bound clients receive the trend collection as an
			// automation object.
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get { return m_ParameterTrends; }

		}

		[ComVisible(false)]
		public bool Initialize
			(int shopID,
			 int machineNum,
			 DateTime firstTime,
			 DateTime lastTime,
			 int step,
			 VdfParameterTrends parameterTrends)
		{
			m_ShopID = shopID;
			m_MachineNum = machineNum;
			m_FirstTime = firstTime;
			m_LastTime = lastTime;
			m_Step = step;

			m_ParameterTrends = parameterTrends;

			return true;
		}

		/// <summary>
		/// Keeps the milliseconds that FirstTime strips, and is visible to .NET callers only.
		/// </summary>
		[ComVisible(false)]
		public DateTime StartTime
		{
			get { return m_FirstTime; }
		}
	}
}
