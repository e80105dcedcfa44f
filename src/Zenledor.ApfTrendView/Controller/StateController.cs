/*
 * Tracks whether the trend view control is in interaction and uses that state to refuse updates
 * and view switches. The constructor subscribes to BeforeUpdate and AfterUpdate on every update
 * source it is given. Before an update it may set a cancel reason, and after an init-properties
 * update that arrives while finalized it activates the control. EndInteraction deactivates the
 * control and returns to the finalized state, so the next init update starts interaction again.
 */
using System.Collections.Generic;

namespace Zenledor.ApfTrendView.Controller
{
    internal class StateController
    {
        private ComponentState m_CurentState;
        private readonly ApfTrendViewControl m_control;

        public StateController(
            ApfTrendViewControl control,
            IEnumerable<IApftvo_UpdateEvents> updateEvents)
        {
            m_control = control;

            SubscribeToEvents(updateEvents);
        }

        private void SubscribeToEvents(IEnumerable<IApftvo_UpdateEvents> updateEvents)
        {
            foreach (IApftvo_UpdateEvents ev in updateEvents)
            {
                ev.BeforeUpdate += new System.EventHandler<CancelUpdateEventArgs>(OnBeforeUpdate);
                ev.AfterUpdate += new System.EventHandler<UpdateEventArgs>(OnAfterUpdate);
            }
        }

        private void BeginInteraction()
        {
            m_control.ActivateControl();

            m_CurentState = ComponentState.Initialized;
        }


        public void EndInteraction()
        {
            m_control.DeactivateControl();

            m_CurentState = ComponentState.Finalized;
        }

        public void OnBeforeSwitchToView(ApftvoView view, System.ComponentModel.CancelEventArgs e)
        {
            // can't switch the view when control not initialized
            if (m_CurentState == ComponentState.Finalized)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// An init-properties update is refused only while Initialized, and any other model type is
        /// refused only while Finalized. The handler never cancels directly; it only assigns
        /// CancelReason.
        /// </summary>
        private void OnBeforeUpdate(object sender, CancelUpdateEventArgs e)
        {
            if (e.ModelType == ApftvoModelType.InitProp)
            {
                if (m_CurentState == ComponentState.Initialized)
                {
                    e.CancelReason = new ApftvAlreadyInitException();
                }
            }
            else if (m_CurentState == ComponentState.Finalized)
            {
                
                    e.CancelReason = new ApftvNotInitException();
                
            }
        }

        private void OnAfterUpdate(object sender, UpdateEventArgs e)
        {
            // Requiring InitProp here means only an init update can start interaction.
            if (m_CurentState == ComponentState.Finalized && e.ModelType == ApftvoModelType.InitProp)
            {
                BeginInteraction();
            }
        }
    }
}
