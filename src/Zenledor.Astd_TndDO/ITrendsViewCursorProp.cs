/*
 * Switches for the cursor: whether it is shown, whether it is fixed, and whether it has labels.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewCursorProp
    {
        bool ShowCursor { get; set; }

        bool FixedCursor { get; set; }

        bool ShowCursorLabels { get; set; }
    }
}
