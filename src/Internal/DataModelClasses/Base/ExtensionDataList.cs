using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    /// <summary>
    /// Ordered list of extension elements. It can act as its own comparer so that values are
    /// ordered by creation age.
    /// </summary>
    internal class ExtensionDataList : ExtensionElement, IExtensionDataList, IComparer<IExtensionElement>
    {
        private readonly ReadOnlyObjectCollection<IExtensionElement> values;

        public ExtensionDataList() =>
            values = new ReadOnlyObjectCollection<IExtensionElement>();

        /// <summary>
        /// The flag's value is not read; choosing this overload is what makes the list use Compare.
        /// For example, elements created third and first come back as first, then third.
        /// </summary>
        public ExtensionDataList(bool withComparison) =>
            values = new ReadOnlyObjectCollection<IExtensionElement>(this);

        /// <summary>
        /// Compares two instances by using the age of the respective instance and its type (extension) capabilities.
        /// </summary>
        /// <param name="x">The first instance to compare</param>
        /// <param name="y">The second instance to compare</param>
        /// <returns>
        /// The comparison result.
        /// </returns>
        public int Compare(IExtensionElement x, IExtensionElement y)
        {
            // When the left side is an ExtensionElement, its age decides the order. When only the
            // right side is one, the right side's view is negated, so Compare(x, y) equals
            // -Compare(y, x).
            if (x is ExtensionElement element1)
            {
                return element1.CompareTo(y);
            }

            if (y is ExtensionElement element2)
            {
                return -element2.CompareTo(x);
            }

            // Neither side carries an age, so the default comparer decides. It needs the elements
            // to implement IComparable.
            return Comparer<IExtensionElement>.Default.Compare(x, y);
        }

        public virtual IReadOnlyObjectCollection<IExtensionElement> Values => values;

        internal void AddValue(IExtensionElement value) => values.Add(value);

        internal void RemoveValue(IExtensionElement value) => values.Remove(value);
    }
}
