/*
 * Keeps an editable, ordered set of family nodes for one machine model and holds additions,
 * deletions and changes until Commit sends them to the controller in one call. RefreshList
 * rebuilds every collection from the controller's stored families. It runs after Commit, on
 * UnCommit, and when the dispatcher reports point changes for the parent model; the constructor
 * subscribes to that event and Dispose unsubscribes. DeleteFamily queues a family for deletion
 * only if it has already been stored, and renumbers the remaining families. CommitAs copies the
 * families to another machine model by matching positions (element order, point number, formula
 * order) rather than identifiers, through the four static link helpers.
 */
using System;
using System.Collections.Generic;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel
{
    public class EditFamiliesNode : FamiliesNode
    {
        /// <summary>
        /// Maps a parameter on a machine-element point to the matching point of dstMachineModel.
        /// The element is found by the source element's order number and the point by the source
        /// point's Number. The channel and parameter identifiers are taken from the source
        /// unchanged.
        /// </summary>
        private static FamilyLinkDO GetElementModelLink(int orderNumber, ScalarParameterNode parameter,
                                                        MachineModelNode dstMachineModel)
        {
            FamilyLinkDO link = new FamilyLinkDO();

            int pointNumber = parameter.ParentChannel.ParentModelPoint.ParentPoint.Properties.Number;
            int meOrderIndex = parameter.ParentChannel.ParentModelPoint.ParentPoint.ParentMachineElement.
                MMEProperties.OrderNumer;

            // Elements is indexed by order position, so the destination needs an element at the
            // same order number as the source element.
            MachineModelElementNode dstElementNode = dstMachineModel.Elements[meOrderIndex];

            link.ChannelId = parameter.ParentChannel.ChProperties.Identifier;
            link.ParameterId = parameter.ParamProperties.Identifier;
            link.PointId = dstElementNode.Points[pointNumber].Properties.Identifier;
            link.OrderNumber = orderNumber;

            return link;
        }


        /// <summary>
        /// Looks up the destination monitoring formula by the source parameter's OrderNumer, so
        /// formula N in the source maps to formula N in dstMachineModel. Only ParameterId and
        /// OrderNumber are set; point and channel ids are left as the link object has them.
        /// </summary>
        private static FamilyLinkDO GetMachineFormulasLink(int orderNumber, ScalarParameterNode parameter,
                                                        MachineModelNode dstMachineModel)
        {
            return new FamilyLinkDO
                       {
                           ParameterId = dstMachineModel.MonitoringFormulas[parameter.ParamProperties.OrderNumer].MFProperties.Identifier,
                           OrderNumber = orderNumber
                       };
        }

        /// <summary>
        /// Picks the destination tacho point with the same Number as the source point, then links
        /// that point's first channel and that channel's signal as the parameter.
        /// </summary>
        private static FamilyLinkDO GetFrequenciesLink(int orderNumber, ScalarParameterNode parameter,
                                                      MachineModelNode dstMachineModel)
        {
            int pointNumber = parameter.ParentChannel.ParentModelPoint.ParentPoint.Properties.Number;
            PointNode dstPoint = dstMachineModel.TachoPoints[pointNumber];

            ChannelNode dstChannel = null;
            // Only the first entry the Channels dictionary enumerates is taken; the loop breaks
            // right after it.
            foreach (KeyValuePair<Guid, ChannelNode> pair in dstPoint.ModelPoint.Channels)
            {
                dstChannel = pair.Value;
                break;
            }

            // A destination tacho point without channels stops the whole CommitAs with this
            // exception.
            if (dstChannel == null)
                throw new ApplicationException("Not exists tachoChannels");

            return new FamilyLinkDO
                       {
                           PointId = dstPoint.Properties.Identifier,
                           ChannelId = dstChannel.ChProperties.Identifier,
                           ParameterId = (dstChannel.Signal as ScalarParameterNode).ParamProperties.Identifier,
                           OrderNumber = orderNumber
                       };
        }

        /// <summary>
        /// Same lookup as GetFrequenciesLink, but against RegimePoints.
        /// </summary>
        private static FamilyLinkDO GetRegimeParametersLink(int orderNumber, ScalarParameterNode parameter,
                                                            MachineModelNode dstMachineModel)
        {
            int pointNumber = parameter.ParentChannel.ParentModelPoint.ParentPoint.Properties.Number;
            PointNode dstPoint = dstMachineModel.RegimePoints[pointNumber];

            ChannelNode dstChannel = null;
            foreach (KeyValuePair<Guid, ChannelNode> pair in dstPoint.ModelPoint.Channels)
            {
                dstChannel = pair.Value;
                break;
            }

            return new FamilyLinkDO
                       {
                           PointId = dstPoint.Properties.Identifier,
                           ChannelId = dstChannel.ChProperties.Identifier,
                           ParameterId = (dstChannel.Signal as ScalarParameterNode).ParamProperties.Identifier,
                           OrderNumber = orderNumber
                       };
        }

        /// <summary>
        /// Discards every local edit and reloads from the controller. Each family is placed at
        /// OrderNumer - 1, so stored order numbers are expected to run 1..N. For example, families
        /// stored as 2, 1, 3 end up in m_OrderedNodesArray as [1, 2, 3]. A duplicate order number
        /// makes the Add on orderedFamilies throw. A gap makes the lookup in the second loop throw
        /// KeyNotFoundException.
        /// </summary>
        private void RefreshList()
        {
            FamilyDO[] srcFamilies = m_FStruct.Controller.GetMachineFamilies( m_ParentMachineModel.MMProperties.Identifier );

            m_NodesArray.Clear();
            m_DeleteToCommitArray.Clear();
            m_NewToCommitArray.Clear();
            m_NamesArray.Clear();
            m_OrderedNodesArray.Clear();

            // Keyed by zero-based position, so the second loop can read it in order by index.
            Dictionary<int, FamilyNode> orderedFamilies = new Dictionary<int, FamilyNode>();

            for (int i = 0; i < srcFamilies.Length; i++)
            {
                FamilyNode.NodeFactoryArgs args = new FamilyNode.NodeFactoryArgs();
                args.FamDO = srcFamilies[i];
                args.NamesArray = m_NamesArray;
                args.ParentMachineModel = m_ParentMachineModel;

                FamilyNode node = FamilyNode.NodeFactory( m_FStruct, args );

                m_NodesArray.Add( node.LocalGuid, node );
                orderedFamilies.Add( node.FProperties.OrderNumer - 1, node );
                m_NamesArray.Add( node.FProperties.Name, node.LocalGuid );
            }

            //Упорядочиваю
            for (int i = 0; i < orderedFamilies.Count; i++)
            {
                m_OrderedNodesArray.Add( orderedFamilies[i] );
            }
        }

        #region constructors ============================================================

        /// <summary>
        /// The subscription catches point changes for any model; PointsChanged filters them down to
        /// this parent model.
        /// </summary>
        internal EditFamiliesNode(FactoryStruct fstruct, FamiliesNode.NodeFactoryArgs args)
            : base( fstruct, args )
        {
            MachineModelDispatcher mmd_Dispatcher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            mmd_Dispatcher.PointsChanged += new MachineModelDispatcher.PointsChangedEventHandler( PointsChanged );
        }

        #endregion ======================================================================

        #region  public members  ==========================================================

        /// <summary>
        /// Clears Identifier on the caller's object before cloning, so both the caller's instance
        /// and the stored clone read as unsaved. An empty Identifier is what DeleteFamily uses to
        /// tell unsaved families from stored ones.
        /// </summary>
        public override FamilyNode AddFamily(Zenledor.DomainObjects.Family familyProperties)
        {
            FamilyDO resFamDO = new FamilyDO();
            familyProperties.Identifier = Guid.Empty;
            resFamDO.Properties = familyProperties.Clone() as Zenledor.DomainObjects.Family;

            FamilyNode.NodeFactoryArgs args = new FamilyNode.NodeFactoryArgs();
            args.FamDO = resFamDO;
            args.NamesArray = m_NamesArray;
            args.ParentMachineModel = m_ParentMachineModel;

            FamilyNode resNode = FamilyNode.NodeFactory( m_FStruct, args );

            m_NodesArray.Add( resNode.LocalGuid, resNode );

            // The order number is the count after the insert, so the family is appended last: with
            // 3 families the new one gets 4.
            resNode.FProperties.OrderNumer = m_NodesArray.Count;

            m_OrderedNodesArray.Add( resNode );
            m_NewToCommitArray.Add( resNode.LocalGuid, resNode );

            return resNode;
        }

        /// <summary>
        /// MakeCopy builds a fresh node from cloned properties and the source's current links. The
        /// name is then replaced and the Identifier cleared, so Commit sends it as a new family.
        /// </summary>
        public override FamilyNode AddFamilyAs(FamilyNode srcFamily, string name)
        {
            FamilyDO resFamDO;

            FamilyNode resNode = FamilyNode.MakeCopy( srcFamily, out resFamDO );

            resNode.FProperties.Name = name;
            resNode.FProperties.Identifier = Guid.Empty;

            m_NodesArray.Add( resNode.LocalGuid, resNode );
            resNode.FProperties.OrderNumer = m_NodesArray.Count;
            m_OrderedNodesArray.Add( resNode );

            m_NewToCommitArray.Add( resNode.LocalGuid, resNode );

            return resNode;
        }

        /// <summary>
        /// An unknown id is ignored. A family with an empty Identifier was never stored, so it is
        /// only dropped from the local lists; a stored one is also queued once for deletion. Later
        /// families are then renumbered: deleting order 2 of four families leaves the remaining
        /// three numbered 1, 2, 3.
        /// </summary>
        public override void DeleteFamily(Guid familyID)
        {
            if (!m_NodesArray.ContainsKey( familyID ))
                return;

            int orderNo = m_NodesArray[familyID].FProperties.OrderNumer;


            if ((m_NodesArray[familyID].FProperties.Identifier != Guid.Empty) &&
                (!m_DeleteToCommitArray.ContainsKey( familyID )))
                m_DeleteToCommitArray.Add( familyID, m_NodesArray[familyID] );

            // Relies on each OrderNumer equalling the node's 1-based position in
            // m_OrderedNodesArray.
            m_OrderedNodesArray.RemoveAt( orderNo - 1 );
            for (int i = orderNo - 1; i < m_OrderedNodesArray.Count; i++)
                m_OrderedNodesArray[i].FProperties.OrderNumer = i + 1;

            m_NewToCommitArray.Remove( familyID );
            // The name is read through m_NodesArray, so this must run before the node is removed
            // from it.
            m_NamesArray.Remove( m_NodesArray[familyID].FProperties.Name );
            m_NodesArray.Remove( familyID );
        }

        /// <summary>
        /// Gathers new, queued-for-deletion and IsChanged families into one basket keyed by
        /// LocalGuid, so each is sent only once; unchanged families are not sent. Each FamilyDO
        /// carries the node's current properties and one link per parameter, built by
        /// GetLinkDOByParameter. The controller receives everything in a single
        /// SetMachineModelFamily call, and RefreshList then reloads and empties all queues.
        /// </summary>
        public override void Commit()
        {
            Dictionary<Guid, FamilyNode> commitFamBasket = new Dictionary<Guid, FamilyNode>();
            
            foreach (KeyValuePair<Guid, FamilyNode> pair in m_NewToCommitArray)
                if (!commitFamBasket.ContainsKey( pair.Value.LocalGuid ))
                    commitFamBasket.Add( pair.Value.LocalGuid, pair.Value );


            foreach (KeyValuePair<Guid, FamilyNode> pair in m_DeleteToCommitArray)
                if (!commitFamBasket.ContainsKey( pair.Value.LocalGuid ))
                    commitFamBasket.Add( pair.Value.LocalGuid, pair.Value );

            foreach (KeyValuePair<Guid, FamilyNode> pair in m_NodesArray)
            {
                if (pair.Value.IsChanged &&
                    (!commitFamBasket.ContainsKey(pair.Value.LocalGuid)))
                    commitFamBasket.Add(pair.Value.LocalGuid, pair.Value);
            }

            FamilyDO[] src = new FamilyDO[commitFamBasket.Count];
            
            int index = 0;
            foreach (KeyValuePair<Guid, FamilyNode> item in commitFamBasket)
            {
                src[index] = new FamilyDO();
                src[index].Properties = item.Value.FProperties;
                foreach ( KeyValuePair<Guid, ScalarParameterNode> paramPair in item.Value )
                {
                    FamilyLinkDO link = item.Value.GetLinkDOByParameter( paramPair.Value );
                    src[index].Links.Add( link );
                }
               
                // The deletion queue is keyed by the same LocalGuid as the basket, so the key
                // lookup finds families queued by DeleteFamily.
                if ( m_DeleteToCommitArray.ContainsKey( item.Key ) )
                    src[index].IsToDelete = true;

                index++;
            }

            m_FStruct.Controller.SetMachineModelFamily( m_ParentMachineModel.MMProperties.Identifier, src );
            RefreshList();
        }

        /// <summary>
        /// Drops pending edits by reloading the stored state.
        /// </summary>
        public override void UnCommit()
        {
            RefreshList();
        }

        /// <summary>
        /// Writes copies of all current families, including unsaved ones, to dstMachineModel. Each
        /// copy has its Identifier cleared, so it is created as new there. This instance's queues
        /// are left as they are, and no refresh follows. Order numbers are copied from the
        /// properties.
        /// </summary>
        public override void CommitAs(MachineModelNode dstMachineModel)
        {
            FamilyDO[] src = new FamilyDO[m_NodesArray.Count];
             
            int index = 0;
            foreach ( KeyValuePair<Guid, FamilyNode> pair in m_NodesArray )
            {
                src[index] = new FamilyDO();
                src[index].Properties = pair.Value.FProperties.Clone() as Zenledor.DomainObjects.Family;
                src[index].Properties.Identifier = Guid.Empty;
                
                foreach (KeyValuePair<Guid, ScalarParameterNode> paramPair in pair.Value)
                {
                    FamilyLinkDO curLink = null;
                    ScalarParameterNode parameter = paramPair.Value;
                    // paramPair.Key is the parameter's LocalGuid, because the family enumerates
                    // its LocalGuid-keyed dictionary.
                    int orderNumber = pair.Value.GetOrderNumberLinkedParameter( paramPair.Key );

                    // No parent channel means a machine-level monitoring formula. A channel on a
                    // point with a machine element uses the element mapping; otherwise the signal
                    // type chooses between regime and tacho. Any other signal type leaves curLink
                    // null, and that parameter is left out of the copy.
                    if (parameter.ParentChannel != null)
                    {
                        if (parameter.ParentChannel.ParentModelPoint.ParentPoint.ParentMachineElement != null)
                        {
                            curLink = GetElementModelLink(orderNumber, parameter, dstMachineModel);
                        }
                        else
                        {
                            if (parameter.ParentChannel.Signal.SignalType == SignalTypes.Regime)
                                curLink = GetRegimeParametersLink(orderNumber, parameter, dstMachineModel);
                            if (parameter.ParentChannel.Signal.SignalType == SignalTypes.Tachometry)
                                curLink = GetFrequenciesLink(orderNumber, parameter, dstMachineModel);
                        }
                    }
                    else
                    {
                        curLink = GetMachineFormulasLink(orderNumber, parameter, dstMachineModel );
                    }

                    if (curLink != null)
                    {
                        src[index].Links.Add( curLink );
                    }
                }

                index++;
            }

            m_FStruct.Controller.SetMachineModelFamily(dstMachineModel.MMProperties.Identifier, src);
        }

        /// <summary>
        /// True only when Name belongs to a family other than Id, so keeping a family's own current
        /// name is not counted as a clash.
        /// </summary>
        public override bool ContainsFamilyName(string Name, System.Guid Id)
        {
            return m_NamesArray.ContainsKey( Name ) && m_NamesArray[Name] != Id;
        }
        #endregion ======================================================================

        #region Internal Processing =====================================================

        /// <summary>
        /// Ignores events for other machine models; for this one, it reloads and discards unsaved
        /// edits.
        /// </summary>
        internal virtual void PointsChanged(Object sender, MachineModelDispatcher.PointsChangedEventArgs e)
        {
            if (e.MachineModelChanged != m_ParentMachineModel.MMProperties.Identifier)
                return;

            RefreshList();
        }

        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method.
        /// </summary>
        public override void Dispose()
        {
            MachineModelDispatcher mmd_Dispatcher = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
            mmd_Dispatcher.PointsChanged -= new MachineModelDispatcher.PointsChangedEventHandler( PointsChanged );
            base.Dispose();
        }
        #endregion ======================================================================
    }
}
