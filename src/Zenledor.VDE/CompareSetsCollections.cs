/*
 * Keeps named sets of signal, orbit or trend descriptors for one data source and persists them as
 * XML. The generic base holds a name-to-set dictionary, picks the XML element prefix from the
 * descriptor type, and drives reading and writing. Each subclass only parses one descriptor,
 * writes one descriptor and reports that descriptor's data source. Sets passed to Add or Set are
 * filtered and copied down to descriptors of the current data source, and Get hands out a clone,
 * so callers never hold the stored instances. ClearAndSetDBId must run before ReadXml, because
 * every descriptor read is stamped with the id it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Zenledor.VDECompare;
using System.Xml;
using System.Xml.Serialization;

namespace Zenledor.VDE {
    internal abstract class CompareSetsCollection<DataDescriptor> : IXmlSerializable
        where DataDescriptor : ICloneable {

        /// <summary>
        /// Id of the current data source: descriptors read from XML are given it, and filtering
        /// keeps only descriptors that report it.
        /// </summary>
        protected Guid m_DataSource;
        /// <summary>
        /// Prefix for the XML element names, e.g. "Signal" gives "SignalCompareSets" around all
        /// sets and "Signals" around each set's descriptors.
        /// </summary>
        protected readonly string m_CompareType;
        /// <summary>
        /// Must read one descriptor starting on its first element and leave the reader on the node
        /// after its last element, since the base reads Count descriptors back to back.
        /// </summary>
        protected abstract DataDescriptor ReadDataDescriptorXml(XmlReader r);
        protected abstract void WriteDataDescriptorXml(XmlWriter w, DataDescriptor dd);
        protected abstract Guid GetDescriptorDataSource(DataDescriptor dd);
        /// <summary>
        /// Maps set name to stored set; the interface methods take a lock on this dictionary around
        /// every access.
        /// </summary>
        protected Dictionary<string, DescriptorSet<DataDescriptor>> m_Sets = new Dictionary<string, DescriptorSet<DataDescriptor>>();

        /// <summary>
        /// Only the three descriptor types are accepted; any other type argument fails at
        /// construction with InvalidCastException, so no instance can exist with an unknown prefix.
        /// </summary>
        public CompareSetsCollection() {
            if (typeof(DataDescriptor) == typeof(SignalDescriptor))
                m_CompareType = "Signal";
            else if (typeof(DataDescriptor) == typeof(OrbitDescriptor))
                m_CompareType = "Orbit";
            else if (typeof(DataDescriptor) == typeof(TrendDescriptor))
                m_CompareType = "Trend";
            else
                throw new InvalidCastException("Unknown 'DataDescriptor'");
        }

        /// <summary>
        /// Drops every set and switches the data source; later reads stamp descriptors with dbId
        /// and later filters compare against it.
        /// </summary>
        public void ClearAndSetDBId(Guid dbId) {
            m_Sets.Clear();
            m_DataSource = dbId;
        }


        #region IXmlSerializable Members

        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema() {
            return null;
        }

        /// <summary>
        /// Adds the sets found in the XML to the existing dictionary without clearing it, so a name
        /// already present makes Dictionary.Add throw ArgumentException. Expected nesting is the
        /// wrapper, then Set elements, each holding the descriptor list with a Count attribute
        /// followed by a UserSettings element.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader r) {

            string elementName = m_CompareType + "CompareSets";
            string subElementName = m_CompareType + "s";

            r.MoveToContent();


            if (r.NodeType != XmlNodeType.Element || r.Name != elementName)
                throw new XmlException(string.Format("'{0}' node expected", elementName));

            // Each pass starts on a Set element or on the wrapper's closing element, which ends
            // reading; every check looks at the current node as is, without skipping other node
            // types.
            while (r.Read()) {

                if (r.NodeType == XmlNodeType.EndElement && r.Name == elementName)
                    return ;


                if (r.NodeType != XmlNodeType.Element || r.Name != "Set")
                    throw new XmlException(string.Format("'{0}' node expected", "Set"));

                string nameAttribute = r.GetAttribute("Name");

                // The do/while(false) runs once and lets break abandon the current set before it
                // is added, here for a missing or empty Name or a Count that is not an integer.
                do {
                    if (String.IsNullOrEmpty(nameAttribute))
                        break;


                    DescriptorSet<DataDescriptor> sdSet = new DescriptorSet<DataDescriptor>();
                    sdSet.Name = nameAttribute;

                    r.Read();

                    if (r.NodeType != XmlNodeType.Element || r.Name != subElementName)
                        throw new XmlException(string.Format("'{0}' node expected", subElementName));

                    string countAttribute = r.GetAttribute("Count");
                    int count;
                    if (!int.TryParse(countAttribute, out count))
                        break;

                    // Moves onto the first descriptor element; the loop then calls the subclass
                    // Count times, e.g. Count 3 reads three descriptors in a row.
                    r.Read();

                    for (int i = 1; i <= count; ++i) {
                        sdSet.Add(ReadDataDescriptorXml(r));
                    }

                    // After the last descriptor the reader is on the closing descriptor-list
                    // element, and this step moves on to UserSettings.
                    r.Read();

                    if (r.NodeType != XmlNodeType.Element || r.Name != "UserSettings")
                        throw new XmlException(string.Format("'{0}' node expected", "UserSettings"));

                    // Reads the base64 text and leaves the reader on the set's closing element, so
                    // the outer Read moves to the next Set or the wrapper's end; malformed text
                    // makes FromBase64String throw FormatException.
                    string us = r.ReadElementContentAsString();
                    sdSet.UserSettings = Convert.FromBase64String(us);

                    m_Sets.Add(sdSet.Name, sdSet);

                } while (false);
            }
        }

        /// <summary>
        /// Writes the same nesting ReadXml expects, wrapper element included, with Count taken from
        /// the set so the reader knows how many descriptors follow.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter w) {

            string elementName = m_CompareType + "CompareSets";
            string subElementName = m_CompareType + "s";

            w.WriteStartElement(elementName);

            foreach (KeyValuePair<string, DescriptorSet<DataDescriptor>> sdS in m_Sets) {

                w.WriteStartElement("Set");
                w.WriteAttributeString("Name", sdS.Key);

                w.WriteStartElement(subElementName);
                w.WriteAttributeString("Count", sdS.Value.Count.ToString());

                
                foreach (DataDescriptor sd in sdS.Value) {
                    WriteDataDescriptorXml(w, sd);
                }

                w.WriteEndElement();

                w.WriteStartElement("UserSettings");
                // UserSettings must be non-null here, since its Length is read.
                w.WriteBase64(sdS.Value.UserSettings, 0, sdS.Value.UserSettings.Length);
                w.WriteEndElement();

                w.WriteEndElement();
            }

            w.WriteEndElement();
        }

        #endregion

        #region Interface

        /// <summary>
        /// Returns a snapshot of the names built under the lock; changing it does not touch the
        /// dictionary.
        /// </summary>
        protected StringCollection _Names {
            get {
                StringCollection names;

                lock(m_Sets) {
                    names = new StringCollection();

                    foreach (string s in m_Sets.Keys) {
                        names.Add(s);
                    }
                }

                return names;
            }
        }

        /// <summary>
        /// Builds a new set with the same name, copying the UserSettings array only when it is not
        /// null, and adds clones of just the descriptors that report m_DataSource. Example: with
        /// m_DataSource A and descriptors from A, B and A, the result holds clones of the first and
        /// third. The input set itself is not modified.
        /// </summary>
        protected DescriptorSet<DataDescriptor> _FilterByDataSource(DescriptorSet<DataDescriptor> sdSet) {
            DescriptorSet<DataDescriptor> sdSetClone 
                        = new DescriptorSet<DataDescriptor>(sdSet.Name, sdSet.Count);

            lock (m_Sets) {
                if (sdSet.UserSettings != null)
                    sdSetClone.UserSettings = sdSet.UserSettings.Clone() as byte[];

                foreach (DataDescriptor sd in sdSet) {
                    if (this.GetDescriptorDataSource(sd) == this.m_DataSource) {
                        ICloneable icl = sd as ICloneable;
                        sdSetClone.Add((DataDescriptor)icl.Clone());
                    }
                }
            }

            return sdSetClone;
        }

        /// <summary>
        /// Filters before storing, so the stored set is a private copy; a set with no descriptor of
        /// the current data source throws InvalidOperationException, and a name already present
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        protected void _Add(string name, DescriptorSet<DataDescriptor> sdSet) {
            DescriptorSet<DataDescriptor> filteredSet = this._FilterByDataSource(sdSet);

            if (filteredSet.Count == 0)
                throw new InvalidOperationException();

            lock (m_Sets) {
                m_Sets.Add(name, filteredSet);
            }
        }

        /// <summary>
        /// True when the name was present and removed, false otherwise.
        /// </summary>
        protected bool _Remove(string name) {
            bool result;

            lock (m_Sets) {
                result = m_Sets.Remove(name);
            }

            return result;
        }

        /// <summary>
        /// Hands out a clone of the stored set rather than the stored instance; an unknown name
        /// throws KeyNotFoundException from the dictionary indexer.
        /// </summary>
        protected DescriptorSet<DataDescriptor> _Get(string name) {
            DescriptorSet<DataDescriptor> copy = null;

            lock (m_Sets) {
                copy = (DescriptorSet<DataDescriptor>)((ICloneable)m_Sets[name]).Clone();
            }

            return copy;
        }

        /// <summary>
        /// Replaces an existing set only. The filter and the empty check run before the name check,
        /// so an empty result throws InvalidOperationException even for an unknown name; otherwise
        /// an unknown name throws KeyNotFoundException.
        /// </summary>
        protected void _Set(string name, DescriptorSet<DataDescriptor> sdSet) {
            DescriptorSet<DataDescriptor> filteredSet = this._FilterByDataSource(sdSet);

            if (filteredSet.Count == 0)
                throw new InvalidOperationException();

            lock (m_Sets) {
                if (!m_Sets.ContainsKey(name))
                    throw new KeyNotFoundException();

                
                m_Sets[name] = filteredSet;
            }
        }

        #endregion
    }

    /// <summary>
    /// Signal sets, where each descriptor is one WaveId element holding a Guid; the public members
    /// forward to the base so the interface is served by the shared locked logic.
    /// </summary>
    internal class SignalCompareSetsCollection : CompareSetsCollection<SignalDescriptor>, 
        ICollectionOfSignalSetsFilteredByDataSource {

        public SignalCompareSetsCollection()                    : base() {}


        /// <summary>
        /// Parses the WaveId text as a Guid, which throws FormatException on malformed text, and
        /// stamps the current data source because the XML does not carry it.
        /// </summary>
        protected override SignalDescriptor ReadDataDescriptorXml(XmlReader r) {
            string waveId = "WaveId";

            if (r.NodeType != XmlNodeType.Element || r.Name != waveId)
                throw new XmlException(string.Format("'{0}' node expected", waveId));

            SignalDescriptor sd = new SignalDescriptor();

            sd.WaveId = new Guid(r.ReadElementString(waveId));
            sd.DataSource = this.m_DataSource;

            return sd;
        }

        protected override void WriteDataDescriptorXml(XmlWriter w, SignalDescriptor dd) {
            w.WriteElementString("WaveId", dd.WaveId.ToString());
        }

        protected override Guid GetDescriptorDataSource(SignalDescriptor dd) {
            return dd.DataSource;
        }

        #region ICollectionOfSignalSetsFilteredByDataSource Members

        public StringCollection Names {
            get{
                return this._Names;
            }
        }

        public DescriptorSet<SignalDescriptor> FilterByDataSource(
            DescriptorSet<SignalDescriptor> sdSet) {

            return this._FilterByDataSource(sdSet);
        }

        public void Add(string name, DescriptorSet<SignalDescriptor> sdSet) {
            this._Add(name, sdSet);
        }

        public bool Remove(string name) {
            return this._Remove(name);
        }

        public DescriptorSet<SignalDescriptor> Get(string name) {
            return this._Get(name);
        }

        public void Set(string name, DescriptorSet<SignalDescriptor> sdSet) {
            this._Set(name, sdSet);
        }

        #endregion
    }

    /// <summary>
    /// Orbit sets, where each descriptor is a pair of wave ids written as WaveId1 then WaveId2.
    /// </summary>
    internal class OrbitCompareSetsCollection : CompareSetsCollection<OrbitDescriptor>,
        ICollectionOfOrbitSetsFilteredByDataSource {

        public OrbitCompareSetsCollection() : base() { }

        /// <summary>
        /// Both elements are required in that order; their Guids go into Waves slots 0 and 1, and
        /// the descriptor gets the current data source.
        /// </summary>
        protected override OrbitDescriptor ReadDataDescriptorXml(XmlReader r) {

            OrbitDescriptor od = new OrbitDescriptor();
            od.DataSource = this.m_DataSource;

            string waveId = "WaveId1";
            if (r.NodeType != XmlNodeType.Element || r.Name != waveId)
                throw new XmlException(string.Format("'{0}' node expected", waveId));

            od.Waves[0] = new Guid(r.ReadElementString(waveId));

            waveId = "WaveId2";
            if (r.NodeType != XmlNodeType.Element || r.Name != waveId)
                throw new XmlException(string.Format("'{0}' node expected", waveId));

            od.Waves[1] = new Guid(r.ReadElementString(waveId));

            return od;
        }

        protected override void WriteDataDescriptorXml(XmlWriter w, OrbitDescriptor dd) {
            w.WriteElementString("WaveId1", dd.Waves[0].ToString());
            w.WriteElementString("WaveId2", dd.Waves[1].ToString());
        }

        protected override Guid GetDescriptorDataSource(OrbitDescriptor dd) {
            return dd.DataSource;
        }

        #region ICollectionOfOrbitSetsFilteredByDataSource Members

        public StringCollection Names {
            get {
                return this._Names;
            }
        }

        public DescriptorSet<OrbitDescriptor> FilterByDataSource(DescriptorSet<OrbitDescriptor> sdSet) {
            return this._FilterByDataSource(sdSet);
        }

        public void Add(string name, DescriptorSet<OrbitDescriptor> sdSet) {
            this._Add(name, sdSet);
        }

        public bool Remove(string name) {
            return this._Remove(name);
        }

        public DescriptorSet<OrbitDescriptor> Get(string name) {
            return this._Get(name);
        }

        public void Set(string name, DescriptorSet<OrbitDescriptor> sdSet) {
            this._Set(name, sdSet);
        }

        #endregion
    }

    /// <summary>
    /// Trend sets, where each descriptor is four Guids written as Guid1 to Guid4.
    /// </summary>
    internal class TrendCompareSetsCollection : CompareSetsCollection<TrendDescriptor>,
        ICollectionOfTrendSetsFilteredByDataSource {

        public TrendCompareSetsCollection() : base() { }

        protected override TrendDescriptor ReadDataDescriptorXml(XmlReader r) {

            TrendDescriptor td = new TrendDescriptor();
            td.DataSource = this.m_DataSource;

            Guid[] g = new Guid[4];

            // Builds the names Guid1 to Guid4 and stores element i in g[i - 1], so the elements
            // must appear in exactly that order.
            for (int i = 1; i <= 4; ++i) {
                string waveId = "Guid" + i.ToString();

                if (r.NodeType != XmlNodeType.Element || r.Name != waveId)
                    throw new XmlException(string.Format("'{0}' node expected", waveId));

                g[i - 1] = new Guid(r.ReadElementString(waveId));
            }

            td.Guid1 = g[0];
            td.Guid2 = g[1];
            td.Guid3 = g[2];
            td.Guid4 = g[3];
 
            return td;
        }
        /// <summary>
        /// The element order must match the read loop in ReadDataDescriptorXml.
        /// </summary>
        protected override void WriteDataDescriptorXml(XmlWriter w, TrendDescriptor dd) {
            w.WriteElementString("Guid1", dd.Guid1.ToString());
            w.WriteElementString("Guid2", dd.Guid2.ToString());
            w.WriteElementString("Guid3", dd.Guid3.ToString());
            w.WriteElementString("Guid4", dd.Guid4.ToString());
        }
        protected override Guid GetDescriptorDataSource(TrendDescriptor dd) {
            return dd.DataSource;
        }

        #region ICollectionOfTrendSetsFilteredByDataSource Members

        public StringCollection Names {
            get {
                return this._Names;
            }
        }

        public DescriptorSet<TrendDescriptor> FilterByDataSource(DescriptorSet<TrendDescriptor> sdSet) {
            return this._FilterByDataSource(sdSet);
        }

        public void Add(string name, DescriptorSet<TrendDescriptor> sdSet) {
            this._Add(name, sdSet);
        }

        public bool Remove(string name) {
            return this._Remove(name);
        }

        public DescriptorSet<TrendDescriptor> Get(string name) {
            return this._Get(name);
        }

        public void Set(string name, DescriptorSet<TrendDescriptor> sdSet) {
            this._Set(name, sdSet);
        }

        #endregion
    }

}
