/*
 * Names a trend family and carries its argument unit type and trend headers; this is the object
 * handed to ITrendsView.SetTrendsFamily.
 */
namespace Zenledor.Astd_TndDO
{
    public class TrendsFamilyHeader : ITrendsFamilyHeader
    {
        private string m_Name;

        public string Name
        {
            set { m_Name = value; }
            get 
            {
                return m_Name;
            }
        }

        private int m_ArgUnitType;
        public int ArgUnitType
        {
            set { m_ArgUnitType = value; }
            get 
            {
                return m_ArgUnitType;
            }
        }

        /// <summary>
        /// The array is stored by reference, not copied. Its elements are typed as ITrendHeader, so
        /// reading continuous-trend fields needs a cast to IContinueTrendHeader.
        /// </summary>
        private ITrendHeader[] m_TrendHeaders;

        public ITrendHeader[] TrendHeaders
        {
            set { m_TrendHeaders = value; }
            get 
            {
                return m_TrendHeaders;
            }
        }
    }
}
