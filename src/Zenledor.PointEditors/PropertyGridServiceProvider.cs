/*
 * Answers requests for IUIService with one PropertyGridUIService bound to the given grid, created
 * once in the constructor; any other service type gets null.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Zenledor.PointEditors
{
    internal class PropertyGridServiceProvider : IServiceProvider
    {
        private PropertyGridUIService service;

        internal PropertyGridServiceProvider(PropertyGrid grid)
        {
            service = new PropertyGridUIService(grid);
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IUIService))
                return service;
            return null;
        }
    }
}
