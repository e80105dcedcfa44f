/*
 * Holds the band nodes of one model point and keeps them in step with three lookups: its own
 * dictionary keyed by band identifier, a shared ordered list keyed by order number, and a
 * parameters dictionary passed in from outside. Construction drops every BandNode already in the
 * parameters dictionary, builds nodes for all ordinary bands and then for remain bands, and
 * registers each one. Reinitialize later adds, rebinds and removes nodes to match a new list of
 * band objects. Enumeration, Count and IsChanged all work over the band dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class BandsNode : StructNode, ICollection {
    public class NodeFactoryArgs {
      public ModelPointNode ParentPoint;
      public Guid ParentModelPointODGuid = Guid.Empty;
      public SortedDictionary<int, ScalarParameterNode> OrderedList;
      public List<BandDO> BandsList;
      public Dictionary<Guid, ScalarParameterNode> ParametersArray;
      public ChannelNode ParentChannel;
    }


    /// <summary>
    /// EditBandsNode is chosen only in editing mode on the element models structure; a client mode
    /// other than editing, analyse or RT yields null.
    /// </summary>
    private static BandsNode MakeObject( FactoryStruct fstruct, NodeFactoryArgs args ) {
      if( fstruct.CMode == ClientMode.EditingMode ) {
        if( fstruct.CurStructure != CurrentStructure.ElementModelsStructure ) {
          return new BandsNode( fstruct, args );
        }
        else {
          return new EditBandsNode( fstruct, args );
        }
      }
      else if( fstruct.CMode == ClientMode.AnalyseMode || fstruct.CMode == ClientMode.RTMode ) {
        return new BandsNode( fstruct, args );
      }
      return null;
    }

    internal static BandsNode NodeFactory( FactoryStruct fstruct, NodeFactoryArgs args ) {
      return MakeObject( fstruct, args );
    }
    protected Dictionary<Guid, BandNode> m_NodesArray = new Dictionary<Guid, BandNode>();
    protected Dictionary<string, Guid> m_NamesArray = new Dictionary<string, Guid>();
    protected Dictionary<Guid, ScalarParameterNode> m_ParametersArray;
    protected ModelPointNode m_ParentPoint;
    protected SortedDictionary<int, ScalarParameterNode> m_OrderedList;
    protected ChannelNode m_ParentChannel;
    protected Guid m_ParentModelPointODGuid;

    internal BandsNode( FactoryStruct fstruct, NodeFactoryArgs args )
      : base( fstruct ) {
      // Remain bands are set aside here and built after all other bands.
      List<BandDO> bandsInProcess = new List<BandDO>();

      m_ParentModelPointODGuid = args.ParentModelPointODGuid;
      m_ParentChannel = args.ParentChannel;
      m_ParametersArray = args.ParametersArray;
      List<BandDO> bandDOList = args.BandsList;
      m_ParentPoint = args.ParentPoint;
      m_OrderedList = args.OrderedList;

      BandNode.NodeFactoryArgs bandargs = new BandNode.NodeFactoryArgs();
      bandargs.ParentList = this;
      bandargs.ParentPoint = m_ParentPoint;
      bandargs.ParametersArray = m_ParametersArray;
      bandargs.ParentChannel = m_ParentChannel;
      bandargs.ParentModelPointODGuid = m_ParentModelPointODGuid;
      {
        // Keys are collected first and removed afterwards, because removing from a Dictionary
        // while enumerating it throws InvalidOperationException.
        List<Guid> bandsguidstoremove = new List<Guid>();
        foreach( KeyValuePair<Guid, ScalarParameterNode> spn in m_ParametersArray ) {
          if( spn.Value is BandNode ) {
            bandsguidstoremove.Add( spn.Key );
          }
        }

        while( bandsguidstoremove.Count > 0 ) {
          m_ParametersArray.Remove( bandsguidstoremove[ 0 ] );
          bandsguidstoremove.RemoveAt( 0 );
        }
      }

      if( m_NodesArray == null ) {
        m_NodesArray = new Dictionary<Guid, BandNode>();
      }
      else {
        m_NodesArray.Clear();
      }

      // Bands with an empty identifier get no node, and a repeated identifier makes Dictionary.Add
      // throw ArgumentException.
      foreach( BandDO bandDO in bandDOList ) {
        if( bandDO.Properties.BandType == BandTypes.RemainBand ) {
          bandsInProcess.Add( bandDO );
          continue;
        }

        bandargs.BandDO = bandDO;
        if( bandDO.Properties.Identifier != Guid.Empty ) {
          BandNode bandNode = BandNode.NodeFactory( m_FStruct, bandargs );

          m_NodesArray.Add( bandDO.Properties.Identifier, bandNode );

          // When two bands share an order number the first one built keeps the slot; for example
          // two bands both at order 3 leave only the first in m_OrderedList, though both stay in
          // m_NodesArray.
          if( !m_OrderedList.ContainsKey( bandNode.BProperties.OrderNumer ) ) {
            m_OrderedList.Add( bandNode.BProperties.OrderNumer, bandNode );
          }

          // The parameters dictionary may be null here; an identifier already present there stays
          // pointing at its existing node.
          if( m_ParametersArray != null && !m_ParametersArray.ContainsKey( bandNode.BProperties.Identifier ) ) {
            m_ParametersArray.Add( bandNode.BProperties.Identifier, bandNode );
          }
        }
      }
      // From here the factory arguments carry the nodes built so far, so each remain band is
      // created after, and with access to, the ordinary bands.
      bandargs.BandsArray = m_NodesArray;

      foreach( BandDO bandDO in bandsInProcess ) {
        bandargs.BandDO = bandDO;
        if( bandDO.Properties.Identifier != Guid.Empty ) {
          BandNode bandNode = BandNode.NodeFactory( m_FStruct, bandargs );

          m_NodesArray.Add( bandDO.Properties.Identifier, bandNode );

          if( !m_OrderedList.ContainsKey( bandNode.BProperties.OrderNumer ) ) {
            m_OrderedList.Add( bandNode.BProperties.OrderNumer, bandNode );
          }

          if( m_ParametersArray != null && !m_ParametersArray.ContainsKey( bandNode.BProperties.Identifier ) ) {
            m_ParametersArray.Add( bandNode.BProperties.Identifier, bandNode );
          }
        }
      }
    }

    #region IEnumerable<BandNode> Members
    /// <summary>
    /// Gets the bandnode with the given identifier. Null if it does not exist.
    /// </summary>
    public BandNode this[ Guid identifier ] {
      get {
        if( m_NodesArray.ContainsKey( identifier ) == true ) {
          return m_NodesArray[ identifier ];
        }
        return null;
      }
    }

    /// <summary>
    /// Retrieve all the existing BandNodes.
    /// </summary>
    public IEnumerable<BandNode> BandNodes {
      // The iterator runs lazily over the live dictionary, so adding or removing bands while
      // enumerating it throws.
      get {
        if( m_NodesArray != null ) {
          foreach( BandNode bn in m_NodesArray.Values ) {
            yield return bn;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Syncs the nodes with a new band list: unknown identifiers get new nodes, known ones are
    /// rebound, and nodes whose identifier is absent are removed. A dataObject that is not a
    /// List&lt;BandDO&gt; leaves the lookup empty, so every node is removed.
    /// </summary>
    internal override void Reinitialize( Guid parentDOIdentifier, object dataObject ) {
      m_ParentModelPointODGuid = parentDOIdentifier;
      List<BandDO> bandDOs = dataObject as List<BandDO>;
      BandNode.NodeFactoryArgs args = new BandNode.NodeFactoryArgs();
      args.ParentList = this;
      args.ParentPoint = m_ParentPoint;
      args.ParametersArray = m_ParametersArray;
      args.ParentChannel = m_ParentChannel;
      args.ParentModelPointODGuid = m_ParentModelPointODGuid;

      Dictionary<Guid, BandDO> bandDOsDict = new Dictionary<Guid, BandDO>();

      if( bandDOs != null ) {
        for( int i = 0; i < bandDOs.Count; i++ ) {
          // A duplicate identifier in the incoming list makes this Add throw.
          bandDOsDict.Add( bandDOs[ i ].Properties.Identifier, bandDOs[ i ] );
          if( m_NodesArray.ContainsKey( bandDOs[ i ].Properties.Identifier ) == false ) {
            args.BandDO = bandDOs[ i ];
            BandNode bandNode = BandNode.NodeFactory( m_FStruct, args );
            m_NodesArray.Add( bandDOs[ i ].Properties.Identifier, bandNode );
            if( m_ParametersArray != null ) {
              m_ParametersArray.Add( bandNode.ParamProperties.Identifier, bandNode );
            }
          }
          else {
            BandNode bandNode = m_NodesArray[ bandDOs[ i ].Properties.Identifier ];
            // An existing node keeps its place in every lookup and is only rebound to the new band
            // object.
            m_NodesArray[ bandNode.BProperties.Identifier ].Reinitialize( m_ParentModelPointODGuid, bandDOs[ i ] );
          }
        }
      }
      List<Guid> guidlist = new List<Guid>();

      foreach( KeyValuePair<Guid, BandNode> kvp in m_NodesArray ) {
        if( !bandDOsDict.ContainsKey( kvp.Key ) ) {
          guidlist.Add( kvp.Key );
        }
      }

      for( int i = 0; i < guidlist.Count; i++ ) {
        BandNode removedNode = m_NodesArray[ guidlist[ i ] ];
        // The ordered entry is removed only when it holds this very node, since another band may
        // own the same order number; a stale band at order 2 does not remove a surviving band
        // registered at order 2.
        if( m_OrderedList != null && m_OrderedList.ContainsKey( removedNode.ParamProperties.OrderNumer ) && ReferenceEquals( m_OrderedList[ removedNode.ParamProperties.OrderNumer ], removedNode ) ) {
          m_OrderedList.Remove( removedNode.ParamProperties.OrderNumer );
        }
        m_NodesArray.Remove( guidlist[ i ] );
        m_ParametersArray.Remove( guidlist[ i ] );
      }

      foreach( KeyValuePair<Guid, BandNode> kvp in m_NodesArray ) {
        // Surviving and new nodes fill free order slots; an order number of -1 is never added.
        if( m_OrderedList != null && !m_OrderedList.ContainsKey( kvp.Value.ParamProperties.OrderNumer ) && kvp.Value.ParamProperties.OrderNumer != -1 ) {
          m_OrderedList.Add( kvp.Value.ParamProperties.OrderNumer, kvp.Value );
        }
      }
    }


    /// <summary>
    /// In plain BandsNode these three members throw NotImplementedException; EditBandsNode
    /// overrides them.
    /// </summary>
    public virtual BandNode AddBand(BandProperties bandprops, int rotationnumber) {
      throw new NotImplementedException();
    }

    public virtual void DeleteBand(Guid bandid) {
      throw new NotImplementedException();
    }

    public virtual bool ContainsName(string Name, Guid Id) {
      throw new NotImplementedException();
    }

    #region Node Representation
    /// <summary>
    /// True as soon as any band node reports a change.
    /// </summary>
    public override bool IsChanged {
      get {
        foreach( KeyValuePair<Guid, BandNode> kvp in m_NodesArray ) {
          if( kvp.Value.IsChanged ) {
            return true;
          }
        }
        return false;
      }
    }
    #endregion

    #region ICollection Members

    public int Count {
      get { return m_NodesArray.Count; }
    }

    public bool IsSynchronized {
      get { return false; }
    }

    public object SyncRoot {
      get { return null; }
    }

    public void CopyTo( Array array, int index ) {
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Entries are KeyValuePair&lt;Guid, BandNode&gt; values from the dictionary, not bare BandNode
    /// objects; BandNodes yields the nodes themselves.
    /// </summary>
    public IEnumerator GetEnumerator() {
      return m_NodesArray.GetEnumerator();
    }

    #endregion    

    #region IDispose
    /// <summary>
    /// The base is disposed first, then every band node.
    /// </summary>
    public override void Dispose() {
      base.Dispose();
      foreach( KeyValuePair<Guid, BandNode> kvp in m_NodesArray ) {
        kvp.Value.Dispose();
      }
    }
    #endregion
  }
}
