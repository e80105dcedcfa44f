/*
 * Wraps a TransducerModel, and counts itself as changed when its own flags or the wrapped model's
 * IsChanged are set.
 */
using System;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class ModelTransducerDO : BaseDO
    {
        /// <summary>
        /// Created inline, so Properties is not null on a new object.
        /// </summary>
        private TransducerModel m_Properties = new TransducerModel();

        public override bool IsChanged
        {
            get { return m_Properties.IsChanged || m_IsChanged; }
        }

        public override bool IsGlobalChanged
        {
            get { return m_Properties.IsChanged || m_IsGlobalChanged; }
        }

        public TransducerModel Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }
    }
}
