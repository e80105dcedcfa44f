/*
 * Identifies a trend by four GUIDs plus a data-source GUID. Equality, both operators, the hash and
 * Clone all use all five values, so two separately built descriptors with equal GUIDs are treated
 * as the same trend.
 */
using System;

namespace Zenledor.VDECompare
{
	[Serializable]
	public class TrendDescriptor: ICloneable, IEquatable<TrendDescriptor>
	{
		private Guid m_Guid1;
		private Guid m_Guid2;
		private Guid m_Guid3;
		private Guid m_Guid4;
		private Guid m_DataSource;

		public Guid Guid1 
		{ 
			get { return m_Guid1; } 
			set { m_Guid1 = value; }
		}
		public Guid Guid2 
		{ 
			get { return m_Guid2; } 
			set { m_Guid2 = value; }
		}
		public Guid Guid3
		{ 
			get { return m_Guid3; } 
			set { m_Guid3 = value; }
		}
		public Guid Guid4 
		{ 
			get { return m_Guid4; } 
			set { m_Guid4 = value; }
		}
		public Guid DataSource
		{ 
			get { return m_DataSource; } 
			set { m_DataSource = value; }
		}

		#region ICloneable

		public object Clone()
		{
			TrendDescriptor td = new TrendDescriptor();
			td.DataSource = m_DataSource;
			td.Guid1 = m_Guid1;
			td.Guid2 = m_Guid2;
			td.Guid3 = m_Guid3;
			td.Guid4 = m_Guid4;
			return td;
		}

		#endregion
		#region IEquatable
		public bool Equals(TrendDescriptor other)
		{
			if ((object)other == null)
			{
				return false;
			}
			return Guid1 == other.Guid1 && Guid2 == other.Guid2 && Guid3 == other.Guid3 && Guid4 == other.Guid4 && DataSource == other.DataSource;
		}
		/// <summary>
		/// Unlike the typed overload, this one also requires the same runtime type.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || (GetType() != obj.GetType()))
			{
				return false;
			}

			TrendDescriptor td = (TrendDescriptor)obj;
			return Guid1 == td.Guid1 && Guid2 == td.Guid2 && Guid3 == td.Guid3 && Guid4 == td.Guid4 && DataSource == td.DataSource;
		}
		/// <summary>
		/// Sums the five GUID hashes, which is consistent with equality over the same five fields.
		/// </summary>
		public override int GetHashCode()
		{
			return m_Guid1.GetHashCode() + m_Guid2.GetHashCode() + m_Guid3.GetHashCode() + m_Guid4.GetHashCode() + m_DataSource.GetHashCode();
		}
		/// <summary>
		/// Reference-equal operands, including two nulls, are equal; one null is not; otherwise all
		/// five GUIDs are compared.
		/// </summary>
		public static bool operator ==(TrendDescriptor a, TrendDescriptor b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null))
			{
				return false;
			}

			return a.Guid1 == b.Guid1 && a.Guid2 == b.Guid2 && a.Guid3 == b.Guid3 && a.Guid4 == b.Guid4 && a.DataSource == b.DataSource;
		}
		public static bool operator !=(TrendDescriptor a, TrendDescriptor b)
		{
			return !(a == b);
		}

		#endregion IEquatable
	}
}
