/*
 * Carries one parameter reading to COM clients in three value forms (float, sbyte and byte) along
 * with a state code and a validity code. All five are filled at once by Initialize, which is
 * hidden from COM.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
	/// <summary>
	/// Summary description for VdfParameterData.
	/// </summary>
	[Guid("74C18A64-63B3-4F24-9456-80A78C4F60EF")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class VdfParameterData
	{
		public VdfParameterData()
		{}

		private float m_ValueAsFloat;

		public float ValueAsFloat
		{
			get { return m_ValueAsFloat; }
		}

		private sbyte m_ValueAsInt;

		public sbyte ValueAsInt
		{
			get { return m_ValueAsInt; }
		}

		private byte m_ValueAsBool;

		public byte ValueAsBool
		{
			get { return m_ValueAsBool; }
		}

		/// <summary>
		/// These defaults are what State and Validity report until Initialize runs.
		/// </summary>
		private EventStatusTypes m_State = EventStatusTypes.Unknown;

		public sbyte State
		{
			// Convert.ToSByte goes through the enum's underlying value, and throws
			// OverflowException if that value lies outside -128..127.
			get { return Convert.ToSByte(m_State); }
		}

		private ValidityDataTypes m_Validity = ValidityDataTypes.NoData;

		public sbyte Validity
		{
			get { return Convert.ToSByte(m_Validity); }
		}

		[ComVisible(false)]
		public bool Initialize
			(float paramValueAsFloat,
			sbyte paramValueAsInt,
			byte paramValueAsBool,
			EventStatusTypes paramState,
			ValidityDataTypes paramValidity)
		{
			m_ValueAsFloat = paramValueAsFloat;
			m_ValueAsInt = paramValueAsInt;
			m_ValueAsBool = paramValueAsBool;
			m_State = paramState;
			m_Validity = paramValidity;

			return true;
		}
	}
}
