using System.Collections.Generic;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// A comparer that also chooses between the two stored neighbours of a value that lies
    /// between them: below 0 the lower, above 0 the upper, 0 neither.
    /// </summary>
    internal interface IApproxComparer<T> : IComparer<T>
    {
        int MakeChoice(T lowerX, T upperX, T value);
    }
}
