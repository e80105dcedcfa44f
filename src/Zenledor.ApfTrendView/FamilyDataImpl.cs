/*
 * Container behind IApftvFamilyData: one family descriptor, unit descriptors and trends each kept
 * in its own dictionary keyed by uint id, so the same id may appear in both, and track parameters
 * in a list addressed by position. Clone builds a fresh instance and copies each stored item that
 * implements ICloneable, sharing the rest.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("3CA4362C-8401-4d86-AA14-DF891BE94BA8")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class FamilyDataImpl : IApftvFamilyData, System.ICloneable
	{
		private IApftvFamilyDescriptor m_FamilyDescriptor = null;
		private Dictionary<uint, IApftvUnitDescriptor> m_UnitDescriptors = 
			new Dictionary<uint, IApftvUnitDescriptor>();
		private Dictionary<uint, IApftvTrend> m_Trends =
			new Dictionary<uint, IApftvTrend>();
		private List<IApftvTrackParameters> m_TrackParameters = new List<IApftvTrackParameters>();

		#region IApftvFamilyData-Members
		
		IApftvFamilyDescriptor IApftvFamilyData.FamilyDescriptor
		{
			get { return (m_FamilyDescriptor); }
			set { m_FamilyDescriptor = value; }
		}
		
		/// <summary>
		/// Throws ArgumentException if the id is already present; replacing a descriptor needs
		/// RemoveUnitDescriptor first.
		/// </summary>
		void IApftvFamilyData.AddUnitDescriptor(uint id, IApftvUnitDescriptor descriptor)
		{
			m_UnitDescriptors.Add(id, descriptor);
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown id; use ContainsUnitDescriptor when the id
		/// may be absent.
		/// </summary>
		IApftvUnitDescriptor IApftvFamilyData.GetUnitDescriptor(uint id)
		{
			return (m_UnitDescriptors[id]);
		}

		/// <summary>
		/// An unknown id is ignored.
		/// </summary>
		void IApftvFamilyData.RemoveUnitDescriptor(uint id)
		{
			m_UnitDescriptors.Remove(id);
		}

		void IApftvFamilyData.RemoveAllUnitDescriptors()
		{
			m_UnitDescriptors.Clear();
		}

		/// <summary>
		/// A new array is built on each read, in dictionary enumeration order, not sorted by id.
		/// </summary>
		uint[] IApftvFamilyData.UnitDescriptorIds
		{
			get 
			{
				uint[] array = new uint[m_UnitDescriptors.Count];
				m_UnitDescriptors.Keys.CopyTo(array, 0);

				return (array);
			}
		}

		int IApftvFamilyData.UnitDescriptorsCount
		{
			get { return (m_UnitDescriptors.Count); }
		}

		bool IApftvFamilyData.ContainsUnitDescriptor(uint id)
		{
			return (m_UnitDescriptors.ContainsKey(id));
		}


		/// <summary>
		/// Same rules as for unit descriptors: a duplicate id throws, and an unknown id throws on
		/// get and is ignored on remove.
		/// </summary>
		void IApftvFamilyData.AddTrend(uint id, IApftvTrend trend)
		{
			m_Trends.Add(id, trend);
		}

		IApftvTrend IApftvFamilyData.GetTrend(uint id)
		{
			return (m_Trends[id]);
		}

		void IApftvFamilyData.RemoveTrend(uint id)
		{
			m_Trends.Remove(id);
		}

		void IApftvFamilyData.RemoveAllTrends()
		{
			m_Trends.Clear();
		}

		uint[] IApftvFamilyData.TrendsIds
		{
			get
			{
				uint[] array = new uint[m_Trends.Count];
				m_Trends.Keys.CopyTo(array, 0);

				return (array);
			}
		}

		int IApftvFamilyData.TrendsCount
		{
			get { return (m_Trends.Count); }
		}

		bool IApftvFamilyData.ContainsTrend(uint id)
		{
			return (m_Trends.ContainsKey(id));
		}

		void IApftvFamilyData.AddTrackParameters(IApftvTrackParameters parameters)
		{
			m_TrackParameters.Add(parameters);
		}
		IApftvTrackParameters IApftvFamilyData.GetTrackParameters(int index)
		{
			return (m_TrackParameters[index]);
		}
		/// <summary>
		/// Later entries shift down: removing index 0 of three moves the old index 2 to 1.
		/// Out-of-range indexes throw ArgumentOutOfRangeException.
		/// </summary>
		void IApftvFamilyData.RemoveTrackParameters(int index)
		{
			m_TrackParameters.RemoveAt(index);
		}
		void IApftvFamilyData.RemoveAllTrackParameters()
		{
			m_TrackParameters.Clear();
		}
		int IApftvFamilyData.TrackParametersCount
		{
			get
			{
				return (m_TrackParameters.Count);
			}
		}
		
		#endregion

		#region ICloneable-Members
		object ICloneable.Clone()
		{
			FamilyDataImpl neu = new FamilyDataImpl();

			if ( m_FamilyDescriptor != null )
			{
				// The descriptor must implement ICloneable for this call.
				neu.m_FamilyDescriptor = (m_FamilyDescriptor as ICloneable).Clone()
					as IApftvFamilyDescriptor;
			}

			if ( m_UnitDescriptors != null )
			{
				neu.m_UnitDescriptors = MakeFullCopy(m_UnitDescriptors);
			}

			if ( m_TrackParameters != null )
			{
				neu.m_TrackParameters = MakeFullCopy(m_TrackParameters);
			}

			if ( m_Trends != null )
			{
				neu.m_Trends = MakeFullCopy(m_Trends);
			}


			return (neu);
		}

		/// <summary>
		/// Keeps each key unchanged, with capacity preset to source.Count.
		/// </summary>
		private static Dictionary<uint, T> MakeFullCopy<T>(Dictionary<uint, T> source) where T : class
		{
			Dictionary<uint, T> copy = new Dictionary<uint, T>(source.Count);
			foreach ( KeyValuePair<uint, T> entry in source )
			{
				copy.Add(entry.Key, MakeItemCopy(entry.Value));
			}
			return (copy);
		}

		private static List<T> MakeFullCopy<T>(List<T> source) where T : class
		{
			List<T> copy = new List<T>(source.Count);
			foreach ( T item in source )
			{
				copy.Add(MakeItemCopy(item));
			}
			return (copy);
		}

		/// <summary>
		/// Returns a clone when the item implements ICloneable, otherwise the same reference; a
		/// null item stays null.
		/// </summary>
		private static T MakeItemCopy<T>(T item) where T : class
		{
			ICloneable cloneable = item as ICloneable;
			return ( (cloneable != null) ? (cloneable.Clone() as T) : item );
		}
		#endregion
	}
}
