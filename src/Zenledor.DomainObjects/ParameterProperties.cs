using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Properties common to every measured or calculated parameter: unit, value type, data type
	/// and size, the calculated flag and the link to a parent parameter. Bands, signals, spectra,
	/// regions and formulas derive from it. Every set marks the object changed; after
	/// EnableReadOnly a set throws.
	/// </summary>
	[Serializable]
	public class ParameterProperties : Description
	{
		private UnitTypes m_UnitType;
		private ValueTypes m_ParameterValueType;
		private DataTypes m_DataType;
		private DataSizes m_DataSize;
		private bool m_IsCalculated;
		private int m_ParentId;
		private Guid m_ParentGuid = Guid.Empty;

		public ParameterProperties()
		{
		}

		#region Properties

		public UnitTypes UnitType
		{
			get { return m_UnitType; }
			set { SetValue(ref m_UnitType, value); }
		}

		public ValueTypes ParameterValueType
		{
			get { return m_ParameterValueType; }
			set { SetValue(ref m_ParameterValueType, value); }
		}

		public DataTypes DataType
		{
			get { return m_DataType; }
			set { SetValue(ref m_DataType, value); }
		}

		public DataSizes DataSize
		{
			get { return m_DataSize; }
			set { SetValue(ref m_DataSize, value); }
		}

		public bool IsCalculated
		{
			get { return m_IsCalculated; }
			set { SetValue(ref m_IsCalculated, value); }
		}

		/// <summary>
		/// Order number of the parent parameter (the band a phase belongs to).
		/// </summary>
		public int ParentId
		{
			get { return m_ParentId; }
			set { SetValue(ref m_ParentId, value); }
		}

		/// <summary>
		/// Identifier of the parent parameter (the band a phase belongs to).
		/// </summary>
		public Guid ParentGuid
		{
			get { return m_ParentGuid; }
			set { SetValue(ref m_ParentGuid, value); }
		}

		#endregion

		#region Copy

		/// <summary>
		/// Deep copy of the same class with the same change flag and no PropertyChanged subscribers.
		/// Unlike Description.Clone the copy is never read-only: a parameter read (and locked) from
		/// a file is cloned to be renumbered and stored.
		/// </summary>
		public override object Clone()
		{
			ParameterProperties copy = (ParameterProperties)Activator.CreateInstance(GetType(), true);
			CopyTo(copy);
			if (!IsChanged)
			{
				copy.ResetChangeFlag();
			}
			return copy;
		}

		/// <summary>
		/// Copies everything the object holds into target (a new object of the same class); derived
		/// classes add their own fields and deep-copy their nested objects.
		/// </summary>
		protected virtual void CopyTo(ParameterProperties target)
		{
			ParameterClone(target);
		}

		/// <summary>
		/// Copies the identity (identifier, name, order number, comments) and the common parameter
		/// properties of this object into target.
		/// </summary>
		protected void ParameterClone(ParameterProperties target)
		{
			target.Identifier = Identifier;
			target.Name = Name;
			target.OrderNumer = OrderNumer;
			target.Comments = Comments;
			target.m_UnitType = m_UnitType;
			target.m_ParameterValueType = m_ParameterValueType;
			target.m_DataType = m_DataType;
			target.m_DataSize = m_DataSize;
			target.m_IsCalculated = m_IsCalculated;
			target.m_ParentId = m_ParentId;
			target.m_ParentGuid = m_ParentGuid;
			target.OnPropertyChanged();
		}

		/// <summary>
		/// Takes over the settings of source but keeps this object's identity (identifier and order
		/// number); nested objects (spectra) are copied by their owners' callers. Derived classes
		/// also copy their own settings when source is of their kind.
		/// </summary>
		public virtual void CopyDomainProperties(ParameterProperties source)
		{
			Name = source.Name;
			Comments = source.Comments;
			UnitType = source.m_UnitType;
			ParameterValueType = source.m_ParameterValueType;
			DataType = source.m_DataType;
			DataSize = source.m_DataSize;
			IsCalculated = source.m_IsCalculated;
		}

		#endregion

		#region Compare

		/// <summary>
		/// Same rule as CommonRoutines.ParameterEquals with units that may not be converted: the
		/// value type and unit must match; a band never equals a non-band; bands must match in band
		/// type and in both limits by magnitude, relative bands also in rotation number and
		/// multiplier. Limits and multipliers are compared with
		/// EquatableParameterProperties.AccuracyComparison.
		/// </summary>
		public bool ParameterEquals(int rotationNumber, ParameterProperties other, int otherRotationNumber)
		{
			if (other == null)
			{
				return false;
			}
			if (m_ParameterValueType != other.m_ParameterValueType)
			{
				return false;
			}
			if (m_UnitType != other.m_UnitType)
			{
				return false;
			}
			BandProperties bandA = this as BandProperties;
			BandProperties bandB = other as BandProperties;
			if ((bandA == null) != (bandB == null))
			{
				return false;
			}
			if (bandA == null)
			{
				return true;
			}
			if (bandA.BandType != bandB.BandType)
			{
				return false;
			}
			if (!EquatableParameterProperties.AccuracyEquals(Math.Abs(bandA.LowBandRange), Math.Abs(bandB.LowBandRange))
				|| !EquatableParameterProperties.AccuracyEquals(Math.Abs(bandA.HighBandRange), Math.Abs(bandB.HighBandRange)))
			{
				return false;
			}
			RelBandProperties relA = bandA as RelBandProperties;
			if (relA != null)
			{
				RelBandProperties relB = bandB as RelBandProperties;
				if (relB == null || rotationNumber != otherRotationNumber)
				{
					return false;
				}
				if (!EquatableParameterProperties.AccuracyEquals(relA.Multiplier, relB.Multiplier))
				{
					return false;
				}
			}
			return true;
		}

		#endregion
	}
}
