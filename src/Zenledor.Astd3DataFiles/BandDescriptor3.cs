/*
 * Describes a trend that carries band properties, layering them onto the base trend descriptor and
 * extending its read-only locking to them.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
  internal class BandDescriptor3: TrendDescriptor3, IBandDescriptor3
  {
    private readonly BandProperties m_BProperties = new BandProperties();

    internal BandDescriptor3(int valuesCount, TrendTypes trendType, DataTypes trendDataType)
      : base(valuesCount, trendType, trendDataType)
    {
    }

    #region IBandDescriptor3 Members

    public virtual BandProperties BProperties
    {
      get { return m_BProperties; }
    }

    /// <summary>
    /// Returns the same object as BProperties, so base-class code that sets PProperties, such as
    /// the name or unit on read, fills in the band properties.
    /// </summary>
    public override ParameterProperties PProperties
    {
      get { return m_BProperties; }
    }

    public override BandTypes BandType
    {
      get { return BandTypes.BandType_Band; }
    }

    #endregion

    internal override void SetModifyFags(bool canModify)
    {
      base.SetModifyFags(canModify);
      if (!canModify)
      {
        m_BProperties.EnableReadOnly();
      }
    }
  }
}
