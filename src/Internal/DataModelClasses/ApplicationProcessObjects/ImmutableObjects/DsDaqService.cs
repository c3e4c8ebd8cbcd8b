/*
 * Holds one flag for the DsDaq service and a back-reference to its application process, which
 * ExperimentationConfiguration.SetParent assigns.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class DsDaqService : ImmutableObject, IDsDaqService
    {
        public bool HasAddressInformationInTrc { get; set; }

        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Any earlier parent is overwritten, and passing null clears the reference.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
    }
}
