/*
 * Holds RttBaseStepSize for the Rtt service and a back-reference to its application process.
 * ExperimentationConfiguration.SetParent updates that reference together with the other services.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class RttService : ImmutableObject, IRttService
    {
        public double RttBaseStepSize { get; set; }

        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
    }
}
