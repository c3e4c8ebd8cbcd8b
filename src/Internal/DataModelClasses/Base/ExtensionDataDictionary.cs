/*
 * Keeps extension elements under string keys in a private dictionary and exposes them through a
 * read-only wrapper that is created on each Values read but still shows later changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal class ExtensionDataDictionary : ExtensionElement, IExtensionDataDictionary
    {
        private readonly Dictionary<string, IExtensionElement> values = new Dictionary<string, IExtensionElement>();

        public IReadOnlyDictionary<string, IExtensionElement> Values => new ReadOnlyDictionary<string, IExtensionElement>(values);

        /// <summary>
        /// The indexer overwrites an existing key instead of throwing on duplicates; removing an
        /// absent key does nothing.
        /// </summary>
        internal void Add(string key, IExtensionElement value) => values[key] = value;

        internal void Remove(string key) => values.Remove(key);
    }
}
