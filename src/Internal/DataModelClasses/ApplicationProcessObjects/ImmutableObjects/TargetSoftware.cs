/*
 * Holds the base step size of an application process as a double, which is 0 until set. It also
 * keeps a back-reference to the owning process that only SetParent replaces.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class TargetSoftware :
        ImmutableObject, ITargetSoftware
    {
        private IApplicationProcess parent;

        public virtual double BaseStepSize { get; set; }

        #region implementation IChildSimulationObject
        public IApplicationProcess Parent => parent;

        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
        #endregion
    }
}
