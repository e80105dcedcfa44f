/*
 * Extends IComparer with a method taking lower, upper and value arguments.
 */
using System.Collections.Generic;

namespace Zenledor.ApfTrendView.Tools {
    interface IApproxComparer<T> : IComparer<T> {
        int MakeChoice(T lowerX, T upperX, T value);
    }
}
