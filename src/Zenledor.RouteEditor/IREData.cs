using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.RouteEditor
{
    /// <summary>
    /// Interface to interact with RouteEditor
    /// </summary>
    public interface IREData
    {
        /// <summary>
        /// Adds route points to the RouteEditor's grid views.
        /// If point is already present then the method will replace with the new one.
        /// Replacement is made using PointNumber (unique) parameter.
        /// </summary>
        /// <param name="points">List of route points to be added</param>
        /// <returns>Added points count</returns>
        int AddPoints(List<REPointDO> points);

        /// <summary>
        /// Returns route points from the RouteEditor's grid views.
        /// </summary>
        /// <returns>List of route points</returns>
        List<REPointDO> GetPoints();

        /// <summary>
        /// Adds rotations to the Rotations page within RouteEditor.
        /// In case of adding an existing rotation symbol the method will override it.
        /// Overriding is made using Symbol (unique) parameter.
        /// </summary>
        /// <param name="rotations">List of rotations to be adde</param>
        void AddRotations(List<RERotationDO> rotations);

        /// <summary>
        /// Clears collected data
        /// </summary>
        void ClearData();
    }
}
