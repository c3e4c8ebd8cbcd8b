/*
 * Represents the bus access service of an application process. It has no data of its own, only a
 * back-reference to the owning process.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class BusAccessService : ImmutableObject, IBusAccessService
    {
        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Called from ExperimentationConfiguration.SetParent, so the service follows its
        /// configuration when that configuration is re-parented.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
    }
}
