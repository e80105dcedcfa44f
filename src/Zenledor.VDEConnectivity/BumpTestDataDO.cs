/*
 * Carries one bump test event as a serializable data object derived from BaseDO: its identity,
 * event and measurement times, a comment, the HasHummerData flag, and a spectrum given by unit
 * type, frequency limits, amplitudes and a line count. Every property reads and writes its own
 * field directly, with no checks and no link between values.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	// ====================================================================
	// === Bump test event Data Object related to data transporting fro ===
	// === dll to application. It is derived from base DO. ================
	// ===
	// ====================================================================
	public class BumpTestDataDO : BaseDO
	{
		#region Construction

		/// <summary>
		/// Guid.Empty and DateTime.MinValue mark an event whose identity and times are not set yet.
		/// Every other field keeps its default value, so Comment and SpectrumAmplitudes start as
		/// null.
		/// </summary>
		public BumpTestDataDO()
		{
			m_EventId = Guid.Empty;
			m_EventTime = DateTime.MinValue;
			m_MeashurmentTime = DateTime.MinValue;
		}

		#endregion // Construction


		#region Public Properties

		public Guid EventId
		{
			set { m_EventId = value; }
			get { return m_EventId; }
		}

		public DateTime EventTime
		{
			set { m_EventTime = value; }
			get { return m_EventTime; }
		}

		public string Comment
		{
			set { m_Comment = value; }
			get { return m_Comment; }
		}

		public bool HasHummerData
		{
			set { m_HasHummerData = value; }
			get { return m_HasHummerData; }
		}

		public DateTime MeashurmentTime
		{
			set { m_MeashurmentTime = value; }
			get { return m_MeashurmentTime; }
		}

		public UnitTypes UnitType
		{
			set { m_UnitType = value; }
			get { return m_UnitType; }
		}

		public float HighFreq
		{
			set { m_HighFreq = value; }
			get { return m_HighFreq; }
		}

		public float LowFreq
		{
			set { m_LowFreq = value; }
			get { return m_LowFreq; }
		}

		/// <summary>
		/// The array is stored and returned by reference. Any change made to it later through
		/// either reference is seen both by the caller and by this object.
		/// </summary>
		public float[] SpectrumAmplitudes
		{
			set { m_SpectrumAmplitudes = value; }
			get { return m_SpectrumAmplitudes; }
		}

		public int SpectrumLinesToHighFreq
		{
			set { m_SpectrumLinesToHighFreq = value; }
			get { return m_SpectrumLinesToHighFreq; }
		}

		#endregion // Public Properties


		#region Protected Data Members

		protected Guid m_EventId;
		protected DateTime m_EventTime;
		protected string m_Comment;
		protected bool m_HasHummerData;
		protected DateTime m_MeashurmentTime;
		protected UnitTypes m_UnitType;
		protected float m_HighFreq;
		protected float m_LowFreq;
		protected float[] m_SpectrumAmplitudes;
		protected int m_SpectrumLinesToHighFreq;
		
		#endregion // Protected Data Members
	}
}
