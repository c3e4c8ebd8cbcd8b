/*
 * Represents the motion service of an application process. It has no settings, only a parent
 * reference that ExperimentationConfiguration.SetParent assigns when the configuration is
 * re-parented.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class MotionService : ImmutableObject, IMotionService
    {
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
