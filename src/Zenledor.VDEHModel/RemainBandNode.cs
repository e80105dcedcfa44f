/*
 * Band node for remain bands that also records, at construction, the identifiers of every band in
 * its band object's RelBands, exposed through RelBand.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEHModel {
  public class RemainBandNode : BandNode {
    private readonly List<Guid> m_RelBandGuids = new List<Guid>();

    internal RemainBandNode( FactoryStruct fstruct, NodeFactoryArgs args )
      : base( fstruct, args ) {
      foreach( BandDO relBand in args.BandDO.RelBands ) {
        RelBand.Add( relBand.Properties.Identifier );
      }
    }

    public List<Guid> RelBand {
      get { return m_RelBandGuids; }
    }
  }
}
