/*
 * Pairs one port access object with a flag saying whether a caller has captured it.
 */
namespace Zenledor.VDESrv.RT
{
    internal class PortItem
    {
        public object Port;
		public bool IsCaptured;
        public PortItem(object port, bool fUsed)
        {
            Port = port;
            IsCaptured = fUsed;
        }
    }
}
