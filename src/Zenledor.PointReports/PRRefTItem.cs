/*
 * A serializable holder for a reference item's name, short name, abbreviation and integer ID, with
 * no logic of its own; GridViewData keeps arrays of these for unit, direction, sync, average and
 * window types.
 */
using System;

namespace Zenledor.PointReports
{
    [Serializable]
    public class PRRefTItem
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_ShortName;
        public string ShortName
        {
            get { return m_ShortName; }
            set { m_ShortName = value; }
        }

        private string m_Abbrev;
        public string Abbrev
        {
            get { return m_Abbrev; }
            set { m_Abbrev = value; }
        }

        private int m_ID;
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
    }
}
