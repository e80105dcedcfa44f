/*
 * Two-value file transfer read status; the last two names are aliases of the first two.
 */
using System;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public enum FileTransferReadResult
	{
		MustContinue,
		DataBeOver,
		TransferReadReceivedLast = DataBeOver,
		TransferReadReceivedNotLast = MustContinue
	}
}
