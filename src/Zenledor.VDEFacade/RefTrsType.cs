using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Private data model the transducer type.
	/// </summary>
	[Serializable()]
	public class RefTrsType
	{		
		/// <summary>
		/// Name
		/// </summary>
		public string Name;
		/// <summary>
		/// Type
		/// </summary>
		private int m_TransducerType;
        /// <summary>
        /// Both enums are kept as int fields. Getters convert back through EnumerationConverter;
        /// setters cast directly.
        /// </summary>
        private int m_UnitGroup;
		
		/// <summary>
		/// Type
		/// </summary>
        public TransducerTypes TransducerType
		{
			get
			{
                return (TransducerTypes)EnumerationConverter.ConvertToEnumValue(
                                        typeof(TransducerTypes), m_TransducerType);
			}
			set
			{
                m_TransducerType = (int)value;
			}
		}

		/// <summary>
		/// Unit group
		/// </summary>
        public UnitGroups UnitGroup
		{
			get
			{
                return (UnitGroups)EnumerationConverter.ConvertToEnumValue(
                                        typeof(UnitGroups), m_UnitGroup);
			}
			set
			{
                m_UnitGroup = (int)value;
			}
		}
	}
}
