/*
 * Holds a checksum value with the algorithm that produced it, plus a back-link to the owning named
 * entity, which FileReference sets through SetParent.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.Base;

    internal class Checksum : ImmutableObject, IChecksum
    {
        private INamedSimulationEntity parent;

        public string Value { get; set; }

        public ChecksumAlgorithm Algorithm { get; set; }

        public INamedSimulationEntity Parent => parent;

        internal void SetParent(INamedSimulationEntity newParent)
        {
            this.parent = newParent;
        }
    }
}
