/*
 * Sets the fonts for the name, value and unit text of the list, each by family, size and bold,
 * italic and underline flags.
 */
namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewListProp
    {
        void SetNameFont(string name, int size, bool isBold, bool isItalic, bool isUnderline);

        void SetValueFont(string name, int size , bool isBold, bool isItalic, bool isUnderline);

        void SetUnitFont(string name, int size, bool isBold, bool isItalic, bool isUnderline);
    }
}
