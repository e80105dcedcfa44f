/*
 * Carries a progress percent to ProgressChanged subscribers.
 */
using System;

namespace Zenledor.VDEOldDatabaseImport
{
	public class ProgressEventArgs : EventArgs
	{
		public readonly int Percent;

		internal ProgressEventArgs(int percent)
		{
			Percent = percent;
		}
	}
}
