/*
 * Base for objects that keep a reference to their owning trend file.
 */
namespace Zenledor.Astd2DataFiles
{
    internal class TndBBObjectBase
    {
        protected Astd2TndBBFilesBase m_File;

        internal TndBBObjectBase(Astd2TndBBFilesBase file)
        {
            m_File = file;
        }
    }
}
