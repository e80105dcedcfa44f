using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Private data model of transducer types.
	/// </summary>
	[Serializable()]
	public class RefTrsTypes
	{

		public RefTrsTypes()
		{}
		/// <summary>
		///Add a transducer type.
		/// </summary>
		public void AddTrsType(RefTrsType reftype)
		{
            // Keyed by the integer transducer type. A second entry for the same type is ignored
            // and the first is kept.
            if (!m_ArrayTrsTypes.ContainsKey((int)reftype.TransducerType))
				m_ArrayTrsTypes.Add((int)reftype.TransducerType, reftype);
		}
		
		/// <summary>
		/// Get a transducer type.
		/// </summary>
        public RefTrsType GetTrsType(TransducerTypes type)
		{
			// Throws KeyNotFoundException for a type never added.
			return m_ArrayTrsTypes[(int)type];
		}

		/// <summary>
		/// Get all transducer types.
		/// </summary>
        public TransducerTypes[] GetAllTrsTypes()
        {
            List<TransducerTypes> arrTypes = new List<TransducerTypes>();
            TransducerTypes selValue;

            foreach (KeyValuePair<int, RefTrsType> item in m_ArrayTrsTypes)
            {
                // Keys are turned back into enum values. Any that convert to Invalid are left out,
                // and the order follows the dictionary.
                selValue = (TransducerTypes)EnumerationConverter.ConvertToEnumValue(
                                typeof(TransducerTypes), item.Key);

                if (!selValue.Equals(TransducerTypes.Invalid))
                    arrTypes.Add(selValue);
            }
            return arrTypes.ToArray();
        }

        /// <summary>
        /// Collection of transducer types.
        /// </summary>
        private Dictionary<int, RefTrsType> m_ArrayTrsTypes = new Dictionary<int, RefTrsType>();

    }

}
