/*
 * Named positions 0 to 4 that link a tacho point to a band's parameter, channel and point.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
	enum BandTachoLinkIndexes
	{
		TachoPointNumber, TachoPointID, BandParameterID, BandChannelID, BandPointID
	}
}
