/*
 * Adds lookup by name to the Id-keyed entity collection, including the items of its existing
 * collections.
 */
using torneTec.Veos.Libraries.DataModel;
using System;
using System.Linq;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections
{
    internal class ReadOnlyNamedEntityCollection<T> : ReadOnlyEntityCollection<T>, IReadOnlyNamedEntityCollection<T>
        where T : INamedSimulationEntity
    {
        public ReadOnlyNamedEntityCollection(params IReadOnlyEntityCollection<T>[] existingCollections) : base(existingCollections)
        {
        }

        #region IReadOnlyNamedEntityCollection Members

        /// <summary>
        /// Scans items in enumeration order and returns the first whose Name matches exactly and
        /// case-sensitively under the invariant culture. With no match it returns default, which is
        /// null for interface type arguments.
        /// </summary>
        public T this[string name] => this.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.InvariantCulture));

        #endregion IReadOnlyNamedEntityCollection Members
    }
}
