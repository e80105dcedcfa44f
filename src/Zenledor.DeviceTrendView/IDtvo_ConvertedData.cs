/*
 * Receives what each of the four views shows, one setter per piece: the time trends with their
 * range and cursor, the parameters and data of the frequency dependence, and the parameter lists,
 * properties and tracks of the stationary and dynamic track views.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.DeviceTrendView
{
    /// <summary>
    /// The data the controller converts from the family for each view.
    /// </summary>
    internal interface IDtvo_ConvertedData
    {
        void SetParameterDependenceFromTime(ASTD_TrendsView.IOLEFamilyData data);
        void SetActiveTimeRange(KeyValuePair<DateTime, DateTime> data);
        void SetCursorPosition(int data);
        void SetParametersForDependenceFromFreq(ICollection<uint> data);
        void SetParameterDependenceFromFreq(ASTD_TrendsView.IOLEFamilyData data);
        void SetParametersForStationaryTrack(ICollection<uint> data);
        void SetStationaryTrackParamProp(VO_DomainObjects.IAstdDict_ParamProp data);
        void SetStationaryTrackParamCustomProp(object data);
        /// <summary>
        /// The stationary view takes an array of tracks, while the dynamic view takes a single
        /// track.
        /// </summary>
        void SetStationaryTrack(VO_DomainObjects.IAstdDict_TrackData[] data);
        void SetDynamicTrackActiveTimeRange(KeyValuePair<DateTime, DateTime> data);
        void SetParametersForDynamicTrack(ICollection<uint> data);
        void SetDynamicTrackParamProp(VO_DomainObjects.IAstdDict_ParamProp data);
        void SetDynamicTrack(VO_DomainObjects.IAstdDict_TrackData data);
    }
}
