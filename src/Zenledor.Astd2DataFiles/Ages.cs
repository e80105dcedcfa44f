/*
 * Holds the integer and floating-point range bounds of one parameter. The file reader writes the
 * internal fields directly, and the public properties expose them read-only because every setter
 * throws NotSupportedException.
 */
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for IntAges.
	/// </summary>
	internal class IntAges : TndBBObjectBase, IIntAges
	{
		/// <summary>
		/// ReadTagMInfo fills both bounds from two consecutive UInt16 values in a tag record.
		/// </summary>
		internal ushort m_MinInt;
		internal ushort m_MaxInt;

		internal IntAges(Astd2TndBBFilesBase file)
			:
			base(file)
		{
		}

		public ushort MinInt
		{
			get { return m_MinInt; }
			set { throw new System.NotSupportedException(); }
		}

		public ushort MaxInt
		{
			get { return m_MaxInt; }
			set { throw new System.NotSupportedException(); }
		}
	}

	/// <summary>
	/// Summary description for FloatAges.
	/// </summary>
	internal class FloatAges : TndBBObjectBase, IFloatAges
	{
		/// <summary>
		/// ReadTagMInfo fills both bounds from two floats. MinFloat is also the threshold a warning
		/// or alarm level must exceed to count as present.
		/// </summary>
		internal float m_MinFloat;
		internal float m_MaxFloat;

		internal FloatAges(Astd2TndBBFilesBase file)
			:
			base(file)
		{
		}

		public float MinFloat
		{
			get { return m_MinFloat; }
			set { throw new System.NotSupportedException(); }
		}

		public float MaxFloat
		{
			get { return m_MaxFloat; }
			set { throw new System.NotSupportedException(); }
		}
	}
}
