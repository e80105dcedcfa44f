/*
 * Common base for division and workshop nodes, holding references to the parent plant and parent
 * division and a name-to-identifier map. Its Description property routes reads and writes to the
 * concrete subclass's own properties.
 */
using System;
using SD = System.Drawing;
using SC = System.ComponentModel;
using System.Collections.Generic;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
    /// <summary>
    /// Узел структурированных данных, описывающих отделение
    /// </summary>
    public class DivisionOrWorkShopNode : StructNode
    {
        // указатели на родительские объекты (то есть уже загруженные объекты)
        // и, собственно, на структурированные данные, относящиеся к данному узлу

        protected Dictionary<String, Guid> m_NamesArray;
        
        protected PlantNode m_ParentPlant;
        protected DivisionNode m_ParentDivision;

        internal DivisionOrWorkShopNode(FactoryStruct fstruct) : base(fstruct) { }

        /// <summary>
        /// Dispatches by runtime type: a DivisionNode uses DivisionProperties, and any other
        /// instance is treated as a WorkShopNode. The assigned Description must therefore be a
        /// Division or a WorkShop respectively, or the cast throws InvalidCastException.
        /// </summary>
        public Description Description
        {
            set
            {
                if (this is DivisionNode) (this as DivisionNode).DivisionProperties = (Zenledor.DomainObjects.Division)value;
                else (this as WorkShopNode).WorkShopProperties = (Zenledor.DomainObjects.WorkShop)value;
            }
            get
            {
                if (this is DivisionNode) return (this as DivisionNode).DivisionProperties;
                else return (this as WorkShopNode).WorkShopProperties;
            }
        }

        public DivisionNode ParentDivision
        {
            get { return m_ParentDivision; }
        }

        public PlantNode ParentPlant
        {
            get { return m_ParentPlant; }
        }
    }
}
