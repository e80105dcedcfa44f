using System;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Identifies one piece of measured data by four Guids. Equality, ordering and hashing all use
	/// the same four ids, so equal objects compare as 0 and hash alike.
	/// </summary>
	[Serializable]
	public class DataIdentifierDO: IComparable<DataIdentifierDO>, IEquatable<DataIdentifierDO>
	{
		public DataIdentifierDO()
		{
				}

		/// <summary>
		/// Сравнение реализовано согласно логике для 
		/// таблиц с составным ключем.
		/// </summary>
		/// <param name="di">Объект ДатаИндификатор, с которым сравниваем.</param>
		/// <returns>-1,0,1</returns>
		public virtual int CompareTo(DataIdentifierDO di)
		{
            // Same instance compares as 0. Any instance sorts after null.
            if (this == di) return 0;
            if (di == null) return 1;

            // Keys are compared in composite-key order: machine, then point, then channel, then
            // parameter. A later key decides only when all earlier ones are equal.
            int res = m_MachineId.CompareTo(di.m_MachineId);
            if (res != 0) return res;
            
            res = m_PointId.CompareTo(di.m_PointId);
            if (res != 0) return res;
            
            res = m_ChannelId.CompareTo(di.m_ChannelId);
            if (res != 0) return res;
  
            return m_ParameterId.CompareTo(di.m_ParameterId);
		}
		
		/// <summary>
		/// Сравнение согласно типа IData.
		/// </summary>
		public virtual bool Equals(DataIdentifierDO other)
		{
            return (this == other) || (
                            other != null &&
                            this.m_MachineId == other.m_MachineId &&
                            this.m_PointId == other.m_PointId &&
                            this.m_ChannelId == other.m_ChannelId &&
                            this.m_ParameterId == other.m_ParameterId);
		}

		public override bool Equals(object obj)
		{
			   return Equals(obj as DataIdentifierDO); 
		}
		
		public override int GetHashCode()
		{
			// XOR of the four id hashes. Objects that are equal by Equals always get the same
			// hash.
			return m_MachineId.GetHashCode()^m_PointId.GetHashCode()^m_ChannelId.GetHashCode()^m_ParameterId.GetHashCode();
		}

		/// <summary>
		/// Guid починного механизма, еед производной связи по указателям.
		/// </summary>
		private Guid m_MachineId = Guid.Empty;

		/// <summary>
		/// Guid точки измерения на механизме.
		/// </summary>
		private Guid m_PointId = Guid.Empty;

		/// <summary>
		/// Guid канала, или датчика, гироскопического пояса и тд.
		/// </summary>
		private Guid m_ChannelId = Guid.Empty;

		/// <summary>
		/// Guid как правило, характеристики, параметры.
		/// </summary>
		private Guid m_ParameterId = Guid.Empty;

		public Guid MachineId
		{
			get{return m_MachineId;}
			set{m_MachineId = value;}
		}
		public Guid PointId
		{
			get{return m_PointId;}
			set{m_PointId = value;}
		}

		public Guid ChannelId
		{
			get{return m_ChannelId;}
			set{m_ChannelId = value;}
		}

		public Guid ParameterId
		{
			get{return m_ParameterId;}
			set{m_ParameterId = value;}
		}
	}
}
