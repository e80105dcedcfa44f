/*
 * Tree node for one measurement point of an element model. It wraps a ModelPointDO registered with
 * the node dispatcher and owns a ChannelsNode built from that object's channels. Control
 * parameters load lazily: the first read of OrderedControlParameters fetches them from the
 * structure controller and gives each vibro channel the entry matching its signal type. Edits go
 * to the controller first and are then mirrored locally, and Commit reloads the point from the
 * store. Dispatcher load and unload events swap the wrapped data object in and out, looking it up
 * again by its saved DOIdentifier.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class ModelPointNode : StructNode
    {
        /// <summary>
        /// Each call makes a new node. ModelPointsNode and EditModelPointsNode reuse one args
        /// object across calls, which works because the constructor copies every field it needs.
        /// </summary>
        internal static ModelPointNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new ModelPointNode(fstruct, args);
        }



        /// <summary>
        /// Construction inputs. Bearing, gearing and element model identifier fields may be left at
        /// their defaults, as the properties-based AddModelPoint overload does.
        /// </summary>
        public class NodeFactoryArgs
        {
            public ModelPointsNode ParentList;
            public ModelPointDO PointDO;
            public SlideBearingDO SlideBearing;
            public List<RollingBearingDO> RollingBearings;
            public List<GearingDO> Gearings;
            public VDEStructureConfigController StructureController;
            public System.Guid ElementModelID;
            public ElementModelNode ElementModel;
        }



        #region Private Fields
        private ModelPointDO m_MPointPropertiesDO;
        /// <summary>
        /// Dispatcher key of the data object, kept separately so NodeDataLoaded can fetch the
        /// object again after NodeDataUnloaded has cleared the reference.
        /// </summary>
        private System.Guid m_DOIdentifier;
        private SlideBearingDO m_SlideBearingDO;
        private List<RollingBearingDO> m_RollingBearings;
        private List<GearingDO> m_Gearings;
        private readonly ModelPointsNode m_ParentList;
        private readonly ChannelsNode m_Channels;
        private PointNode m_ParentPoint;
        private ScalarParametersNode m_OrderedControlParameters;
        /// <summary>
        /// The same instance is handed to the channels node and to the lazily created
        /// ScalarParametersNode, and it is cleared whenever control parameters are rebuilt.
        /// </summary>
        private readonly SortedDictionary<int, ScalarParameterNode> m_OrderedList =
                            new SortedDictionary<int, ScalarParameterNode>();
        private readonly VDEStructureConfigController m_StructureController;
        private readonly Guid m_ElementModelID;
        private readonly ElementModelNode m_ElementModel;
        private readonly CommonNodeDispatcher m_NodeDispatcher;
        /// <summary>
        /// Last control parameter set read from the controller. It is null until loaded, and
        /// Reinitialize uses that null to skip rebuilding.
        /// </summary>
        private ModelPointControlParametersDO m_ControlParameters;
        #endregion



        #region Constructors
		private ModelPointNode(FactoryStruct fstruct, NodeFactoryArgs args)
            : base(fstruct)
		{
            // The dispatcher is expected to be a CommonNodeDispatcher. The node wraps the object
            // returned by SetModelPoint rather than args.PointDO directly.
            m_NodeDispatcher = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            MPointPropertiesDO =
                m_NodeDispatcher.SetModelPoint(args.PointDO.DOIdentifier, args.PointDO);
            m_DOIdentifier = MPointPropertiesDO.DOIdentifier;
            m_StructureController = fstruct.Controller;
            m_SlideBearingDO = args.SlideBearing;
            m_RollingBearings = args.RollingBearings;
            m_Gearings = args.Gearings;

            m_ParentList = args.ParentList;
            // The factory structure's controller takes precedence; the one in args is used only
            // when that controller is null.
            if (m_StructureController == null)
                m_StructureController = args.StructureController;
            m_ElementModelID = args.ElementModelID;
            m_ElementModel = args.ElementModel;
            ChannelsNode.NodeFactoryArgs chArgs =
                new ChannelsNode.NodeFactoryArgs();
            // Channels are built from the wrapped object's channel list and receive m_OrderedList
            // itself, the same instance later given to OrderedControlParameters.
            chArgs.Chlist = m_MPointPropertiesDO.Channels;
            chArgs.OrderedList = m_OrderedList;
            chArgs.ParentModelPointODGuid = m_MPointPropertiesDO.DOIdentifier;
            chArgs.ParentPoint = this;
            m_Channels = ChannelsNode.NodeFactory(m_FStruct, chArgs);
		}
        #endregion



        #region Public Properties
        public bool IsDeleted
        {
            get
            {
                LoadData();
                return MPointPropertiesDO.IsToDelete;
            }
            set
            {
                LoadData();
                MPointPropertiesDO.IsToDelete = value;
            }
        }

        public ScalarParametersNode OrderedControlParameters
        {
            get
            {
                // Created once; InitPointControlParameters then fills the shared list, and later
                // reads return the same node without reloading.
                if (m_OrderedControlParameters == null)
                {
                    var args = new ScalarParametersNode.NodeFactoryArgs();
                    args.Orderedlist = m_OrderedList;
                    m_OrderedControlParameters = ScalarParametersNode.NodeFactory(m_FStruct, args);
                    InitPointControlParameters();
                }
                return m_OrderedControlParameters;
            }
        }

		public override bool IsChanged
		{
			get
			{
                LoadData();
				// Only the point data and the slide bearing are checked; rolling bearing and
				// gearing lists do not affect this result.
				return (m_MPointPropertiesDO.IsGlobalChanged ||
                    (m_SlideBearingDO != null && m_SlideBearingDO.IsGlobalChanged));
			}
		}

        public ModelPointProperties MPointProperties
        {
            get
            {
                LoadData();
                // Returns a copy, so changes to the returned object have no effect until it is
                // assigned back through the setter, which stores the given object itself.
                return this.MPointPropertiesDO.Properties.Clone() as ModelPointProperties;
            }

            set
            {
                LoadData();
                this.MPointPropertiesDO.Properties = value;
            }
        }

        public ChannelsNode Channels
        {
            get { return m_Channels; }
        }

        public PointNode ParentPoint
        {
            get { return m_ParentPoint; }
        }

        public override Guid Identifier
        {
            // This is the point's domain identifier, used with the controller and the parent list.
            // It is distinct from the dispatcher key in m_DOIdentifier.
            get { return MPointPropertiesDO.Properties.Identifier; }
        }

        public ModelPointDO MPointPropertiesDO
        {
            get { return m_MPointPropertiesDO; }
            set { m_MPointPropertiesDO = value; }
        }

        public ElementModelNode ElementModel        
        {
            get { return m_ElementModel; }
        }

        public string SignalsBriefText
        {
            get
            {
                string shortInfo = String.Empty;
                RefTableDirections refTblDirections = m_FStruct.Controller.RefTbl.DirectionTypes;
                List<string> envelopes = new List<string>();
                List<string> rms = new List<string>();
                string accelLine = String.Empty;
                // Channel indexes 1 through 6 are visited; a missing or non-vibro channel is
                // skipped.
                for (int i = 1; i < 7; i++)
                {
                    VibroChannelNode vibrochannel = m_Channels[i] as VibroChannelNode;
                    if (vibrochannel != null)
                    {
                        string direction =
                            refTblDirections.GetDirection(vibrochannel.ChProperties.Direction).NameSymbol;

                        switch (vibrochannel.Signal.SignalType)
                        {
                            case SignalTypes.Wave:
                                // Wave channels with SyncroId -1 are listed individually. All
                                // other wave channels are joined by hyphens into one run placed
                                // first in the wave group.
                                if (vibrochannel.ChProperties.SyncroId == -1)
                                {
                                    rms.Add(direction);
                                }
                                else
                                {
                                    accelLine += direction + "-";
                                }
                                break;
                            case SignalTypes.Envelope:
                                envelopes.Add(direction);
                                break;
                        }
                    }
                }
                if (accelLine.Length > 0)
                {
                    // Drops the trailing hyphen, so "A-B-" becomes "A-B".
                    accelLine = accelLine.Remove(accelLine.Length - 1, 1);
                }

                string forWaves = ResourceLoaderStr.GetString("SignalsBriefTextWaves");
                string forEnvelopes = ResourceLoaderStr.GetString("SignalsBriefTextEnvelopes");

                if (accelLine.Length != 0)
                {
                    // Example with synchronized waves A and B, another wave C and envelope D,
                    // where W and E stand for the two resource labels: " [W: A-B," becomes " [W:
                    // A-B,C," and is trimmed and closed to " [W: A-B,C]", then " [E: D]" is
                    // appended.
                    shortInfo = shortInfo + " [" + forWaves + ": ";
                    shortInfo = shortInfo + accelLine + ",";
                }
                if (rms.Count != 0)
                {
                    if (accelLine.Length == 0)
                    {
                        shortInfo = shortInfo + " [" + forWaves + ": ";
                    }
                    foreach (String ss in rms)
                    {
                        shortInfo = shortInfo + ss + ",";
                    }
                    shortInfo = shortInfo.Remove(shortInfo.Length - 1, 1);
                    shortInfo += "]";
                }
                if (envelopes.Count != 0)
                {
                    // When the wave group holds only the hyphenated run, it still ends in a comma
                    // here, so it is closed with "]" before the envelope group opens.
                    if (shortInfo.Length != 0 && shortInfo[shortInfo.Length - 1] == ',')
                    {
                        shortInfo = shortInfo.Remove(shortInfo.Length - 1);
                        shortInfo += "]";
                    }
                    shortInfo = shortInfo + " [" + forEnvelopes + ": ";
                    foreach (String ss in envelopes)
                    {
                        shortInfo = shortInfo + ss + ",";
                    }
                    shortInfo = shortInfo.Remove(shortInfo.Length - 1, 1);
                    shortInfo += "]";
                }

                // No qualifying channel gives " [-]". Otherwise, a wave group still ending in a
                // comma because it held only the hyphenated run is closed here.
                if (string.IsNullOrEmpty(shortInfo))
                {
                    shortInfo = " [" + "-" + "]";
                }
                else
                    if (shortInfo[shortInfo.Length - 1] == ',')
                    {
                        shortInfo = shortInfo.Remove(shortInfo.Length - 1);
                        shortInfo += "]";
                    }
                return shortInfo;
            }
        }

        #region StructNode Members
        public override object NodeIcon
        {
            get { return ResourceLoaderGra.GetGraphics(this.IconName); }
        }
        public override string IconName
        {
            get
            {
                // A channel set that reports an orbit gets the two-channel icon; all others get
                // the one-channel icon.
                if (this.Channels.HasOrbit)
                    return "2ChannelPointWave";
                else
                    return "1ChannelPointWave";
            }
        }
        #endregion

        public SlideBearingDO SlideBearing
        {
            get { return m_SlideBearingDO; }
            set { m_SlideBearingDO = value; }
        }

        public List<RollingBearingDO> RollingBearings
        {
            get { return m_RollingBearings; }
            set { m_RollingBearings = value; }
        }

        public List<GearingDO> Gearings
        {
            get { return m_Gearings; }
            set { m_Gearings = value; }
        }

        #endregion



        public void AttachToParentPoint(PointNode parentPoint)
        {
            // Only the first parent is kept. Later calls leave it unchanged but still rebuild
            // every channel's code and name.
            if (m_ParentPoint == null)
                m_ParentPoint = parentPoint;
            foreach (KeyValuePair<Guid, ChannelNode> pair in m_Channels)
            {
                pair.Value.MakeChannelCode();
                pair.Value.MakeChannelName();
            }
        }



        internal override void Reinitialize(Guid Reserved, object dataObject)
        {
            // dataObject must be a ModelPointDO; anything else leaves mpDO null, and the next use
            // of it throws NullReferenceException.
            ModelPointDO mpDO = dataObject as ModelPointDO;
            CommonNodeDispatcher nodeDispatcher = m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            MPointPropertiesDO =
                nodeDispatcher.SetModelPoint(mpDO.DOIdentifier, mpDO);
            m_DOIdentifier = MPointPropertiesDO.DOIdentifier;
            // The channels are refreshed from the new object's channel list under the new
            // dispatcher key.
            m_Channels.Reinitialize(mpDO.DOIdentifier, mpDO.Channels);
            // Control parameters are rebuilt from the cached set only if they were loaded before;
            // otherwise they stay unloaded until OrderedControlParameters is read.
            if (m_ControlParameters != null)
            {
                ReinitializeControlParameters(m_ControlParameters);
            }
        }

        internal void ReinitializeControlParameters(ModelPointControlParametersDO parameters)
        {
            CreatePointControlParameters(parameters);
        }

        internal bool InitPointControlParameters()
        {
            // A non-empty list means parameters are already in place, so nothing is fetched.
            if (m_OrderedList.Count != 0)
            {
                return true;
            }
            
            ModelPointDO mpDO =
                m_NodeDispatcher.GetModelPoint(m_DOIdentifier);
            // Only the first channel's signal type decides the path, so the point needs at least
            // one channel, and that channel must be a VibroChannelDO.
            VibroChannelDO vibroChDo =
                mpDO.Channels[0] as VibroChannelDO;
            ModelPointControlParametersDO paramscdo = null;
            // The wave and envelope cases fetch the same point parameters and differ only in which
            // signal object type they check. Any other signal type leaves paramscdo null, so no
            // channel receives parameters.
            switch (vibroChDo.SignalType)
            {
                case SignalTypes.Wave:
                    WaveDO wsig = vibroChDo.SignalDO as WaveDO;
                    if (wsig == null)
                    {
                        // Raised when the channel's signal object does not match its declared
                        // signal type.
                        throw new ApplicationException("Несовпадение типов сигналов");
                    }
                    m_StructureController.GetElementModelPointControlParameters(
                        m_ElementModelID,
                        MPointPropertiesDO.Properties.Identifier,
                        out paramscdo);
                    m_ControlParameters = paramscdo;
                    break;
                case SignalTypes.Envelope:
                    EnvelopeDO esig = vibroChDo.SignalDO as EnvelopeDO;
                    if (esig == null)
                    {
                        throw new ApplicationException("Несовпадение типов сигналов");
                    }
                    m_StructureController.GetElementModelPointControlParameters(
                        m_ElementModelID,
                        MPointPropertiesDO.Properties.Identifier,
                        out paramscdo);
                    m_ControlParameters = paramscdo;
                    break;
            }

            return CreatePointControlParameters(paramscdo);
        }

        internal bool CreatePointControlParameters(ModelPointControlParametersDO controlParameters)
        {
            // The list is emptied before channels add their parameters, so a rebuild never keeps
            // entries from an earlier set.
            m_OrderedList.Clear();
            if (m_Channels.Count != 0)
            {
                foreach (KeyValuePair<Guid, ChannelNode> pair in m_Channels)
                {
                    VibroChannelNode vibroChNode = pair.Value as VibroChannelNode;

                    if (vibroChNode != null)
                    {
                        ChannelControlParametersDO chparams = null;
                        if (controlParameters != null)
                        {
                            // Each vibro channel takes the first entry whose signal type equals
                            // its own. Channels with no match, or a null parameter set, get
                            // nothing.
                            foreach (ChannelControlParametersDO child in controlParameters.ControlParameters)
                            {
                                if (vibroChNode.Signal.SignalType == child.SignalType)
                                {
                                    chparams = child;
                                    break;
                                }
                            }
                        }
                        if (chparams != null)
                        {
                            vibroChNode.CreateControlParameters(chparams);
                        }
                    }
                }

                // True whenever channels exist, even if none received parameters; false only for a
                // point with no channels.
                return true;
            }
            return false;
        }

        public void Commit()
        {
            // Writes the point's signals, then reads the point back by its domain identifier and
            // reinitializes from the fresh data object. The dictionary indexer throws
            // KeyNotFoundException if the controller returns no entry.
            m_StructureController.SetPointSignals(m_ElementModelID,
                                                m_MPointPropertiesDO);

            Guid pointID = m_MPointPropertiesDO.Properties.Identifier;
            List<Guid> idsList = new List<Guid>();
            idsList.Add(pointID);

            Dictionary<Guid, ExtendedModelPointDO> newPointDO =
                m_StructureController.GetElementModelPoint(idsList);
            Reinitialize(pointID, newPointDO[pointID].PointDO);
        }

        public ModelPointNode[] Duplicate(int duplicatesCount)
        {
            // The controller makes the copies and returns their identifiers, and the parent list
            // then loads them. That load throws NotSupportedException unless the parent is an
            // EditModelPointsNode.
            Guid[] newPointsID = m_FStruct.Controller.DuplicatePointModel(m_MPointPropertiesDO.Properties.Identifier,
                                                                 duplicatesCount);
            return m_ParentList.LoadModelPoints(newPointsID);
        }
        public void SetControlParameters(ModelPointControlParametersDO parameters)
        {
            // Stores the parameters, then reads back what the controller holds for this point and
            // keeps that as the cached set.
            m_StructureController.SetPointControlParameters(
                        m_ElementModelID,
                        parameters);
            ModelPointControlParametersDO newParameters;
            m_StructureController.GetElementModelPointControlParameters(
                                    m_ElementModelID,
                                    MPointPropertiesDO.Properties.Identifier,
                                    out newParameters);
            m_ControlParameters = newParameters;
            // Without shared bands only this point is rebuilt. With shared bands, the dispatcher's
            // parameters are cleared and every point in the parent list is rebuilt from the same
            // set.
            if (!m_ElementModel.ElementModelPropertes.IsSameBands)
            {
                CreatePointControlParameters(newParameters);
            }
            else
            {
                ElementModelDispatcher dispatcher =
                    m_NodeDispatcher as ElementModelDispatcher;
                if (dispatcher == null)
                {
                    throw new ApplicationException("Dispatcher is not ElementModelDispatcher");
                }
                dispatcher.ClearControlParameters();
                m_ParentList.ReinitializeControlParameters(newParameters);
            }
        }

        public void SetModelPointProperties(ModelPointProperties pointProperties, SlideBearingDO slideBearingDo, List<RollingBearingDO> rollingBearings, List<GearingDO> gearings)
        {
            // With no controller the call does nothing, including no local update.
            if (m_StructureController != null)
            {
                m_StructureController.SetPointProperties(pointProperties, slideBearingDo, rollingBearings, gearings);

                EditModelPointsNode editModelPoints = m_ElementModel.Points as EditModelPointsNode;
                // The old name is read through MPointProperties before the assignment below
                // replaces it, so the parent's name map moves from the old key to the new one.
                if (editModelPoints != null)
                    editModelPoints.RenamePoint(MPointProperties.Name, pointProperties.Name);
                MPointProperties = pointProperties;

                // A slide bearing flagged for deletion is dropped locally instead of being kept.
                if (slideBearingDo != null && slideBearingDo.IsToDelete)
                {
                    SlideBearing = null;
                }
                else
                {
                    SlideBearing = slideBearingDo;
                }
                RollingBearings = rollingBearings;
                Gearings = gearings;
            }
        }

        internal override void NodeDataLoaded(object sender, NodeDispatcher.DataLoadedEventArgs e)
        {
            CommonNodeDispatcher nodeDispatcher =
                m_FStruct.CurrentNodeDispatcher as CommonNodeDispatcher;
            // Re-fetches by the saved dispatcher key; if the dispatcher no longer holds the point,
            // the node disposes itself.
            MPointPropertiesDO =
                nodeDispatcher.GetModelPoint(m_DOIdentifier);
            if (MPointPropertiesDO == null)
            {
                this.Dispose();
            }
        }



        internal override void NodeDataUnloaded(object sender, NodeDispatcher.DataUnloadedEventArgs e)
        {
              // Only the reference is dropped; m_DOIdentifier stays, so the point can be fetched
              // again on the next load event.
              MPointPropertiesDO = null;
        }



        public override void Dispose()
        {
            // Channels are disposed after the base, and the shared ordered list is emptied last.
            base.Dispose();

            m_Channels.Dispose();

            m_OrderedList.Clear();
        }
    }
}
