/*
 * Gives the name and ID shared by continuous and discrete trend headers.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendHeader
    {
        string Name { set; get; }

        uint ID {set; get;}
    }
}
