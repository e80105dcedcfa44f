/*
 * Abstract base for a mail task: a recipient, a subject and an integer of flags, with each
 * subclass naming its own task type. CreateInstance maps a task type to a new subclass instance.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public abstract class MailTaskDO : BaseDO
    {
        private String m_Recipient;
        private String m_Subject;
        private Int32 m_Flags;

        public abstract MailTaskType Type { get; }

        protected MailTaskDO()
        {
            // Each new task starts with this default subject until a caller changes it.
            this.m_Subject = "ASTD3DATA";
        }
        
        public String Recipient
        {
            get { return this.m_Recipient; }
            set { this.m_Recipient = value; }
        }
        
        public String Subject
        {
            get { return this.m_Subject; }
            set { this.m_Subject = value; }
        }

        public Int32 Flags
        {
            get { return this.m_Flags; }
            set { this.m_Flags = value; }
        }

        /// <summary>
        /// Returns a new object on each call, so two calls with the same type give separate tasks.
        /// </summary>
        public static MailTaskDO CreateInstance(MailTaskType type)
        {
            switch (type)
            {
                case MailTaskType.Inspection:
                    return new MailTaskInspection();
            }
            // Any type without a case, which here is every value other than Inspection, gives
            // null, so callers must check the result.
            return null;
        }
    }
}
