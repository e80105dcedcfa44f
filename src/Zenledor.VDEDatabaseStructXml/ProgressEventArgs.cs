/*
 * Carries a progress percentage to event handlers; only this assembly can create one.
 */
using System;

namespace Zenledor.VDEDatabaseStructXml
{
    public class ProgressEventArgs : System.EventArgs
    {
        public readonly int Percent;

        internal ProgressEventArgs(int percent)
        {
            Percent = percent;
        }
    }
}
