using System;

namespace Zenledor.VDE
{
    /// <summary>
    /// Describes a data page class: the string resource of its tab caption, the kind of view it
    /// shows (a DataPagesConstants value), its tab icon resource and whether it is offered in the
    /// toolbox.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    internal sealed class DataPageInfoAttribute : Attribute
    {
        private readonly string m_CaptionResName;
        private readonly int m_PageView;
        private string m_IconResName = "";
        private bool m_ShowInToolbox = true;

        public DataPageInfoAttribute(string captionResName, int pageView)
        {
            m_CaptionResName = captionResName;
            m_PageView = pageView;
        }

        public string CaptionResName
        {
            get { return m_CaptionResName; }
        }

        public int PageView
        {
            get { return m_PageView; }
        }

        public string IconResName
        {
            get { return m_IconResName; }
            set { m_IconResName = value; }
        }

        public bool ShowInToolbox
        {
            get { return m_ShowInToolbox; }
            set { m_ShowInToolbox = value; }
        }
    }
}
