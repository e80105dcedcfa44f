/*
 * Event data for model updates: the base type names which model raised the event, and the
 * cancelable subtype lets a BeforeUpdate handler store an exception that the committing model then
 * throws.
 */
#region namespace Zenledor.ApfTrendView
namespace Zenledor.ApfTrendView
#endregion
{
#region Using Directives

using System;

#endregion

    internal class UpdateEventArgs : EventArgs
    {
        private readonly ApftvoModelType m_ModelType;

        public UpdateEventArgs(ApftvoModelType modelType)
        {
            m_ModelType = modelType;
        }

        public ApftvoModelType ModelType { get { return m_ModelType; } }
    }

    internal class CancelUpdateEventArgs : UpdateEventArgs
    {
        private Exception m_CancelReason;

        public CancelUpdateEventArgs(ApftvoModelType modelType)
            : base(modelType)
        {
        }

        /// <summary>
        /// Null means no veto, and the model's Commit goes ahead.
        /// </summary>
        public Exception CancelReason
        {
            get { return m_CancelReason; }
            set { m_CancelReason = value; }
        }
    }
}
