using System;
using System.Collections.Generic;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    /// <summary>
    /// Base for extension data. Each instance gets a creation sequence number, its age, and that
    /// number gives the ordering between instances.
    /// </summary>
    internal class ExtensionElement : SimulationObject, IExtensionElement, IComparable<IExtensionElement>
    {
        private static long instanceCounter;

        private readonly long age;

        private IExtensionDataProvider parent;

        /// <summary>
        /// Ages are taken under a lock, so instances built at the same time on different threads
        /// still get distinct, increasing ages. For example, three constructions get ages 0, 1 and
        /// 2.
        /// </summary>
        public ExtensionElement()
        {
            lock ("ExtensionElementInstanceCounter")
            {
                age = instanceCounter;
                instanceCounter += 1;
            }
        }

        /// <summary>
        /// Compares the current instance to another <see cref="IExtensionElement"/> instance by using the others <see cref="age"/>.
        /// </summary>
        /// <param name="other">An <see cref="IExtensionElement"/> instance to compare with this instance.</param>
        /// <returns>
        /// A number based on the comparisson of the <see cref="age"/> values of the two instances.
        /// </returns>
        public int CompareTo(IExtensionElement other)
        {
            // Only ExtensionElement instances have an age. Other implementations fall back to the
            // default comparer.
            if (other is ExtensionElement element)
            {
                return age.CompareTo(element.age);
            }

            return Comparer<IExtensionElement>.Default.Compare(this, other);
        }

        public IExtensionDataProvider Parent => parent;

        internal void SetParent(IExtensionDataProvider newParent) => parent = newParent;
    }
}
