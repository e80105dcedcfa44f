/*
 * Holds channel properties for one machine and one device, keyed by channel order number. There
 * are three typed tables (vibro, tacho and regime) and one general table grouped by channel type.
 * Getters return null for an unknown key instead of throwing. Each Add method keeps the first
 * value stored for a key and ignores later values for that key. The three typed adders reject a
 * null property with ArgumentNullException, while AddChannelProperty stores whatever it is given.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT
{
    internal class ChannelPropertyRepository
    {
        readonly Guid m_MachineID;
        readonly uint m_DeviceNumber;
        readonly Guid m_DeviceID;

        readonly Dictionary<int,WaveProperties> m_VibroChannelProperties;
        readonly Dictionary<int, ParameterProperties> m_TachoChannelProperties;
        readonly Dictionary<int, ParameterProperties> m_RegimeChannelProperies;
        /// <summary>
        /// The outer entry for a channel type is created only when AddChannelProperty first
        /// receives that type, so an unknown type and an unknown number both read as null.
        /// </summary>
        readonly Dictionary<ChannelTypes, Dictionary<int, ChannelProperties>> m_ChannelProperties;

        internal ChannelPropertyRepository(Guid machineId, Guid deviceID, uint deviceNumber)
        {
            m_MachineID = machineId;
            m_DeviceNumber = deviceNumber;
            m_DeviceID = deviceID;

            m_VibroChannelProperties = new Dictionary<int,WaveProperties>();
            m_TachoChannelProperties = new Dictionary<int,ParameterProperties>();
            m_RegimeChannelProperies = new Dictionary<int,ParameterProperties>();
            m_ChannelProperties = new Dictionary<ChannelTypes, Dictionary<int, ChannelProperties>>();
        }

        /// <summary>
        /// Two lookups, ContainsKey and then the indexer, return null rather than
        /// KeyNotFoundException when the number has no entry.
        /// </summary>
        internal WaveProperties GetVibroChannelPropertyFor(int chOrderNumber)
        {
             if (!m_VibroChannelProperties.ContainsKey(chOrderNumber))
             {
                return null;
             }
             return m_VibroChannelProperties[chOrderNumber];
        }

        internal ParameterProperties GetTachoChannelProperyFor(int chOrderNumber)
        {
            if (!m_TachoChannelProperties.ContainsKey(chOrderNumber))
            {
                return null;
            }
            return m_TachoChannelProperties[chOrderNumber];
        }

        internal ParameterProperties GetRegimeChannelPropertyFor(int chOrderNumber)
        {
            if (!m_RegimeChannelProperies.ContainsKey(chOrderNumber))
            {
                return null;
            }
            return m_RegimeChannelProperies[chOrderNumber];
        }

        /// <summary>
        /// Example: after AddChannelProperty(2, typeX, p), asking for (2, typeX) returns p, while
        /// (3, typeX) and (2, any other type) return null.
        /// </summary>
        internal ChannelProperties GetChannelPropertyFor(int chOrderNumber, ChannelTypes channelType)
        {
            if (!m_ChannelProperties.ContainsKey(channelType))
            {
               return null;
            }
             if (!m_ChannelProperties[channelType].ContainsKey(chOrderNumber))
            {
               return null;
            }
            return m_ChannelProperties[channelType][chOrderNumber];
        }

        /// <summary>
        /// Duplicate numbers are ignored. Add(3, a) followed by Add(3, b) keeps a, and b is neither
        /// stored nor reported.
        /// </summary>
        internal void AddVibroChannelProperty(int chOrderNumber, WaveProperties vChProperty)
        {
             if (vChProperty == null)
             {
                throw new ArgumentNullException("ChannelPropertyRepository: vChProperty is Null!");
             }

             if (!m_VibroChannelProperties.ContainsKey(chOrderNumber))
             {
                m_VibroChannelProperties.Add(chOrderNumber, vChProperty);
             }
        }

        /// <summary>
        /// The same rules as the vibro adder apply: null throws and the first property stored for a
        /// number wins.
        /// </summary>
        internal void AddTachoChannelPropery(int chOrderNumber, ParameterProperties tChProperty)
        {
            if (tChProperty == null)
            {
                throw new ArgumentNullException("ChannelPropertyRepository: tChProperty is Null!");
            }

            if (!m_TachoChannelProperties.ContainsKey(chOrderNumber))
            {
                m_TachoChannelProperties.Add(chOrderNumber, tChProperty);
            }
        }

        /// <summary>
        /// The same rules apply here too: null throws and a repeated number is ignored.
        /// </summary>
        internal void AddRegimeChannelProperty(int chOrderNumber, ParameterProperties rChProperty)
        {
             if (rChProperty == null)
             {
                throw new ArgumentNullException("ChannelPropertyRepository: rChProperty is Null!");
             }
 
             if (!m_RegimeChannelProperies.ContainsKey(chOrderNumber))
             {
                 m_RegimeChannelProperies.Add(chOrderNumber, rChProperty);
             }
         }
        
        /// <summary>
        /// chProperty is not checked. A stored null later reads the same as a missing entry, and it
        /// blocks any later value for that number and type.
        /// </summary>
        internal void AddChannelProperty(int chOrderNumber, ChannelTypes channelType, ChannelProperties chProperty)
        {
             if (!m_ChannelProperties.ContainsKey(channelType))
             {
                m_ChannelProperties.Add(channelType, new Dictionary<int, ChannelProperties>());
             }

             if (!m_ChannelProperties[channelType].ContainsKey(chOrderNumber))
             {
                m_ChannelProperties[channelType].Add(chOrderNumber, chProperty);
             }
         }

        internal Guid MachineID
        {
            get { return m_MachineID; }
        }

        internal Guid DeviceID
        {
            get { return m_DeviceID; }
        }

        internal uint DeviceNumber
        {
            get { return m_DeviceNumber; }
        }
    }

}
