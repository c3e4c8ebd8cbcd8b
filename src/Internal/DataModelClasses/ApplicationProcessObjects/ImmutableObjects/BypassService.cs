/*
 * Holds the bypass service's port and address extension, plus a back-reference to the owning
 * application process that ExperimentationConfiguration.SetParent keeps current.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class BypassService : ImmutableObject, IBypassService
    {
        /// <summary>
        /// Unsigned 16-bit, so the port ranges from 0 to 65535.
        /// </summary>
        public ushort BypassServicePort { get; set; }

        public byte BypassAddressExtension { get; set; }

        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Only the reference is stored, and any earlier parent is replaced.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
    }
}
