/*
 * Represents one family as an ordered list of scalar parameter nodes resolved from the family's
 * stored links. The constructor sends the links' point, channel and parameter ids to the
 * controller's GetMMParameterInfo. It then matches each returned info to its link through a
 * three-level lookup and resolves it to a node of the parent machine model: a monitoring formula,
 * a regime or tacho channel signal, or a wave or envelope parameter of a vibro channel. Three
 * structures must stay in step: the dictionary by LocalGuid, the ordered list, and the map of
 * 1-based positions. AddScalarParameter, DeleteParameter and SwapNodes each keep them in step.
 * GetLinkDOByParameter turns a node back into a link for committing and copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class FamilyNode : StructNode, ICollection
    {
        public class NodeFactoryArgs
        {
            public FamilyDO FamDO;
            /// <summary>
            /// Stored by reference, so the family shares the owner's name table rather than holding
            /// its own.
            /// </summary>
            public Dictionary<string, Guid> NamesArray;
            public MachineModelNode ParentMachineModel;
        }

        private readonly FamilyDO m_FamilyDO;
        private readonly MachineModelNode m_ParentMachineModel;
        private readonly Dictionary<Guid, ScalarParameterNode> m_ParametersArray = new Dictionary<Guid, ScalarParameterNode>();
        /// <summary>
        /// Parameters in family order; position i holds the parameter numbered i + 1.
        /// </summary>
        private readonly List<ScalarParameterNode> m_OrderedParametersArray = new List<ScalarParameterNode>();
        /// <summary>
        /// Maps each parameter's LocalGuid to its 1-based position in m_OrderedParametersArray.
        /// </summary>
        private readonly SortedDictionary<Guid, Int32> m_LinkOrderToGuid = new SortedDictionary<Guid, Int32>();

        /// <summary>
        /// Set by parameter edits and combined with the properties' own flag in IsChanged.
        /// </summary>
        private bool m_IsChanged = false;

        private readonly Dictionary<string, Guid> m_NamesArray;

        public ScalarParameterNode this[Guid identifier]
        {
            get
            {
                if ( m_ParametersArray.ContainsKey( identifier ) )
                    return m_ParametersArray[identifier];

                return null;
            }
        }

        /// <summary>
        /// The index is 1-based: this[1] is the first parameter. An index past the end returns
        /// null. An index of 0 or less reaches the list indexer as a negative index and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ScalarParameterNode this[int index]
        {
            get
            {
                if ( (index - 1) >= m_OrderedParametersArray.Count )
                    return null;

                return m_OrderedParametersArray[index - 1];
            }
        }

        public override bool IsChanged
        {
            get
            {
                return m_IsChanged || m_FamilyDO.Properties.IsChanged;
            }
        }

        public Zenledor.DomainObjects.Family FProperties
        {
            get
            {
                return this.m_FamilyDO.Properties;
            }
        }

        /// <summary>
        /// Finds the vibro channel by the element, point and channel ids in param. A monitoring
        /// formula is read from that channel's formulas. For a wave, it first looks for a band with
        /// ParameterID; if none is found, the listed computed value types come from CalcParamNode,
        /// and Phase searches the relative bands for a phase parameter with that identifier. For an
        /// envelope, it looks for a modulation factor and falls back to Crest for MF. Other signal
        /// types give null.
        /// </summary>
        private ScalarParameterNode GetVibroParameter(ValueTypes valueType,
                                                  ParameterInfoDO param)
        {
            ScalarParameterNode result = null;
            PointNode curPointNode = m_ParentMachineModel.Elements[param.ElementID].Points[param.PointID];
            // The as-cast turns a non-vibro channel into null, which triggers the
            // ArgumentException below.
            VibroChannelNode vibroChannel = curPointNode.ModelPoint.Channels[param.ChannelID] as VibroChannelNode;

            if (vibroChannel == null)
                throw new ArgumentException("Object not vibrochannel node");

            if (valueType == ValueTypes.MonitoringFormula)
            {
                result = vibroChannel.MonitoringFormulas[param.SParamInfo.ParameterID];
                return result;
            }

            switch (vibroChannel.Signal.SignalType)
            {
                case SignalTypes.Wave:
                    {
                        WaveNode wave = vibroChannel.Signal as WaveNode;
                        result = wave.Bands[param.SParamInfo.ParameterID];
                        if (result == null)
                        {
                            switch (valueType)
                            {
                                case ValueTypes.VRatio:
                                case ValueTypes.VRatioPercent:
                                case ValueTypes.VRatioRMS:
                                case ValueTypes.MF:
                                case ValueTypes.PhaseShiftExcite:
                                case ValueTypes.PhaseShiftHalf:
                                case ValueTypes.PhaseShiftOneAndHalf:
                                case ValueTypes.SPDifference:
                                case ValueTypes.SPPhaseBearing:
                                    // Computed parameters are not matched by identifier; the
                                    // result is whatever the wave builds for the value type.
                                    return wave.CalcParamNode( valueType );
                                case ValueTypes.Phase:
                                    foreach( KeyValuePair<Guid, BandNode> item in wave.Bands )
                                    {
                                        RelBandNode band = item.Value as RelBandNode;
                                        if( band != null && band.Phase != null &&
                                            band.Phase.ParamProperties.Identifier == param.SParamInfo.ParameterID )
                                        {
                                            result = band.Phase;
                                            return result;
                                        }
                                    }

                                    break;
                            }
                        }
                    } break;

                case SignalTypes.Envelope:
                    {
                        EnvelopeNode env = vibroChannel.Signal as EnvelopeNode;
                        result = env.ModulationFactors[ param.SParamInfo.ParameterID ];
                        if ((result == null) && (valueType == ValueTypes.MF))
                            result = env.Crest;
                    }break;
            }

            return result;
            
        }
        /// <summary>
        /// Regime and tacho points live in separate collections of the parent model. The point is
        /// found by PointID and the channel by ChannelID, and the parameter is the channel's signal
        /// itself. Any other signal type returns null.
        /// </summary>
        private ScalarParameterNode GetTachoRegimeParameter(SignalTypes parentSignalType,
                                             ParameterInfoDO param)
        {
            ScalarParameterNode result = null;
            switch (parentSignalType)
            {
                case SignalTypes.Regime:
                    {
                        PointNode curPoint = m_ParentMachineModel.RegimePoints[param.PointID];
                        RegimeChannelNode curChannel = curPoint.ModelPoint.Channels[param.ChannelID] as RegimeChannelNode;
                        result = curChannel.Signal as ScalarParameterNode;
                    } break;


                case SignalTypes.Tachometry:
                    {
                        PointNode curPoint = m_ParentMachineModel.TachoPoints[param.PointID];
                        TachoChannelNode curChannel = curPoint.ModelPoint.Channels[param.ChannelID] as TachoChannelNode;
                        result = curChannel.Signal as ScalarParameterNode;
                    } break;
            }


            return result;
        }

        internal static FamilyNode NodeFactory(FactoryStruct fstruct, NodeFactoryArgs args)
        {
            return new FamilyNode(fstruct, args);
        }

        private FamilyNode(FactoryStruct fstruct, NodeFactoryArgs args) : base(fstruct)
        {
            this.m_NamesArray = args.NamesArray;
            this.m_FamilyDO = args.FamDO;
            this.m_ParentMachineModel = args.ParentMachineModel;

            List<FamilyLinkDO> linkDOList = m_FamilyDO.Links;

            // One info per link, in link order, with only the ids filled; the controller returns
            // fuller infos for them.
            ParameterInfoDO[] src = new ParameterInfoDO[linkDOList.Count];
            // Point id, then channel id, then parameter id lead to the link, so each returned info
            // can recover its link and OrderNumber by ids rather than by position. When two links
            // share all three ids, only the first is kept.
            Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, FamilyLinkDO>>> linkQuickAccesMatrix =
                new Dictionary<Guid, Dictionary<Guid, Dictionary<Guid, FamilyLinkDO>>>();

            for (int i = 0; i < linkDOList.Count; i++)
            {
                src[i] = new ParameterInfoDO();
                src[i].SParamInfo.ParameterID = linkDOList[i].ParameterId;
                src[i].ChannelID = linkDOList[i].ChannelId;
                src[i].PointID = linkDOList[i].PointId;

                if (!linkQuickAccesMatrix.ContainsKey(linkDOList[i].PointId))
                    linkQuickAccesMatrix.Add( linkDOList[i].PointId,
                                              new Dictionary<Guid, Dictionary<Guid, FamilyLinkDO>>() );

                Dictionary<Guid, Dictionary<Guid, FamilyLinkDO>> channelDic = linkQuickAccesMatrix[linkDOList[i].PointId];
                if(!channelDic.ContainsKey(linkDOList[i].ChannelId))
                    channelDic.Add( linkDOList[i].ChannelId, new Dictionary<Guid, FamilyLinkDO>() );

                Dictionary<Guid, FamilyLinkDO> parameterDic = channelDic[linkDOList[i].ChannelId];
                if (!parameterDic.ContainsKey(linkDOList[i].ParameterId))
                    parameterDic.Add(linkDOList[i].ParameterId, linkDOList[i]);
            }

            ParameterInfoDO[] tmpResult = m_FStruct.Controller.GetMMParameterInfo(src);
            SortedDictionary<int, ScalarParameterNode> sortedTmpParameters = new SortedDictionary<int, ScalarParameterNode>();

            for (int i = 0; i < tmpResult.Length; i++)
            {
                ParameterInfoDO curLink = tmpResult[i];
                // Every returned info must carry a point, channel and parameter id triple that was
                // sent; any other triple throws KeyNotFoundException here.
                FamilyLinkDO curLinkDO = linkQuickAccesMatrix[curLink.PointID][curLink.ChannelID][curLink.SParamInfo.ParameterID];
                ScalarParameterNode curParam = null;

                // Empty point and channel ids mark a machine-level monitoring formula.
                if ((curLink.PointID == Guid.Empty) &&
                     (curLink.ChannelID == Guid.Empty))
                {
                    curParam = m_ParentMachineModel.MonitoringFormulas[curLink.SParamInfo.ParameterID];
                    if ((curParam != null) && (!m_ParametersArray.ContainsKey(curParam.LocalGuid)))
                    {
                        m_ParametersArray.Add(curParam.LocalGuid, curParam);
                        m_LinkOrderToGuid.Add(curParam.LocalGuid, curLinkDO.OrderNumber);
                        // Keyed by OrderNumber - 1, so two links with the same order number make
                        // this Add throw ArgumentException.
                        sortedTmpParameters.Add(curLinkDO.OrderNumber - 1, curParam);
                    }
                    
                    continue;
                }

                switch (curLink.SParamInfo.SignalType)
                {
                    case SignalTypes.Regime:
                    case SignalTypes.Tachometry:
                        {
                            curParam = this.GetTachoRegimeParameter(curLink.SParamInfo.SignalType, curLink);
                        } break;

                    case SignalTypes.None:
                        {

                            // With a path, the last entry's signal type decides the lookup. Scalar
                            // leaves curParam null, so the parameter is skipped. Without a path,
                            // only monitoring formulas are resolved.
                            if (curLink.ParameterPath.Count > 0)
                            {
                                switch (curLink.ParameterPath[curLink.ParameterPath.Count - 1].SignalType)
                                {
                                    case SignalTypes.Scalar:
                                        break;

                                    case SignalTypes.Wave:
                                    case SignalTypes.Envelope:
                                        {
                                            curParam = this.GetVibroParameter(curLink.SParamInfo.ParamValueType, curLink);
                                        } break;

                                    case SignalTypes.Regime:
                                    case SignalTypes.Tachometry:
                                        {
                                            curParam = this.GetTachoRegimeParameter(
                                                curLink.ParameterPath[curLink.ParameterPath.Count - 1].SignalType,
                                                curLink);
                                        } break;
                                }

                            }
                            else
                            {
                                switch (curLink.SParamInfo.ParamValueType)
                                {
                                    case ValueTypes.MonitoringFormula:
                                        {
                                            curParam = this.GetVibroParameter(curLink.SParamInfo.ParamValueType, curLink);
                                        } break;
                                }
                            }
                        } break;
                }

                // A LocalGuid already present is skipped, so a node linked twice appears once.
                if ((curParam != null) && (!m_ParametersArray.ContainsKey(curParam.LocalGuid)))
                {
                    m_ParametersArray.Add(curParam.LocalGuid, curParam);
                    m_LinkOrderToGuid.Add(curParam.LocalGuid, curLinkDO.OrderNumber);
                    sortedTmpParameters.Add(curLinkDO.OrderNumber - 1, curParam);
                }
            }

            // Renumbers in ascending order of the stored numbers, so gaps close: stored order
            // numbers 2, 5 and 9 become positions 1, 2 and 3.
            foreach (ScalarParameterNode item in sortedTmpParameters.Values)
            {
                m_OrderedParametersArray.Add(item);
                m_LinkOrderToGuid[item.LocalGuid] = m_OrderedParametersArray.Count;
            }
        }

        /// <summary>
        /// Builds a new FamilyDO from cloned properties and one link per current parameter,
        /// carrying its current position. It then runs the full constructor, so the links are
        /// resolved again through the controller. The copy shares the source's name table and
        /// parent model.
        /// </summary>
        public static FamilyNode MakeCopy( FamilyNode srcFamuly, out FamilyDO fdo )
        {
            NodeFactoryArgs args = new NodeFactoryArgs();

            fdo = new FamilyDO();
            fdo.Properties = srcFamuly.m_FamilyDO.Properties.Clone() as Zenledor.DomainObjects.Family;

            foreach ( KeyValuePair<Guid, ScalarParameterNode> pair in srcFamuly.m_ParametersArray )
            {
                fdo.Links.Add( srcFamuly.GetLinkDOByParameter( pair.Value ) );
            }

            args.FamDO = fdo;
            args.NamesArray = srcFamuly.m_NamesArray;
            args.ParentMachineModel = srcFamuly.m_ParentMachineModel;

            return FamilyNode.NodeFactory( srcFamuly.m_FStruct, args );
        }

        /// <summary>
        /// Builds the link from the node's own identifiers. Channel and point ids are filled only
        /// as far as the chain of parent channel, model point and point exists, so a machine
        /// formula gets just ParameterId. OrderNumber is -1 when the parameter is not in this
        /// family.
        /// </summary>
        public FamilyLinkDO GetLinkDOByParameter( ScalarParameterNode linkedParameter )
        {
            FamilyLinkDO result = new FamilyLinkDO();
            int orderNumber = GetOrderNumberLinkedParameter( linkedParameter.LocalGuid );

            result.ParameterId = linkedParameter.ParamProperties.Identifier;

            ChannelNode parentChannel = linkedParameter.ParentChannel;
            if ( parentChannel != null )
            {
                result.ChannelId = parentChannel.ChProperties.Identifier;

                if ( parentChannel.ParentModelPoint != null )
                {
                    PointNode parentPoint = parentChannel.ParentModelPoint.ParentPoint;
                    if ( parentPoint != null )
                    {
                        result.PointId = parentPoint.Properties.Identifier;
                    }
                }
            }

            result.OrderNumber = orderNumber;

            return result;
        }

        /// <summary>
        /// Appends at the end: with 3 parameters, the new one gets position 4 and is inserted at
        /// list index 3. A LocalGuid already present throws from the first Add, before anything
        /// else changes.
        /// </summary>
        public void AddScalarParameter(ScalarParameterNode scalarParameter)
        {
            m_ParametersArray.Add( scalarParameter.LocalGuid, scalarParameter );
            m_LinkOrderToGuid.Add(scalarParameter.LocalGuid, m_ParametersArray.Count);
            m_OrderedParametersArray.Insert( m_ParametersArray.Count - 1, scalarParameter );
            m_IsChanged = true;
        }

        /// <summary>
        /// An unknown guid is ignored. Otherwise the parameter is removed at its position, and each
        /// later parameter's number drops by one: deleting position 2 of 4 turns the former 3 and 4
        /// into 2 and 3.
        /// </summary>
        public void DeleteParameter(Guid localGuidParameter)
        {
            if (!m_ParametersArray.ContainsKey(localGuidParameter))
                return;

            int orderNo = m_LinkOrderToGuid[localGuidParameter];
            m_OrderedParametersArray.RemoveAt(orderNo - 1);

            for (int i = orderNo - 1; i < m_OrderedParametersArray.Count; i++)
                m_LinkOrderToGuid[ m_OrderedParametersArray[i].LocalGuid ] = m_LinkOrderToGuid[m_OrderedParametersArray[i].LocalGuid] - 1;

            m_LinkOrderToGuid.Remove(localGuidParameter);
            m_ParametersArray.Remove(localGuidParameter);
            m_IsChanged = true;
        }

        public int GetOrderNumberLinkedParameter(Guid localGuidParameter)
        {
            if (!m_LinkOrderToGuid.ContainsKey(localGuidParameter))
                return -1;

            return m_LinkOrderToGuid[localGuidParameter];
        }

        /// <summary>
        /// Exchanges the two positions in both the order map and the list. Both parameters must
        /// belong to this family, or the map lookup throws KeyNotFoundException.
        /// </summary>
        public void SwapNodes( ScalarParameterNode firstParameter, ScalarParameterNode secondParameter )
        {
            Guid firstGuid = firstParameter.LocalGuid;
            Guid secondGuid = secondParameter.LocalGuid;

            int orderNo1 = m_LinkOrderToGuid[firstGuid];
            int orderNo2 = m_LinkOrderToGuid[secondGuid];

            m_LinkOrderToGuid[firstGuid] = orderNo2;
            m_LinkOrderToGuid[secondGuid] = orderNo1;

            m_OrderedParametersArray[orderNo1-1] = secondParameter;
            m_OrderedParametersArray[orderNo2-1] = firstParameter;
        }

        #region ICollection Members

        public int Count
        {
            get
            {
                // Counts distinct parameters by LocalGuid.
                return m_ParametersArray.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public void CopyTo(Array array, int index)
        {
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Yields KeyValuePair&lt;Guid, ScalarParameterNode&gt; items in dictionary order, not
        /// family order; for position, use this[int] or GetOrderNumberLinkedParameter.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_ParametersArray.GetEnumerator();
        }

        #endregion
    }
}
