/*
 * Event arguments that carry one ParamsED_DO to handlers; the value is fixed at construction and
 * read back through paramsED.
 */
namespace Zenledor.VDERealtime
{
    using System;
    using VDEConnectivity;

    public sealed class RTParamsEDArgs : EventArgs
    {
        // Members
        private readonly ParamsED_DO m_ParamsED;

        // C-Tor
        public RTParamsEDArgs(ParamsED_DO paramsED)
        {
            m_ParamsED = paramsED;
        }

        // Properties
        public ParamsED_DO paramsED
        {
            get { return m_ParamsED; }
        }
    }
}
