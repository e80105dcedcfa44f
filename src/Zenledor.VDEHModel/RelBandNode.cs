/*
 * Extends a band node with an optional phase child built from the band object's Phase. The phase
 * node is created at construction, lazily by the Phase getter, or by CreateOrUpdatePhase; when
 * built at construction or reinitialization it is also put into the shared parameters dictionary.
 * Changes to the phase count as changes to the band, and disposing the band disposes the phase.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class RelBandNode : BandNode {
    private CalcParameterNode m_Phase;


    private void CreatePhaseNode() {
      PhaseCalcParameterNode.NodeFactoryArgs pcpargs = new PhaseCalcParameterNode.NodeFactoryArgs();
      pcpargs.CalcParameterDO = m_BandDO.Phase;
      pcpargs.ParentPoint = this.m_ParentPoint;
      pcpargs.ParentChannel = this.m_ParentChannel;
      pcpargs.ParentBand = this;
      pcpargs.ParentRelBandODGuid = m_BandDO.DOIdentifier;

      m_Phase = PhaseCalcParameterNode.NodeFactory( m_FStruct, pcpargs );
    }

    internal RelBandNode( FactoryStruct fstruct, NodeFactoryArgs args )
      : base( fstruct, args ) {
      if( m_BandDO.Phase != null ) {
        CreatePhaseNode();

        // Any entry already under the phase identifier is replaced, so the Add below cannot throw
        // on a duplicate key.
        if( m_ParametersArray.ContainsKey( m_Phase.ParamProperties.Identifier ) ) {
          m_ParametersArray.Remove( m_Phase.ParamProperties.Identifier );
        }
        m_ParametersArray.Add( m_Phase.ParamProperties.Identifier, m_Phase );
      }
    }

    #region Node Representation
    #region Properties
    public override bool IsChanged {
      get {
        if( m_Phase != null && m_Phase.IsChanged ) {
          return true;
        }
        else {
          return base.IsChanged;
        }
      }
    }

    /// <summary>
    /// Return the phase node ( if existing ).
    /// </summary>
    public CalcParameterNode Phase {
      get {
        if( m_Phase == null && m_BandDO.Phase != null ) {
          CreatePhaseNode();
        }
        return m_Phase;
      }
    }

    public int RotationNumber {
      get {
        return m_BandDO.RotationNumber;
      }
      set {
        m_BandDO.RotationNumber = value;
      }
    }
    #endregion Properties
    #endregion Node Representation

    /// <summary>
    /// After the band is rebound, a phase that vanished from the data is dropped, an existing one
    /// is rebound with the band's identifier as parent, and a newly present one is built and
    /// registered.
    /// </summary>
    internal override void Reinitialize( Guid parentModelPointODGuid, object dataObject ) {
      base.Reinitialize( parentModelPointODGuid, dataObject );

      if( m_BandDO.Phase == null ) {
        m_Phase = null;
      }

      if( m_Phase != null ) {
        m_Phase.Reinitialize( m_BandDO.DOIdentifier, m_BandDO.Phase );
      }
      if( m_Phase == null && m_BandDO.Phase != null ) {
        CreatePhaseNode();
        if( m_ParametersArray != null ) {
          m_ParametersArray.Add( m_Phase.ParamProperties.Identifier, m_Phase );
        }
      }
    }

    public void CreateOrUpdatePhase(bool isCalculated) {
      LoadData();
      if( m_Phase == null ) {
        // A new phase starts with an empty identifier and a single double value in radians; an
        // existing phase only has its calculated flag updated.
        m_BandDO.Phase = new CalcParameterDO();
        m_BandDO.Phase.Properties.Identifier = Guid.Empty;
        m_BandDO.Phase.Properties.DataSize = DataSizes.One;
        m_BandDO.Phase.Properties.DataType = DataTypes.Double;
        m_BandDO.Phase.Properties.UnitType = UnitTypes.Radian;
        m_BandDO.Phase.Properties.IsCalculated = isCalculated;
        CreatePhaseNode();
      }
      else {
        m_BandDO.Phase.Properties.IsCalculated = isCalculated;
      }
    }


    public void DeletePhase() {
      LoadData();
      if( m_Phase != null ) {
        // The phase is only flagged for deletion; this node keeps its reference.
        m_Phase.IsDeleted = true;
      }
    }

    #region IDispose
    public override void Dispose() {
      base.Dispose();
      if( m_Phase != null ) {
        m_Phase.Dispose();
      }
    }
    #endregion
  }
}
