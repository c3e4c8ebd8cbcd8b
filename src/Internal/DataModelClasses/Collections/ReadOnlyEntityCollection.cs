/*
 * Keeps simulation entities keyed by Id, layered over zero or more existing collections passed to
 * the constructor. Count, Contains, the indexer and enumeration look through the existing
 * collections first and then the collection's own dictionary, while Add writes only to its own
 * dictionary. Clear and Remove also reach into those existing collections that are of this same
 * class and leave other implementations untouched.
 */
using torneTec.Veos.Libraries.DataModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections
{
    internal class ReadOnlyEntityCollection<T> : IReadOnlyEntityCollection<T>
        where T : ISimulationEntity
    {
        private IReadOnlyEntityCollection<T>[] ExistingCollections { get; }
        private IDictionary<Guid, T> InternalDictionary { get; }

        public ReadOnlyEntityCollection(params IReadOnlyEntityCollection<T>[] existingCollections)
        {
            // Passing null explicitly as the params array gives null here; replacing it with an
            // empty array keeps the LINQ calls below from throwing.
            ExistingCollections = existingCollections ?? Array.Empty<IReadOnlyEntityCollection<T>>();
            InternalDictionary = new Dictionary<Guid, T>();
        }

        #region IReadOnlyEntityCollection Members

        /// <summary>
        /// Sums every source, so an Id present in two existing collections counts twice; only Add
        /// checks Ids across sources.
        /// </summary>
        public int Count => ExistingCollections.Sum(c => c.Count) + InternalDictionary.Count;

        public bool Contains(Guid key)
        {
            return ExistingCollections.Any(c => c.Contains(key)) ||
                   InternalDictionary.ContainsKey(key);
        }

        public T this[Guid key]
        {
            get
            {
                // Tries each existing collection in order and returns the first hit. A
                // KeyNotFoundException from one is swallowed and the next is tried; if none has
                // the key, the final dictionary lookup throws KeyNotFoundException itself.
                foreach (var c in ExistingCollections)
                {
                    try
                    {
                        return c[key];
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }
                return InternalDictionary[key];
            }
        }

        #endregion IReadOnlyEntityCollection Members

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            // Yields the items of the existing collections in their order, then the collection's
            // own items in dictionary order.
            return ExistingCollections.SelectMany(c => c).Concat(InternalDictionary.Values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable<T> Members

        #region ICollectionItem<T> Members

        public void Add(T entity)
        {
            // Null entities are ignored. An entity whose Id is already held anywhere, including in
            // an existing collection, is also ignored, so the first instance added with a given Id
            // stays.
            if (Equals(entity, default))
            {
                return;
            }
            if (Contains(entity.Id))
            {
                return;
            }
            InternalDictionary.Add(entity.Id, entity);
        }

        public void Clear()
        {
            InternalDictionary.Clear();
            // Existing collections of another implementation are skipped, so their items still
            // appear in Count and enumeration after Clear.
            foreach (var collection in ExistingCollections)
            {
                (collection as ReadOnlyEntityCollection<T>)?.Clear();
            }
        }

        public void Remove(Guid key)
        {
            InternalDictionary.Remove(key);
            foreach (var collection in ExistingCollections)
            {
                (collection as ReadOnlyEntityCollection<T>)?.Remove(key);
            }
        }

        public void Remove(T entity)
        {
            // Removes by Id, so a stored entity with the same Id goes even if it is a different
            // instance. A null entity throws when its Id is read.
            Remove(entity.Id);
        }

        #endregion ICollectionItem<T> Members
    }
}
