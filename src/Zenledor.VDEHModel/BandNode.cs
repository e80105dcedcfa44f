/*
 * Wraps one band data object as a parameter node in the model tree. The static factory first hands
 * the band object to whichever dispatcher is current, keeps the object that call returns, and then
 * picks the node class from the band type. Accessors call LoadData before touching m_BandDO,
 * because NodeDataUnloaded sets it to null. NodeDataLoaded fetches the object again by
 * m_DOIdentifier and disposes the node when the dispatcher no longer knows it. Reinitialize
 * rebinds an existing node to a new data object through the same dispatcher calls.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class BandNode : ScalarParameterNode {
    private BandsNode m_ParentList;
    protected BandDO m_BandDO;
    protected Guid m_DOIdentifier;
    protected Guid m_ParentModelPointODGuid = Guid.Empty;
    protected Dictionary<Guid, ScalarParameterNode> m_ParametersArray;
    public class NodeFactoryArgs {
      public ModelPointNode ParentPoint;
      public Guid ParentModelPointODGuid = Guid.Empty;
      public BandsNode ParentList;
      public Dictionary<Guid, BandNode> BandsArray = new Dictionary<Guid, BandNode>();
      public BandDO BandDO;
      public Dictionary<Guid, ScalarParameterNode> ParametersArray;
      public ChannelNode ParentChannel;
    }

    /// <summary>
    /// args.BandDO is replaced by the dispatcher's result before the switch, so the node is built
    /// on that object; with any other kind of dispatcher the passed object is used unchanged.
    /// </summary>
    internal static BandNode NodeFactory( FactoryStruct fstruct, NodeFactoryArgs args ) {
      if( fstruct.CurrentNodeDispatcher is ElementModelDispatcher ) {
        ElementModelDispatcher emd = fstruct.CurrentNodeDispatcher as ElementModelDispatcher;
        // Element model dispatchers also need the signal type, so args.ParentChannel must be set
        // on this path.
        args.BandDO = emd.SetBand( args.ParentChannel.Signal.SignalType, args.ParentModelPointODGuid, args.BandDO );
      }
      else if( fstruct.CurrentNodeDispatcher is MachinePointsDispatcher ) {
        MachinePointsDispatcher mpd = fstruct.CurrentNodeDispatcher as MachinePointsDispatcher;
        args.BandDO = mpd.SetBand( args.ParentModelPointODGuid, args.BandDO );
      }


      // Both relative band types share RelBandNode; a band type outside the four cases yields
      // null, which callers must handle.
      switch( args.BandDO.Properties.BandType ) {
        case BandTypes.AbsoluteBand:
          return new BandNode( fstruct, args );
        case BandTypes.NormalisedRelativeBand:
          return new RelBandNode( fstruct, args );
        case BandTypes.ExternRelativeBand:
          return new RelBandNode( fstruct, args );
        case BandTypes.RemainBand:
          return new RemainBandNode( fstruct, args );
        default:
          return null;
      }
    }

    internal BandNode( FactoryStruct fstruct, NodeFactoryArgs args )
      : base( fstruct, args.ParentPoint, args.BandDO.DOIdentifier, args.BandDO.ParamRegion ) {
      m_BandDO = args.BandDO;
      // The identifier is kept apart from m_BandDO because m_BandDO is cleared on unload, and the
      // identifier is the key for fetching it again.
      m_DOIdentifier = m_BandDO.DOIdentifier;
      m_ParentChannel = args.ParentChannel;
      m_ParentList = args.ParentList;
      m_ParametersArray = args.ParametersArray;
      m_ParentPoint = args.ParentPoint;
      m_ParentModelPointODGuid = args.ParentModelPointODGuid;
    }

    public bool IsDeleted {
      get {
        LoadData();
        return m_BandDO.IsToDelete;
      }
      set {
        LoadData();
        m_BandDO.IsToDelete = value;
      }
    }

    #region Node Representation
    #region Properties
    public override ParameterProperties ParamProperties {
      get {
        LoadData();
        // A clone is returned, so edits on it reach the stored object only when assigned back
        // through a setter.
        return m_BandDO.Properties.Clone() as ParameterProperties;
      }
      set {
        LoadData();
        // Assigned properties replace the stored ones only when flagged as changed; an unchanged
        // object is ignored.
        if( value.IsChanged == true ) {
          m_BandDO.Properties = value as BandProperties;
        }
      }
    }

    public override bool IsChanged {
      get {
        LoadData();
        return m_BandDO.IsGlobalChanged;
      }
    }

    /// <summary>
    /// Returns the band properties and allows to set the bandnode to a particular band.
    /// </summary>
    public BandProperties BProperties {
      get {
        LoadData();
        return m_BandDO.Properties.Clone() as BandProperties;
      }
      set {
        LoadData();
        if( value.IsChanged == true ) {
          m_BandDO.Properties = value;
        }
      }
    }

    public override object NodeIcon {
      get {
        return ResourceLoaderGra.GetGraphics( "Band" );
      }
    }
    public override string IconName {
      get {
        return "Band";
      }
    }
    #endregion Properties
    #endregion Node Representation

    internal override void Reinitialize( Guid parentModelPointODGuid, object dataObject ) {
      m_ParentModelPointODGuid = parentModelPointODGuid;
      BandDO data = dataObject as BandDO;
      // The stored band object comes from the current dispatcher, as in the factory.
      if( m_FStruct.CurrentNodeDispatcher is MachinePointsDispatcher ) {
        MachinePointsDispatcher mpd = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;
        m_BandDO = mpd.SetBand( m_ParentModelPointODGuid, data );
      }
      else {
        // Any dispatcher that is not a machine points dispatcher is treated as an element model
        // dispatcher here.
        ElementModelDispatcher emd = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
        m_BandDO = emd.SetBand( m_ParentChannel.Signal.SignalType, m_ParentModelPointODGuid, data );
      }
      base.Reinitialize( m_BandDO.DOIdentifier, data.ParamRegion );
      // Updated after the dispatcher call so later reloads look up the object the dispatcher now
      // holds.
      m_DOIdentifier = m_BandDO.DOIdentifier;
    }

    internal override void NodeDataLoaded( object sender, NodeDispatcher.DataLoadedEventArgs e ) {
      ElementModelDispatcher emd = m_FStruct.CurrentNodeDispatcher as ElementModelDispatcher;
      MachinePointsDispatcher mpd = m_FStruct.CurrentNodeDispatcher as MachinePointsDispatcher;
      // When the dispatcher is not an element model dispatcher it is read as a machine points
      // dispatcher.
      m_BandDO = ( emd != null ) ? emd.GetBand( m_DOIdentifier ) : mpd.GetBand( m_DOIdentifier );
      if( m_BandDO == null ) {
        this.Dispose();
      }
    }
    internal override void NodeDataUnloaded( object sender, NodeDispatcher.DataUnloadedEventArgs e ) {
      m_BandDO = null;
    }
  }
}
