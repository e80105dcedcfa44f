/*
 * Identifies a wave by its id and data source, with value equality over both Guids.
 */
namespace Zenledor.VDECompare {
	using System;

	/// <summary>
	/// Descriptor for signal (wave) in compare data: the wave id and the database it comes from.
	/// </summary>
	[Serializable]
	public class SignalDescriptor : ICloneable, IEquatable<SignalDescriptor> {
		private Guid m_WaveId;
		/// <summary>
		/// wave id
		/// </summary>
		public Guid WaveId {
			get { return m_WaveId; }
			set { m_WaveId = value; }
		}

		private Guid m_DataSource;
		public Guid DataSource {
			get { return m_DataSource; }
			set { m_DataSource = value; }
		}

		#region  ICloneable Members

		/// <summary>
		/// Guid is a value type, so the copy shares nothing with the original.
		/// </summary>
		public object Clone() {
			SignalDescriptor tmp = new SignalDescriptor();
			tmp.WaveId = m_WaveId;
			tmp.DataSource = m_DataSource;
			return tmp;
		}

		#endregion

		#region IEquatable<SignalDescriptor> Members

		public bool Equals(SignalDescriptor other) {
			if ((object)other == null) {
				return false;
			}
			return WaveId == other.WaveId && DataSource == other.DataSource;
		}

		#endregion

		public override bool Equals(object obj) {
			// Exact type check: an instance of a derived class never equals a base instance here.
			if (obj == null || this.GetType() != obj.GetType()) {
				return false;
			}
			return Equals((SignalDescriptor)obj);
		}

		public override int GetHashCode() {
			// Sum of both hashes, consistent with Equals; changing either id while the object is a
			// dictionary key loses it.
			return m_WaveId.GetHashCode() + m_DataSource.GetHashCode();
		}
	}
}
