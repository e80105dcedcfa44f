/*
 * Editing variant of the band collection that adds, flags and checks bands. AddBand resets the
 * identifier and fixes the value shape on the passed properties, copies them into a new band
 * object and hands it to the BandNode factory.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class EditBandsNode : BandsNode {
    internal EditBandsNode( FactoryStruct fstruct, NodeFactoryArgs args ) : base( fstruct, args ) {
    }

    public override BandNode AddBand(BandProperties bandprops, int rotationnumber) {
      BandDO newbandDO = new BandDO();
      // The caller's properties object is changed as well, before it is cloned.
      bandprops.Identifier = Guid.Empty;
      bandprops.DataSize = DataSizes.One;
      bandprops.DataType = DataTypes.Integer;
      bandprops.ParameterValueType = ValueTypes.SingleValue;
      newbandDO.Properties = (BandProperties)bandprops.Clone();

      BandNode.NodeFactoryArgs args = new BandNode.NodeFactoryArgs();
      args.BandDO = newbandDO;
      args.ParentList = this;
      args.ParentPoint = m_ParentPoint;
      args.BandDO.RotationNumber = rotationnumber;
      args.ParentChannel = m_ParentChannel;
      args.ParentModelPointODGuid = m_ParentModelPointODGuid;

      return BandNode.NodeFactory( m_FStruct, args );
    }

    public override void DeleteBand(Guid bandid) {
      if( m_NodesArray.ContainsKey( bandid ) ) {
        m_NodesArray[ bandid ].IsDeleted = true;
      }
    }

    public override bool ContainsName(string Name, Guid Id) {
      // A name counts as taken only when it is registered under a different identifier, so a band
      // keeping its own name is no conflict.
      if( this.m_NamesArray.ContainsKey( Name ) && this.m_NamesArray[ Name ] != Id ) {
        return true;
      }
      return false;
    }
  }
}
