/*
 * Keeps an unkeyed set of simulation objects and ignores nulls and duplicates. The parameterless
 * constructor uses a hash set, so equality comes from the objects' own Equals and enumeration
 * order is unspecified. The comparer constructor uses a sorted set, where the comparer alone
 * decides both order and what counts as a duplicate.
 */
using torneTec.Veos.Libraries.DataModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections
{
    internal class ReadOnlyObjectCollection<T> : IReadOnlyObjectCollection<T>
        where T : ISimulationObject
    {
        protected readonly ISet<T> InternalSet;

        public ReadOnlyObjectCollection()
        {
            InternalSet = new HashSet<T>();
        }

        public ReadOnlyObjectCollection(IComparer<T> comparer)
        {
            InternalSet = new SortedSet<T>(comparer);
        }

        #region IReadOnlyObjectCollection Members

        public int Count => InternalSet.Count;

        public IEnumerator<T> GetEnumerator()
        {
            return InternalSet.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IReadOnlyObjectCollection Members

        #region ICollectionData<T> Members

        public void Add(T obj)
        {
            // Null is ignored, and an object equal to one already held, by Equals or by the
            // comparer, is not added again.
            if (Equals(obj, default))
            {
                return;
            }
            if (InternalSet.Contains(obj))
            {
                return;
            }
            InternalSet.Add(obj);
        }

        public void Clear()
        {
            InternalSet.Clear();
        }

        public void Remove(T obj)
        {
            // Removing an object that is not held leaves the set unchanged.
            InternalSet.Remove(obj);
        }

        #endregion ICollectionData<T> Members
    }
}
