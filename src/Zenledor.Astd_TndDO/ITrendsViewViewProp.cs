/*
 * Bundles the appearance settings for one output device, with IStorage persistence. ITrendsView
 * exposes one instance for the screen and one for the printer, so the two can differ.
 */
using System;

namespace Zenledor.Astd_TndDO
{
    public interface ITrendsViewViewProp
    {
        ITrendsViewPaneProp Panel { get; }

        ITrendsViewAxisProp Axis { get; }

        ITrendsViewLineProp LineContinueTrends { get; }

        ITrendsViewLineProp LineDiscreteTrends { get; }

        ITrendsViewLabelProp LabelHand { get; }

        ITrendsViewLabelProp LabelAuto { get; }

        ITrendsViewListProp List { get; }

        ITrendsViewDateTimeProp DateTime { get; }

        void LoadFromStorage(IStorage storage);

        void SaveToStorage(IStorage storage);
    }
}
