/*
 * An entity collection with no existing collections beneath it, so all items live in its own
 * Id-keyed dictionary, and Add ignores null or repeated entries.
 */
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections
{
    internal class ReadOnlyReferenceCollection<T> : ReadOnlyEntityCollection<T>, IReadOnlyReferenceCollection<T>
        where T : ISimulationEntity
    {
        public ReadOnlyReferenceCollection() : base(Array.Empty<IReadOnlyEntityCollection<T>>())
        {
        }
    }
}
