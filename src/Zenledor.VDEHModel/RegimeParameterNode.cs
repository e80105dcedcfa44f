/*
 * Presents one regime parameter as a scalar parameter node whose signal type is always Regime.
 * Construction and Reinitialize hand the data object to the current machine model dispatcher and
 * keep the object and identifier it returns. Accessors call LoadData first because
 * NodeDataUnloaded clears m_ParamDO, and NodeDataLoaded fetches it again by m_DOIdentifier,
 * disposing the node when the dispatcher no longer has it.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class RegimeParameterNode : ScalarParameterNode, ISignalParameterNode {
    private RegimeParamDO m_ParamDO;
    protected Guid m_DOIdentifier;
    private Guid m_ParentModelPointODGuid;

    internal static RegimeParameterNode NodeFactory( FactoryStruct fstruct, NodeFactoryArgs args ) {
      return new RegimeParameterNode( fstruct, args );
    }

    public class NodeFactoryArgs {
      public ModelPointNode ParentPoint;
      public Guid ParentModelPointODGuid = Guid.Empty;
      public RegimeParamDO ParamDO;
      public ChannelNode ParentChannel;
    }

    private const bool m_IsChanged = false;
    private RegimeParameterNode( FactoryStruct fstruct, NodeFactoryArgs args )
      : base( fstruct, args.ParentPoint, args.ParamDO.DOIdentifier, args.ParamDO.ParamRegion ) {
      m_ParentChannel = args.ParentChannel;
      m_ParentPoint = args.ParentPoint;
      m_ParentModelPointODGuid = args.ParentModelPointODGuid;

      // The current dispatcher must be a MachineModelDispatcher; SetRegimeParameter supplies the
      // stored object.
      MachineModelDispatcher mmd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
      m_ParamDO = mmd.SetRegimeParameter( m_ParentModelPointODGuid, args.ParamDO );
      m_DOIdentifier = m_ParamDO.DOIdentifier;
    }

    #region Node Representation
    #region Properties
    public SignalTypes SignalType {
      get { return SignalTypes.Regime; }
    }

    public override bool IsChanged {
      get {
        LoadData();
        return m_ParamDO.Properties.IsChanged;
      }
    }

    public override ParameterProperties ParamProperties {
      get {
        LoadData();
        // Unlike the band nodes, the stored properties object itself is returned, not a clone, so
        // changes to it act on the data object directly.
        return m_ParamDO.Properties;
      }
    }

    #endregion Properties
    #endregion Node Representation

    internal override void Reinitialize( Guid parentModelPointODGuid, object dataObject ) {
      m_ParentModelPointODGuid = parentModelPointODGuid;
      RegimeParamDO data = dataObject as RegimeParamDO;
      MachineModelDispatcher mmd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
      m_ParamDO = mmd.SetRegimeParameter( m_ParentModelPointODGuid, data );
      m_DOIdentifier = m_ParamDO.DOIdentifier;
      // The base is rebound with the incoming object's identifier and region.
      base.Reinitialize( data.DOIdentifier, data.ParamRegion );
    }

    internal override void NodeDataLoaded( object sender, NodeDispatcher.DataLoadedEventArgs e ) {
      MachineModelDispatcher mmd = m_FStruct.CurrentNodeDispatcher as MachineModelDispatcher;
      m_ParamDO = mmd.GetRegimeParameter( m_DOIdentifier );
      if( m_ParamDO == null ) {
        this.Dispose();
      }
    }
    internal override void NodeDataUnloaded( object sender, NodeDispatcher.DataUnloadedEventArgs e ) {
      m_ParamDO = null;
    }
  }
}
