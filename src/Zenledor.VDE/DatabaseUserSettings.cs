/*
 * Keeps one database's user settings in memory: viewer layouts, report options, tree expansion
 * state, compare sets, display modes and filters. It saves them to a shared XML file that holds
 * one DataBase element per database Id. LoadSettingsForDB resets the held settings to defaults and
 * then, if the file has a matching record, reads that record's child elements strictly by
 * position. SaveSettingsForDB rebuilds the record from nothing and writes the elements in the same
 * sequence, so the read order and the write order must stay aligned. Between a load and a save,
 * other code reads and changes the held objects through the getters. A static helper also derives
 * a per-point Guid from a machine Guid and a point number.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;

using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEHModel;

namespace Zenledor.VDE
{
    /// <summary>
    /// One instance is reused across databases: each call to LoadSettingsForDB replaces the
    /// contents of the same objects, so references returned by the getters stay valid across loads.
    /// The exception is TimeInterval, whose object is swapped.
    /// </summary>
    internal class DatabaseUserSettings
    {
        /// <summary>
        /// The file sits one folder above Application.LocalUserAppDataPath, so it is shared by
        /// every database the user opens. It holds one DataBase record per database Id.
        /// </summary>
        readonly string m_CfgFileName = Application.LocalUserAppDataPath + "\\..\\DatabasesUserSettings.cfg";
        /// <summary>
        /// Both load and save check the document's root element against this name. Load gives up
        /// and keeps defaults on a mismatch, and save replaces a mismatched root with an empty one.
        /// </summary>
        readonly string m_RootXmlElementName = "DataBasesUserSettings";

        /// <summary>
        /// Not readonly, unlike the other settings objects, because LoadSettingsForDB swaps in a
        /// fresh instance and the TimeInterval setter accepts a replacement.
        /// </summary>
        private TimeIntervalForDataAnalysis m_TimeInterval = new TimeIntervalForDataAnalysis();
        private readonly GuidUserPropsForNodes m_LastViewedTrendFamily = new GuidUserPropsForNodes("LastViewedTrendFamilyOnMachines");
        private readonly GuidUserPropsForNodes m_LastViewedInspections = new GuidUserPropsForNodes("LastViewedInspectionOnMachines");
        private readonly BinaryUserPropsForNodes m_TndVOUserProps = new BinaryUserPropsForNodes("TrendsViewer");
        private readonly BinaryUserPropsForNodes m_DeviceTndVOUserProps = new BinaryUserPropsForNodes("DeviceTrendViewer");
        private readonly BinaryUserPropsForNodes m_ApfTndVOUserProps = new BinaryUserPropsForNodes("ApfTrendViewer");
        private readonly BinaryUserPropsForNodes m_StopwaysVOUserProps = new BinaryUserPropsForNodes("StopwaysViewer");

        private readonly BinaryUserPropsForNodes m_TrackVOUserProps = new BinaryUserPropsForNodes("TrackViewer");
        private readonly BinaryUserPropsForNodes m_APFTrackVOUserProps = new BinaryUserPropsForNodes("APFTrackViewer");
        private readonly Int32UserPropsForNodes m_TrackVOSelectedItem = new Int32UserPropsForNodes("TrackViewerSelectedItem");

        private readonly BinaryUserPropsForNodes m_SVOUserProps = new BinaryUserPropsForNodes("SignalViewer");
        private readonly Int32UserPropsForNodes m_SVOUserUnitType = new Int32UserPropsForNodes("SignalViewerUnitType");
        private readonly StringListUserPropsForNodes m_SVOHiddenFeatureFreqs = new StringListUserPropsForNodes("SignalViewerHiddenFeatureFreqs");
        private readonly BinaryUserPropsForNodes m_BumpTestVOUserProps = new BinaryUserPropsForNodes("BumpTestViewer");
        private readonly BinaryUserPropsForNodes m_SVOEnvUserProps = new BinaryUserPropsForNodes("EnvelopeViewer");
        private readonly BinaryUserPropsForNodes m_LSVOUserProps = new BinaryUserPropsForNodes("LongSignalViewer");

        private readonly BinaryUserPropsForNodes m_OVOUserProps = new BinaryUserPropsForNodes("OrbitViewer");
        private readonly BinaryUserPropsForNodes m_TndVOCheckboxesPoint
            = new BinaryUserPropsForNodes("TVPointCheckboxes");
        private readonly BinaryUserPropsForNodes m_TndVOCheckboxesParams
            = new BinaryUserPropsForNodes("TVParamsCheckboxes");
        private readonly BinaryUserPropsForNodes m_TndVOCheckboxesFormulas
            = new BinaryUserPropsForNodes("TVFormulasCheckboxes");

        private readonly BinaryUserPropsForNodes m_InspReportForNode
            = new BinaryUserPropsForNodes("InspReport");
        private readonly BinaryUserPropsForNodes m_DiagRepForNode
            = new BinaryUserPropsForNodes("DiagReport");

        private readonly BinaryUserPropsForDatabase m_InspReportParams
            = new BinaryUserPropsForDatabase("InspReportParams");
        private readonly BinaryUserPropsForDatabase m_DiagReportParams
            = new BinaryUserPropsForDatabase("DiagReportParams");


        /// <summary>
        /// Besides being cleared, these three collections are given the database Id in
        /// LoadSettingsForDB before their stored content is read.
        /// </summary>
        private readonly SignalCompareSetsCollection m_SignalCompareSets = new SignalCompareSetsCollection();
        private readonly OrbitCompareSetsCollection m_OrbitCompareSets = new OrbitCompareSetsCollection();
        private readonly TrendCompareSetsCollection m_TrendCompareSets = new TrendCompareSetsCollection();

        /// <summary>
        /// These are reset by clearing their two name lists rather than through a Clear method.
        /// </summary>
        private readonly DatabaseTreeState m_DBTreeStateElementModels = new DatabaseTreeState("DBTreeStateElementModels");
        private readonly DatabaseTreeState m_DBTreeStateMachineModels = new DatabaseTreeState("DBTreeStateMachineModels");
        private readonly DatabaseTreeState m_DBTreeStatePlants = new DatabaseTreeState("DBTreeStatePlants");

        private readonly GuidUserPropsForNodes m_FastTrendsLastEvents = new GuidUserPropsForNodes("FastTrendsLastEvents");
        private readonly BooleanUserPropsForNodes m_FastTrendsUseExtendedFamilies
                    = new BooleanUserPropsForNodes("FastTrendsUseExtendedFamilies");

        private readonly GuidUserPropsForNodes m_StopWaysLastEvents = new GuidUserPropsForNodes("StopWaysLastEvents");

        /// <summary>
        /// Until LoadSettingsForDB first runs, these two fields hold the enum's default value.
        /// After a load they are InspectionsAndPoints unless a stored value is accepted.
        /// </summary>
        private InspectionsShowMode m_ShowModeForSignals;
        private InspectionsShowMode m_ShowModeForTrendsAndParameters;

        private readonly DateTimeUserPropsForDatabase m_LastViewEventLog = new DateTimeUserPropsForDatabase("LastViewEventLog");

        private readonly BinaryUserPropsForNodes m_ShaftCLWindowUserProps
            = new BinaryUserPropsForNodes("ShaftCLWindowUserProps");

        private readonly BinaryUserPropsForNodes m_TndSpecCascadeWindowUserProps
                    = new BinaryUserPropsForNodes("TndSpecCascadeWindowUserProps");

        private readonly BinaryUserPropsForNodes m_FullSpectraUserProps
            = new BinaryUserPropsForNodes("FullSpectraUserProps");

        private readonly IntListUserPropsForNodes m_FastTrendsUncheckedHash
            = new IntListUserPropsForNodes("FastTrendsUncheckedHash");

        private readonly IntListUserPropsForNodes m_StopWayTrendsUncheckedHash
                    = new IntListUserPropsForNodes("StopWayTrendsUncheckedHash");

        private readonly ShaftCLRefSlicePropsForNodes m_FastTrendsRefSlices
            = new ShaftCLRefSlicePropsForNodes("FastTrendsRefSlices");

        private readonly ShaftCLRefSlicePropsForNodes m_StopwaysRefSlices
            = new ShaftCLRefSlicePropsForNodes("StopwaysRefSlices");

        private readonly BinaryUserPropsForNodes m_RtShaftCLDPUserProps
            = new BinaryUserPropsForNodes("RtShaftCLDPUserProps");

        private readonly UnitTypeVisualLimitPropsForNodes m_UnitTypeVisualLimitPropsForNodes
                    = new UnitTypeVisualLimitPropsForNodes("_DPRtCurrentData_VisualisationLimits");

        private readonly BooleanUserPropsForNodes m_DontShowRepairDbSqlPropertiesDialog
            = new BooleanUserPropsForNodes("SkipShowRepairDbSqlPropertiesDialog");

        /// <summary>
        /// Like the inspection show modes, these hold the enum default until the first load, and
        /// LoadSettingsForDB writes them directly so that no change event fires.
        /// </summary>
        private NamesPointsShowModes m_ShowModeNamesPointForTree;
        private NamesPointsShowModes m_ShowModeNamesPointForTrend;

        /// <summary>
        /// Nothing is read here; the held settings only get their per-database values once
        /// LoadSettingsForDB is called with an Id.
        /// </summary>
        public DatabaseUserSettings()
        {
        }
        /// <summary>
        /// Creates the file, or overwrites an existing one, with an XML declaration and an empty
        /// root element. Whatever records the file held for other databases are discarded.
        /// </summary>
        private void CreateEmptyXmlSettingsFile()
        {
            // UTF-8 with indentation, so the resulting file reads as a declaration line followed
            // by an empty root element. SaveSettingsForDB depends on exactly these two top-level
            // nodes.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(m_CfgFileName, System.Text.Encoding.UTF8);
            xmlTextWriter.Formatting = Formatting.Indented;
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement(m_RootXmlElementName);
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();
            // The file handle must be released here, because SaveSettingsForDB reloads the same
            // path right after calling this method.
            xmlTextWriter.Close();
        }
        /// <summary>
        /// Advances the reader through the document until it stands on a DataBase element whose Id
        /// attribute matches, returning true with the cursor on that element. It returns false once
        /// the document runs out.
        /// </summary>
        private static bool MoveCursorToDB(System.Xml.XmlTextReader reader, Guid dbId)
        {
            // This setting stays on the reader after the method returns. Every later Read in
            // LoadSettingsForDB relies on it to land on the next element rather than on
            // indentation whitespace.
            reader.WhitespaceHandling = WhitespaceHandling.None;
            while (reader.Read())
            {
                // The Id is compared as text in Guid.ToString's default hyphenated lowercase form,
                // the same form SaveSettingsForDB writes. A DataBase element at any depth
                // qualifies, and the first match in document order wins.
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "DataBase" &&
                  reader.GetAttribute("Id") == dbId.ToString())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lets the object write its own XML into an in-memory UTF-16 buffer. That buffer is turned
        /// back into a string, parsed as a single element fragment and imported into the target
        /// node's document as a new last child. The order of calls therefore decides the order of
        /// the record's children.
        /// </summary>
        private static void AddObjectSettingsToNode(XmlNode xmlNode, IXmlSerializable obj)
        {
            MemoryStream ms = new MemoryStream();
            // The writer is never closed; the Flush below is what pushes its buffered text into
            // the memory stream before the bytes are taken out.
            XmlTextWriter xtWriter = new XmlTextWriter(ms, Encoding.Unicode);
            obj.WriteXml(xtWriter);

            // Without this flush, ToArray could return only part of the output, and the fragment
            // parse would fail on a truncated element.
            xtWriter.Flush();
            ms.Position = 0;

            byte[] bytes = ms.ToArray();
            UnicodeEncoding uEncoding = new UnicodeEncoding();
            char[] chars = new char[uEncoding.GetCharCount(bytes)];

            Decoder d = uEncoding.GetDecoder();
            // The two bytes skipped are the UTF-16 byte-order mark that the writer put at the
            // start of the stream. Decoding them would place a stray character in front of the
            // element.
            d.GetChars(bytes, 2, bytes.Length - 2, chars, 0);

            string str = new String(chars);

            // Parsing in Element fragment context accepts the object's output without an XML
            // declaration or enclosing document.
            XmlReader xReader = new XmlTextReader(str, XmlNodeType.Element, null);
            // ReadNode builds the node inside the settings document itself, which AppendChild
            // requires. A node from another document could not be appended directly.
            xmlNode.AppendChild(xmlNode.OwnerDocument.ReadNode(xReader));
        }


        /// <summary>
        /// A null assignment throws before anything changes. Any non-null assignment, even the same
        /// instance again, replaces the field and raises TimeIntervalChanged.
        /// </summary>
        public TimeIntervalForDataAnalysis TimeInterval
        {
            get { return m_TimeInterval; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "TimeInterval is null");
                }
                m_TimeInterval = value;

                // Fired after the field is updated, so handlers that read TimeInterval already see
                // the new object.
                _OnTimeIntervalChanged();//=== event!  
            }

        }
        /// <summary>
        /// The getters from here on hand out the live, readonly-held objects. Callers change
        /// settings by mutating them, and SaveSettingsForDB writes whatever state they are in at
        /// that moment.
        /// </summary>
        public GuidUserPropsForNodes LastViewedTrendFamily
        {
            get { return m_LastViewedTrendFamily; }
        }
        public GuidUserPropsForNodes LastViewedInspection
        {
            get { return m_LastViewedInspections; }
        }
        public BinaryUserPropsForNodes TndVOUserProps
        {
            get { return m_TndVOUserProps; }
        }
        public BinaryUserPropsForNodes DeviceTndVOUserProps
        {
            get { return m_DeviceTndVOUserProps; }
        }
        public BinaryUserPropsForNodes ApfTndVOUserProps
        {
            get { return m_ApfTndVOUserProps; }
        }
        public BinaryUserPropsForNodes StopwaysVOUserProps
        {
            get { return m_StopwaysVOUserProps; }
        }
        public BinaryUserPropsForNodes TrackVOUserProps
        {
            get { return m_TrackVOUserProps; }
        }

        public BinaryUserPropsForNodes APFTrackVOUserProps
        {
            get { return m_APFTrackVOUserProps; }
        }

        public Int32UserPropsForNodes TrackVOSelectedItem
        {
            get { return m_TrackVOSelectedItem; }
        }

        public BinaryUserPropsForNodes SVOUserProps
        {
            get { return m_SVOUserProps; }
        }
        public Int32UserPropsForNodes SVOUserUnitType
        {
            get { return m_SVOUserUnitType; }
        }
        public StringListUserPropsForNodes SVOHiddenFeatureFreqs
        {
            get { return m_SVOHiddenFeatureFreqs; }
        }
        public BinaryUserPropsForNodes BumpTestVOUserProps
        {
            get { return m_BumpTestVOUserProps; }
        }
        public BinaryUserPropsForNodes SVOEnvUserProps
        {
            get { return m_SVOEnvUserProps; }
        }
        public BinaryUserPropsForNodes LSVOUserProps
        {
            get { return m_LSVOUserProps; }
        }
        public BinaryUserPropsForNodes OVOUserProps
        {
            get { return m_OVOUserProps; }
        }
        public BinaryUserPropsForNodes TndVOCheckboxesPoint
        {
            get { return m_TndVOCheckboxesPoint; }
        }
        public BinaryUserPropsForNodes TndVOCheckboxesParams
        {
            get { return m_TndVOCheckboxesParams; }
        }
        public BinaryUserPropsForNodes TndVOCheckboxesFormulas
        {
            get { return m_TndVOCheckboxesFormulas; }
        }


        public BinaryUserPropsForNodes InspReportForNode
        {
            get { return m_InspReportForNode; }
        }
        public BinaryUserPropsForNodes DiagRepForNode
        {
            get { return m_DiagRepForNode; }
        }

        public BinaryUserPropsForDatabase InspReportParams
        {
            get { return m_InspReportParams; }
        }
        public BinaryUserPropsForDatabase DiagRepParams
        {
            get { return m_DiagReportParams; }
        }


        public SignalCompareSetsCollection SignalCompareSets
        {
            get { return m_SignalCompareSets; }
        }
        public OrbitCompareSetsCollection OrbitCompareSets
        {
            get { return m_OrbitCompareSets; }
        }
        public TrendCompareSetsCollection TrendCompareSets
        {
            get { return m_TrendCompareSets; }
        }

        public DatabaseTreeState DBTreeStateElementModels
        {
            get { return m_DBTreeStateElementModels; }
        }
        public DatabaseTreeState DBTreeStateMachineModels
        {
            get { return m_DBTreeStateMachineModels; }
        }
        public DatabaseTreeState DBTreeStatePlants
        {
            get { return m_DBTreeStatePlants; }
        }
        public GuidUserPropsForNodes FastTrendsLastEvents
        {
            get { return m_FastTrendsLastEvents; }
        }
        public BooleanUserPropsForNodes FastTrendsUseExtendedFamilies
        {
            get { return m_FastTrendsUseExtendedFamilies; }
        }

        public GuidUserPropsForNodes StopWaysLastEvents
        {
            get { return m_StopWaysLastEvents; }
        }

        /// <summary>
        /// Unlike the names-point modes, these setters store any value without comparing it and
        /// raise no event.
        /// </summary>
        public InspectionsShowMode ShowModeForSignals
        {
            get { return m_ShowModeForSignals; }
            set
            {
                m_ShowModeForSignals = value;
            }
        }
        public InspectionsShowMode ShowModeForTrendsAndParameters
        {
            get { return m_ShowModeForTrendsAndParameters; }
            set
            {
                m_ShowModeForTrendsAndParameters = value;
            }
        }

        public DateTimeUserPropsForDatabase LastViewEventLog
        {
            get { return m_LastViewEventLog; }
        }


        public BinaryUserPropsForNodes ShaftCLWindowUserProps
        {
            get { return m_ShaftCLWindowUserProps; }
        }

        public BinaryUserPropsForNodes RtShaftCLDPUserProps
        {
            get { return m_RtShaftCLDPUserProps; }
        }

        public BinaryUserPropsForNodes TndSpecCascadeWindowUserProps
        {
            get { return m_TndSpecCascadeWindowUserProps; }
        }

        public BinaryUserPropsForNodes FullSpectraUserProps
        {
            get { return m_FullSpectraUserProps; }
        }

        public IntListUserPropsForNodes FastTrendsUncheckedHash
        {
            get { return m_FastTrendsUncheckedHash; }
        }

        public IntListUserPropsForNodes StopWayTrendsUncheckedHash
        {
            get { return m_StopWayTrendsUncheckedHash; }
        }

        public ShaftCLRefSlicePropsForNodes FastTrendsRefSlices
        {
            get { return m_FastTrendsRefSlices; }
        }

        public ShaftCLRefSlicePropsForNodes StopwaysRefSlices
        {
            get { return m_StopwaysRefSlices; }
        }

        public UnitTypeVisualLimitPropsForNodes UnitTypeVisualLimits
        {
            get { return m_UnitTypeVisualLimitPropsForNodes; }
        }

        /// <summary>
        /// The event fires only when the value actually changes. Assigning the current mode again
        /// does nothing.
        /// </summary>
        public NamesPointsShowModes ShowModeNamesPointForTree
        {
            get { return m_ShowModeNamesPointForTree; }
            set
            {
                if (value != m_ShowModeNamesPointForTree)
                {
                    m_ShowModeNamesPointForTree = value;
                    _OnShowModeNamesPointForTreeChanged();
                }
            }
        }
        /// <summary>
        /// Same change-only rule as the tree mode, with its own event, so tree and trend listeners
        /// are notified independently.
        /// </summary>
        public NamesPointsShowModes ShowModeNamesPointForTrend
        {
            get { return m_ShowModeNamesPointForTrend; }
            set
            {
                if (value != m_ShowModeNamesPointForTrend)
                {
                    m_ShowModeNamesPointForTrend = value;
                    _OnShowModeNamesPointForTrendChanged();
                }
            }
        }

        public BooleanUserPropsForNodes DontShowRepairDbSqlPropertiesDialog
        {
            get { return m_DontShowRepairDbSqlPropertiesDialog; }
        }

        /// <summary>
        /// Resets the settings to defaults, then overlays whatever the file stores for dbId. It
        /// reads the record's children one after another in the same order SaveSettingsForDB writes
        /// them, and names are not checked. If the file is missing, has another root, lacks the Id,
        /// or the record ends early, the settings not yet read keep their defaults. For example, a
        /// record that stops after the compare sets leaves the track viewer settings and everything
        /// after them at defaults. New settings therefore belong at the end of both sequences.
        /// </summary>
        public void LoadSettingsForDB(Guid dbId)
        {

            // A fresh object replaces the old one, so a reference taken earlier from TimeInterval
            // no longer tracks the current settings. Because the field is written directly,
            // TimeIntervalChanged is not raised by a load.
            m_TimeInterval = new TimeIntervalForDataAnalysis();
            m_LastViewedTrendFamily.Clear();
            m_LastViewedInspections.Clear();
            m_TndVOUserProps.Clear();
            m_DeviceTndVOUserProps.Clear();
            m_StopwaysVOUserProps.Clear();
            m_TrackVOUserProps.Clear();
            m_TrackVOSelectedItem.Clear();
            m_SVOUserProps.Clear();
            m_SVOUserUnitType.Clear();
            m_SVOHiddenFeatureFreqs.Clear();
            m_SVOEnvUserProps.Clear();
            m_OVOUserProps.Clear();
            m_TndVOCheckboxesPoint.Clear();
            m_TndVOCheckboxesParams.Clear();
            m_TndVOCheckboxesFormulas.Clear();
            m_InspReportForNode.Clear();
            m_LSVOUserProps.Clear();
            m_DiagRepForNode.Clear();
            m_FastTrendsLastEvents.Clear();
            m_FastTrendsUseExtendedFamilies.Clear();
            m_StopWaysLastEvents.Clear();
            m_InspReportParams.Clear();
            m_DiagReportParams.Clear();

            // These collections receive the new database Id as part of the reset, before any
            // stored sets are read into them.
            m_SignalCompareSets.ClearAndSetDBId(dbId);
            m_OrbitCompareSets.ClearAndSetDBId(dbId);
            m_TrendCompareSets.ClearAndSetDBId(dbId);

            // The tree states have no single reset call here; emptying both name lists returns
            // each tree to nothing expanded and nothing selected.
            m_DBTreeStateElementModels.NamesOfExpandedNodes.Clear();
            m_DBTreeStateElementModels.NamesToSelectedNode.Clear();

            m_DBTreeStateMachineModels.NamesOfExpandedNodes.Clear();
            m_DBTreeStateMachineModels.NamesToSelectedNode.Clear();

            m_DBTreeStatePlants.NamesOfExpandedNodes.Clear();
            m_DBTreeStatePlants.NamesToSelectedNode.Clear();

            // Both modes default to InspectionsAndPoints. The same value is forced later when
            // Program.WorkLevel is below 4.
            m_ShowModeForSignals = InspectionsShowMode.InspectionsAndPoints;
            m_ShowModeForTrendsAndParameters = InspectionsShowMode.InspectionsAndPoints;

            m_LastViewEventLog.Clear();

            m_ShaftCLWindowUserProps.Clear();
            m_TndSpecCascadeWindowUserProps.Clear();
            m_FullSpectraUserProps.Clear();

            m_FastTrendsUncheckedHash.Clear();
            m_StopWayTrendsUncheckedHash.Clear();
            m_FastTrendsRefSlices.Clear();
            m_StopwaysRefSlices.Clear();
            m_APFTrackVOUserProps.Clear();
            m_BumpTestVOUserProps.Clear();

            m_RtShaftCLDPUserProps.Clear();

            m_UnitTypeVisualLimitPropsForNodes.Clear();

            m_ApfTndVOUserProps.Clear();

            // These defaults differ from each other (names for the tree, codes for the
            // trend) and apply whenever the record lacks the names-point entry.
            m_ShowModeNamesPointForTree = NamesPointsShowModes.NamesPointsShowModeName;
            m_ShowModeNamesPointForTrend = NamesPointsShowModes.NamesPointsShowModeCode;

            m_DontShowRepairDbSqlPropertiesDialog.Clear();

            // With no file yet, the defaults set above are the whole result; the file is only
            // created by SaveSettingsForDB.
            if (!File.Exists(m_CfgFileName))
            {
                return;
            }

            // The reader holds the file open until the finally block closes it, on every early
            // return and on any exception from a ReadXml call.
            XmlTextReader xmlTextReader = new XmlTextReader(m_CfgFileName);
            // With no resolver, external DTDs or entities referenced by the file are not fetched
            // while reading.
            xmlTextReader.XmlResolver = null;
            try
            {
                // MoveToContent skips the declaration and lands on the root element, so its name
                // can be checked before the Id search begins.
                xmlTextReader.MoveToContent();
                if (xmlTextReader.Name != m_RootXmlElementName)
                {
                    return;
                }
                if (!MoveCursorToDB(xmlTextReader, dbId))
                {
                    return;
                }
                // This check repeats before each setting: Read moves to the next node, and
                // reaching the end of input or an end tag stops the load. Each subtree is then
                // handed to the matching object's ReadXml.
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TimeInterval).ReadXml(xmlTextReader.ReadSubtree());
                // From here on, each Read is expected to step from the element just consumed to
                // the next sibling. The objects are assumed to sit in exactly the sequence
                // SaveSettingsForDB emits.
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_LastViewedTrendFamily).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_LastViewedInspections).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TndVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_SVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_OVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TndVOCheckboxesPoint).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TndVOCheckboxesParams).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TndVOCheckboxesFormulas).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                ((IXmlSerializable)m_InspReportForNode).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_InspReportParams).ReadXml(xmlTextReader.ReadSubtree());
                // The three compare-set collections follow the report parameters in this sequence,
                // matching their position in SaveSettingsForDB.
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_SignalCompareSets).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_OrbitCompareSets).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TrendCompareSets).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TrackVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TrackVOSelectedItem).ReadXml(xmlTextReader.ReadSubtree());
                // Each tree state reads its own subtree, in the order element models, machine
                // models, plants.
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DBTreeStateElementModels).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DBTreeStateMachineModels).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DBTreeStatePlants).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DeviceTndVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_LSVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DiagRepForNode).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                ((IXmlSerializable)m_DiagReportParams).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_FastTrendsLastEvents).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_FastTrendsUseExtendedFamilies).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_StopWaysLastEvents).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                // The stored mode is always read into a temporary wrapper, even when it will be
                // ignored. Consuming the element keeps the reader aligned for the settings that
                // follow.
                InspectionsShowModeWrapper tmp1 = new InspectionsShowModeWrapper("ShowModeForSignals");
                tmp1.ReadXml(xmlTextReader.ReadSubtree());

                // Below work level 4 the stored choice is discarded and InspectionsAndPoints is
                // used. A saved non-default mode only takes effect at level 4 or higher.
                if (Program.WorkLevel < 4)
                {
                    m_ShowModeForSignals = InspectionsShowMode.InspectionsAndPoints;
                }
                else
                {
                    m_ShowModeForSignals = tmp1.InspectionShowMode;
                }

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                // Same pattern as the signals mode: read to stay in position, then either accept
                // or override depending on Program.WorkLevel.
                InspectionsShowModeWrapper tmp2 = new InspectionsShowModeWrapper("ShowModeForTrendsAndParameters");
                tmp2.ReadXml(xmlTextReader.ReadSubtree());

                if (Program.WorkLevel < 4)
                {
                    m_ShowModeForTrendsAndParameters = InspectionsShowMode.InspectionsAndPoints;
                }
                else
                {
                    m_ShowModeForTrendsAndParameters = tmp2.InspectionShowMode;
                }

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_LastViewEventLog).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_SVOUserUnitType).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_SVOEnvUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_StopwaysVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_ShaftCLWindowUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_TndSpecCascadeWindowUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_FullSpectraUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_FastTrendsUncheckedHash).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_StopWayTrendsUncheckedHash).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_FastTrendsRefSlices).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_StopwaysRefSlices).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_APFTrackVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_BumpTestVOUserProps).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_SVOHiddenFeatureFreqs).ReadXml(xmlTextReader.ReadSubtree());
                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                ((IXmlSerializable)m_RtShaftCLDPUserProps).ReadXml(xmlTextReader.ReadSubtree());

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }

                ((IXmlSerializable)m_UnitTypeVisualLimitPropsForNodes).ReadXml(xmlTextReader.ReadSubtree());

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_ApfTndVOUserProps).ReadXml(xmlTextReader.ReadSubtree());

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                // The two names-point modes are stored together in one element through this
                // wrapper. Both fields are taken from it once it has read its subtree.
                NamesPointWrapper tmpNamesPointWrapper = new NamesPointWrapper();
                tmpNamesPointWrapper.ReadXml(xmlTextReader.ReadSubtree());

                // Written straight to the fields, bypassing the property setters, so no
                // names-point change event fires during a load.
                m_ShowModeNamesPointForTree = tmpNamesPointWrapper.ShowModeNamesPointForTree;
                m_ShowModeNamesPointForTrend = tmpNamesPointWrapper.ShowModeNamesPointForTrend;

                if (!xmlTextReader.Read() || xmlTextReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    return;
                }
                ((IXmlSerializable)m_DontShowRepairDbSqlPropertiesDialog).ReadXml(xmlTextReader.ReadSubtree());
            }
            finally
            {
                // Runs on every exit path, including the early returns, so the file is not left
                // open.
                xmlTextReader.Close();
            }
        }
        /// <summary>
        /// Rewrites the record for dbId inside the shared file, keeping other databases' records
        /// where possible. It repairs or recreates the file when its shape is unexpected, empties
        /// or creates the matching DataBase element, and appends one child per setting in the order
        /// LoadSettingsForDB reads them. The whole document is then written back.
        /// </summary>
        public void SaveSettingsForDB(Guid dbId)
        {
            if (!File.Exists(m_CfgFileName))
            {
                // The empty file is created first so the XmlDocument load below always has
                // something to parse.
                CreateEmptyXmlSettingsFile();
            }
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(m_CfgFileName);
            }
            catch
            {
                CreateEmptyXmlSettingsFile();
                xmlDoc.Load(m_CfgFileName);
            }
            // A valid file is expected to have exactly a declaration and a root at the top level.
            // Fewer than two nodes means the expected shape is absent, so the file is rebuilt.
            if (xmlDoc.ChildNodes.Count < 2)
            {
                CreateEmptyXmlSettingsFile();
                xmlDoc.Load(m_CfgFileName);
            }
            // A file without a leading XML declaration is also rebuilt, because the root is looked
            // up by position at index 1.
            if (xmlDoc.ChildNodes[0].NodeType != System.Xml.XmlNodeType.XmlDeclaration)
            {
                CreateEmptyXmlSettingsFile();
                xmlDoc.Load(m_CfgFileName);
            }


            // Position 1 is assumed to be the root element because of the declaration check above.
            System.Xml.XmlNode xmlRootNode = xmlDoc.ChildNodes[1];
            if (xmlRootNode.NodeType != System.Xml.XmlNodeType.Element || xmlRootNode.Name != m_RootXmlElementName)
            {
                // An unexpected node in the root position is swapped for an empty root. Its
                // contents, and any records inside it, are dropped, and the loop below then finds
                // nothing.
                xmlDoc.ReplaceChild(xmlDoc.CreateElement(m_RootXmlElementName), xmlRootNode);
                xmlRootNode = xmlDoc.ChildNodes[1];
            }
            XmlElement dbElement = null;
            string strDBId = dbId.ToString();
            System.Xml.XmlNodeList dbNodes = xmlRootNode.ChildNodes;
            // When several records carry the same Id, the first is kept and reused and the later
            // ones are removed. This leaves one record per database after the save.
            foreach (System.Xml.XmlNode node in dbNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element && node.Name == "DataBase")
                {
                    System.Xml.XmlAttribute dbAttr = node.Attributes["Id"];
                    if (dbAttr != null && dbAttr.Value == strDBId)
                    {
                        if (dbElement == null)
                        {
                            dbElement = node as System.Xml.XmlElement;
                        }
                        else
                        {
                            xmlRootNode.RemoveChild(node);
                        }
                    }
                }
            }
            if (dbElement != null)
            {
                // Clearing the inner XML drops all earlier children, so the record holds only what
                // this save appends and nothing is merged with old content.
                dbElement.InnerXml = string.Empty;
            }
            else
            {
                dbElement = xmlDoc.CreateElement("DataBase");
                xmlRootNode.AppendChild(dbElement);
            }
            // The Id is written in the same Guid string form that MoveCursorToDB compares against
            // when loading.
            dbElement.SetAttribute("Id", strDBId);
            // The Path attribute records the text shown in the main form's current-database label.
            // LoadSettingsForDB never reads it back, and this line needs the main form to exist.
            dbElement.SetAttribute("Path", MainForm.TheForm.lblCurrentDataBase.Text);

            //serialization each of observed objects:
            AddObjectSettingsToNode(dbElement, m_TimeInterval);
            // From here on, the call order is the file format: it must match the sequence of
            // ReadXml calls in LoadSettingsForDB one for one.
            AddObjectSettingsToNode(dbElement, m_LastViewedTrendFamily);
            AddObjectSettingsToNode(dbElement, m_LastViewedInspections);
            AddObjectSettingsToNode(dbElement, m_TndVOUserProps);
            AddObjectSettingsToNode(dbElement, m_SVOUserProps);
            AddObjectSettingsToNode(dbElement, m_OVOUserProps);
            AddObjectSettingsToNode(dbElement, m_TndVOCheckboxesPoint);
            AddObjectSettingsToNode(dbElement, m_TndVOCheckboxesParams);
            AddObjectSettingsToNode(dbElement, m_TndVOCheckboxesFormulas);
            AddObjectSettingsToNode(dbElement, m_InspReportForNode);
            AddObjectSettingsToNode(dbElement, m_InspReportParams);
            AddObjectSettingsToNode(dbElement, m_SignalCompareSets);
            AddObjectSettingsToNode(dbElement, m_OrbitCompareSets);
            AddObjectSettingsToNode(dbElement, m_TrendCompareSets);
            AddObjectSettingsToNode(dbElement, m_TrackVOUserProps);
            AddObjectSettingsToNode(dbElement, m_TrackVOSelectedItem);
            AddObjectSettingsToNode(dbElement, m_DBTreeStateElementModels);
            AddObjectSettingsToNode(dbElement, m_DBTreeStateMachineModels);
            AddObjectSettingsToNode(dbElement, m_DBTreeStatePlants);
            AddObjectSettingsToNode(dbElement, m_DeviceTndVOUserProps);
            AddObjectSettingsToNode(dbElement, m_LSVOUserProps);
            AddObjectSettingsToNode(dbElement, m_DiagRepForNode);
            AddObjectSettingsToNode(dbElement, m_DiagReportParams);
            AddObjectSettingsToNode(dbElement, m_FastTrendsLastEvents);
            AddObjectSettingsToNode(dbElement, m_FastTrendsUseExtendedFamilies);
            AddObjectSettingsToNode(dbElement, m_StopWaysLastEvents);

            // The show modes are plain enum fields, so each is wrapped in a named serializable
            // object to produce its element. The element name is given to the constructor, the
            // same one LoadSettingsForDB uses.
            InspectionsShowModeWrapper tmp1 = new InspectionsShowModeWrapper("ShowModeForSignals");
            tmp1.InspectionShowMode = m_ShowModeForSignals;
            AddObjectSettingsToNode(dbElement, tmp1);

            InspectionsShowModeWrapper tmp2 = new InspectionsShowModeWrapper("ShowModeForTrendsAndParameters");
            tmp2.InspectionShowMode = m_ShowModeForTrendsAndParameters;
            AddObjectSettingsToNode(dbElement, tmp2);

            AddObjectSettingsToNode(dbElement, m_LastViewEventLog);
            AddObjectSettingsToNode(dbElement, m_SVOUserUnitType);
            AddObjectSettingsToNode(dbElement, m_SVOEnvUserProps);
            AddObjectSettingsToNode(dbElement, m_StopwaysVOUserProps);
            AddObjectSettingsToNode(dbElement, m_ShaftCLWindowUserProps);
            AddObjectSettingsToNode(dbElement, m_TndSpecCascadeWindowUserProps);
            AddObjectSettingsToNode(dbElement, m_FullSpectraUserProps);
            AddObjectSettingsToNode(dbElement, m_FastTrendsUncheckedHash);
            AddObjectSettingsToNode(dbElement, m_StopWayTrendsUncheckedHash);
            AddObjectSettingsToNode(dbElement, m_FastTrendsRefSlices);
            AddObjectSettingsToNode(dbElement, m_StopwaysRefSlices);
            AddObjectSettingsToNode(dbElement, m_APFTrackVOUserProps);
            AddObjectSettingsToNode(dbElement, m_BumpTestVOUserProps);
            AddObjectSettingsToNode(dbElement, m_SVOHiddenFeatureFreqs);
            AddObjectSettingsToNode(dbElement, m_RtShaftCLDPUserProps);
            AddObjectSettingsToNode(dbElement, m_UnitTypeVisualLimitPropsForNodes);
            AddObjectSettingsToNode(dbElement, m_ApfTndVOUserProps);

            // Both names-point modes go out together in one element, matching the single wrapper
            // read in LoadSettingsForDB.
            NamesPointWrapper tmpNamesPointWrapper = new NamesPointWrapper(m_ShowModeNamesPointForTree, m_ShowModeNamesPointForTrend);

            AddObjectSettingsToNode(dbElement, tmpNamesPointWrapper);

            // Last in the sequence, matching the final read in LoadSettingsForDB.
            AddObjectSettingsToNode(dbElement, m_DontShowRepairDbSqlPropertiesDialog);

            // The entire document is written back, including the untouched records of other
            // databases.
            xmlDoc.Save(m_CfgFileName);
        }

        #region Events

        /// <summary>
        /// Raised by the TimeInterval setter on every assignment. It is not raised by
        /// LoadSettingsForDB, which replaces the object without going through the setter.
        /// </summary>
        public event EventHandler<EventArgs> TimeIntervalChanged;

        /// <summary>
        /// Public, so other code can raise TimeIntervalChanged itself. This is useful after
        /// changing the current TimeInterval object in place, which the setter cannot detect.
        /// </summary>
        public void _OnTimeIntervalChanged()
        {
            if (TimeIntervalChanged != null)
            {
                TimeIntervalChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised only when ShowModeNamesPointForTree changes value through its setter, not when a
        /// load restores it.
        /// </summary>
        public event EventHandler<EventArgs> OnShowModeNamesPointForTreeChanges;

        private void _OnShowModeNamesPointForTreeChanged()
        {
            if (OnShowModeNamesPointForTreeChanges != null)
            {
                OnShowModeNamesPointForTreeChanges(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised only when ShowModeNamesPointForTrend changes value through its setter, not when a
        /// load restores it.
        /// </summary>
        public event EventHandler<EventArgs> OnShowModeNamesPointForTrendChanges;

        private void _OnShowModeNamesPointForTrendChanged()
        {
            if (OnShowModeNamesPointForTrendChanges != null)
            {
                OnShowModeNamesPointForTrendChanges(this, EventArgs.Empty);
            }
        }
        #endregion //Events

        /// <summary>
        /// Builds a Guid identifying a point within its machine. For OutRoutePointNode and
        /// LongSignalPointNode it returns the point's own Identifier unchanged. For other points it
        /// takes the parent machine's Guid and overwrites its first two bytes with the first two
        /// bytes of the point's Number. The result depends on both the machine and the number, and
        /// bytes of the number beyond the first two are dropped.
        /// </summary>
        public static Guid MachinePointUniqueIdGenerator(PointNode pointNode)
        {
            if (pointNode is OutRoutePointNode || pointNode is LongSignalPointNode)
            {
                return pointNode.Identifier;
            }
            // ToByteArray stores the Guid's first group as a little-endian integer, so bytes 0 and
            // 1 are the low-order part of that group. For a machine Guid beginning 11223344, the
            // array begins 44 33 22 11.
            byte[] bMachine = pointNode.ParentMachine.Identifier.ToByteArray();
            // On a little-endian machine the first two bytes are the number's low-order ones. For
            // example, 258 gives 02 01 as its first two bytes.
            byte[] bPoint = BitConverter.GetBytes(pointNode.Properties.Number);
            // Only the first two bytes are copied. With the examples above, the array becomes 02
            // 01 22 11, so the first group of the result reads 11220102 and the rest of the
            // machine Guid is kept.
            for (int i = 0; i < 2; ++i)
            {
                bMachine[i] = bPoint[i];
            }
            // The same machine and number always produce the same Guid, so it can serve as a
            // stable key for settings stored per point.
            return new Guid(bMachine);
        }
    }
}
