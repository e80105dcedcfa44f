namespace Zenledor.VDECompare {
	using System;
	
	/// <summary>
	/// Descriptor for orbit in compare data.
	/// </summary>
	[Serializable]
	public class OrbitDescriptor : ICloneable, IEquatable<OrbitDescriptor> {
		/// <summary>
		/// The slot of a channel in Waves (and in the transfer object's channels): horizontal first.
		/// </summary>
		public enum EnumOrbitDir {
			Horz = 0,
			Vert = 1
		}

		/// <summary>
		/// Two wave ids, one per orbit channel; the array exists from construction and its slots
		/// are writable.
		/// </summary>
		private Guid[] m_Waves = new Guid[2];
		/// <summary>
		/// waves
		/// </summary>
		public Guid[] Waves {
			get { return m_Waves; }
		}

		private Guid m_DataSource;
		public Guid DataSource {
			get { return m_DataSource; }
			set { m_DataSource = value; }
		}

		#region  ICloneable Members

		/// <summary>
		/// A new Waves array is made, so changing the clone's waves does not affect this instance.
		/// </summary>
		public object Clone() {
			OrbitDescriptor tmp = new OrbitDescriptor();
			tmp.Waves[0] = m_Waves[0];
			tmp.Waves[1] = m_Waves[1];
			tmp.DataSource = m_DataSource;
			return tmp;
		}

		#endregion

		#region IEquatable<OrbitDescriptor> Members

		public bool Equals(OrbitDescriptor other) {

			// Throws NullReferenceException when other is null, unlike the object overload and ==.
			return Waves[0] == other.Waves[0] && Waves[1] == other.Waves[1] && DataSource == other.DataSource;

		}

		#endregion

		public override bool Equals(object obj) {

            // Comparing exact runtime types keeps a derived descriptor from equalling a base one.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

			OrbitDescriptor obj1 = obj as OrbitDescriptor;

			return Waves[0] == obj1.Waves[0] && Waves[1] == obj1.Waves[1] && DataSource == obj1.DataSource;
		}

		public override int GetHashCode() {
			// Summing is order-insensitive: swapping the two wave ids keeps the hash, though
			// Equals then returns false.
			return m_Waves[0].GetHashCode() + m_Waves[1].GetHashCode() + m_DataSource.GetHashCode();
		}


		public static bool operator ==(OrbitDescriptor a, OrbitDescriptor b) {

			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, b)) {
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null)) {
				return false;
			}

			return a.Waves[0] == b.Waves[0] && a.Waves[1] == b.Waves[1] && a.DataSource == b.DataSource;
		}

		public static bool operator !=(OrbitDescriptor a, OrbitDescriptor b) {
			return !(a==b);
		}

	}
}
