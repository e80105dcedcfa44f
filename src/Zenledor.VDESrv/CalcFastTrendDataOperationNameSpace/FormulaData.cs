/*
 * A value-type record that holds a formula's name and text, its order ID and its unit type.
 */
namespace Zenledor.VDESrv.CalcFastTrendDataOperationNameSpace
{
    struct FormulaData
    {
        public string Name;
        public string Formula;
        public int OrderID;
        public int UnitType;
    }
}
