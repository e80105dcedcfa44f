/*
 * Toolbar visibility, where the button text goes, and large or small icons.
 */
namespace Zenledor.DeviceTrendView
{
    public interface IDtvo_Toolbars
    {
        bool Visible { get; set; }
        DtvoButtonTextStyle ButtonTextStyle { get; set; }
        bool ButtonLargeImages { get; set; }
    }
}
