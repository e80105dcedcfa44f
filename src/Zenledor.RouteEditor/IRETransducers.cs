using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Interface to manage transducers's reference tables within RouteEditor.
    /// </summary>
    public interface IRETransducers
    {
        /// <summary>
        /// Loads transducer's reference tables.
        /// Transducer's table is represented in route data as a combo box within Model and Serial columns.
        /// </summary>
        /// <param name="items">Items to be loaded</param>
        void LoadTransducers(List<TransducerModel> items);
    }
}
