/*
 * Carries the committed model's type to AfterUpdate handlers, so a single handler, such as the
 * state controller's, can tell an InitProp commit from the other models.
 */
using System;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// Names the model that was committed.
    /// </summary>
    internal class UpdateEventArgs : EventArgs
    {
        private readonly DtvoModelType m_ModelType;

        public UpdateEventArgs(DtvoModelType modelType)
        {
            m_ModelType = modelType;
        }

        public DtvoModelType ModelType
        {
            get { return m_ModelType; }
        }
    }
}
