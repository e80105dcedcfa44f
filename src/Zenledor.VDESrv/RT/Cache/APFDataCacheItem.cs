/*
 * Holds a phase value and a frequency value as a mutable pair of unsigned integers, with no checks
 * on either.
 */
namespace Zenledor.VDESrv.RT.Cache
{
    sealed class APFDataCacheItem
    {
        uint m_Phase;
        uint m_Freq;

        public uint Phase
        {
            get { return m_Phase; }
            set { m_Phase = value; }
        }

        public uint Freq
        {
            get { return m_Freq; }
            set { m_Freq = value; }
        }
    }
}
