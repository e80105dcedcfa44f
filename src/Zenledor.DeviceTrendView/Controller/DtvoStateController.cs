using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zenledor.DeviceTrendView.Controller
{
    /// <summary>
    /// Keeps the control's state: it starts finalized, the first committed start properties
    /// initialize it (and activate the control), and EndInteraction finalizes it again. While
    /// finalized no other model may commit and no dialog opens; while initialized the start
    /// properties may not be committed again.
    /// </summary>
    internal class DtvoStateController
    {
        private readonly DeviceTrendViewControl m_Control;
        private bool m_Initialized;

        public DtvoStateController(DeviceTrendViewControl control, IEnumerable<IDtvo_UpdateEvents> updateEvents)
        {
            m_Control = control;

            foreach (IDtvo_UpdateEvents updateEvent in updateEvents)
            {
                updateEvent.BeforeUpdate += OnBeforeUpdate;
                updateEvent.AfterUpdate += OnAfterUpdate;
            }
        }

        public void EndInteraction()
        {
            m_Control.DeactivateControl();
            m_Initialized = false;
        }

        public void OnBeforeSwitchToView(DtvoView view, CancelEventArgs e)
        {
            if (!m_Initialized)
                e.Cancel = true;
        }

        private void OnBeforeUpdate(object sender, CancelUpdateEventArgs e)
        {
            if (e.ModelType == DtvoModelType.InitProp)
            {
                if (m_Initialized)
                    e.CancelReason = new DtvAlreadyInitException();
            }
            else if (!m_Initialized)
            {
                e.CancelReason = new DtvNotInitException();
            }
        }

        private void OnAfterUpdate(object sender, UpdateEventArgs e)
        {
            if (!m_Initialized && e.ModelType == DtvoModelType.InitProp)
            {
                m_Control.ActivateControl();
                m_Initialized = true;
            }
        }
    }
}
