/*
 * Holds a name, a drop eligible flag, a priority code point, an identifier, a handle id and a
 * collection of IP configurations that can be seeded by the constructor or changed through
 * internal Add and Remove. SetParent records the owning bus connector and passes it to every IP
 * configuration in the collection at that moment.
 */
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class EthVLanInterface : ImmutableObject, IEthVLanInterface
    {
        private readonly ReadOnlyObjectCollection<IEthIPConfiguration> ipConfigurations;

        private IBusConnector parent;

        public EthVLanInterface() =>
            ipConfigurations = new ReadOnlyObjectCollection<IEthIPConfiguration>();

        /// <summary>
        /// Copies the items into a new collection, so later changes to the passed sequence have no
        /// effect; a null sequence makes the foreach throw.
        /// </summary>
        public EthVLanInterface(IEnumerable<IEthIPConfiguration> ipConfigurations)
        {
            ReadOnlyObjectCollection<IEthIPConfiguration> backing = new ReadOnlyObjectCollection<IEthIPConfiguration>();
            foreach (IEthIPConfiguration ipConfiguration in ipConfigurations)
            {
                backing.Add(ipConfiguration);
            }

            this.ipConfigurations = backing;
        }

        public virtual string Name
        {
            get;
            set;
        }

        public virtual bool DropEligibleIndicator
        {
            get;
            set;
        }

        public virtual byte PriorityCodePoint
        {
            get;
            set;
        }

        public virtual ushort Identifier
        {
            get;
            set;
        }

        public virtual uint HandleId
        {
            get;
            set;
        }

        public virtual IReadOnlyObjectCollection<IEthIPConfiguration> IPConfigurations => ipConfigurations;

        internal void AddIPConfiguration(IEthIPConfiguration ipConfiguration) => ipConfigurations.Add(ipConfiguration);

        internal void RemoveIPConfiguration(IEthIPConfiguration ipConfiguration) => ipConfigurations.Remove(ipConfiguration);

        public IBusConnector Parent => parent;

        /// <summary>
        /// Only configurations present now get the parent, so ones added afterwards need another
        /// SetParent call; any configuration that is not an EthIPConfiguration makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal void SetParent(IBusConnector newParent)
        {
            parent = newParent;

            foreach (IEthIPConfiguration ipConfiguration in IPConfigurations)
            {
                ((EthIPConfiguration)ipConfiguration).SetParent(parent);
            }
        }
    }
}
