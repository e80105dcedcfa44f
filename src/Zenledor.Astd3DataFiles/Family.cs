/*
 * A family of tags in a trend or BB file: a domain Family properties object plus an array of
 * member Tags. Members are replaced as a whole, either by the internal setter or by
 * CreateFamilyMembers. Locking the object also locks the properties and the members present at
 * that moment.
 */
namespace Zenledor.Astd3DataFiles
{
    using Zenledor.DomainObjects; 
    using Zenledor.AstdFilesCommon;

    internal class Family : TndBBObjectBase, IFamily
	{
		private readonly Zenledor.DomainObjects.Family m_FamilyProperties = new Zenledor.DomainObjects.Family();

        // Never null for initialization.
        private Tag[] m_FamilyMembers = new Tag[0]; 

		internal Family(Astd3TndBBFilesBase file)
            : base(file)
		{
		}

        internal override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);
            // Read-only is applied only when locking; nothing in this method reverses it when
            // fCanModify is true.
            if(fCanModify == false)
            {
                m_FamilyProperties.EnableReadOnly();
                foreach(Tag tag in m_FamilyMembers)
                {
                    tag.EnableReadOnly();
                }
            }
        }
		public Zenledor.DomainObjects.Family FamilyProperties
        {
			get
			{
				return m_FamilyProperties;
			}
        }

		public Tag[] FamilyMembers
		{
			get
			{
				return m_FamilyMembers;
			}
			internal set
			{
				CheckModify();
				m_FamilyMembers = value;
			}
		}

        public Tag[] CreateFamilyMembers(uint size)
        {
            CheckModify();
            // A size of 0 yields an empty array, not null.
            m_FamilyMembers = new Tag[size];
            for(int i = 0; i < m_FamilyMembers.Length; i++)
            {
                m_FamilyMembers[i] = new Tag();
            }
            return m_FamilyMembers;
        }
    }
}
