/*
 * Holds one element of a machine model: its description, its element model and its points.
 * IsChanged covers only the element's own properties. IsGlobalChanged also looks at each point and
 * at the element model, and every setter marks the global flag.
 */
using System;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public class MachineModelElementDO : BaseDO
    {
        private MachineModelElement m_Properties = new MachineModelElement();
        private ElementModelDO m_Model = new ElementModelDO();
        private PointDOWeak[] m_Points;

        public override bool IsChanged { get { return ((Description)m_Properties).IsChanged || m_IsChanged; } }

        public override bool IsGlobalChanged
        {
            get
            {
                // m_Points has no initial value, so this loop is skipped until
                // Points has been set.
                for (int i = 0; m_Points != null && i < m_Points.Length; i++)
                {
                    if (m_Points[i].IsGlobalChanged)
                        return true;
                }
                // After the points, a global change in the element model or a change in the
                // properties also counts.
                return m_Model.IsGlobalChanged || ((Description)m_Properties).IsChanged || m_IsGlobalChanged;
            }
        }

        public MachineModelElement Properties
        {
            get { return m_Properties; }
            set
            {
                // Only replacing Properties marks IsChanged; Model and Points change only the
                // global flag.
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        public ElementModelDO Model
        {
            get { return m_Model; }
            set
            {
                m_Model = value;
                m_IsGlobalChanged = true;
            }
        }

        public PointDOWeak[] Points
        {
            get { return m_Points; }
            set
            {
                m_Points = value;
                m_IsGlobalChanged = true;
            }
        }
    }
}
