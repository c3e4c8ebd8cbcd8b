/*
 * Settings for a stack-based Ethernet connector, holding a set of network interfaces on top of the
 * shared Ethernet operation mode. The set ignores null and duplicate interfaces. This class never
 * calls SetParent on the interfaces it holds, so their connector link is set elsewhere.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class EthStackConnectorSettings : EthBusConnectorSettings, IEthStackConnectorSettings
    {
        private readonly ReadOnlyObjectCollection<IEthNetworkInterface> networkInterfaces;

        /// <summary>
        /// Chains to the parameterless constructor, then replaces the empty set it made with a new
        /// set filled from the argument. A null argument throws when the foreach enumerates it.
        /// </summary>
        public EthStackConnectorSettings(IEnumerable<IEthNetworkInterface> networkInterfaces) : this()
        {
            var data = new ReadOnlyObjectCollection<IEthNetworkInterface>();
            foreach (var item in networkInterfaces)
            {
                data.Add(item);
            }
            this.networkInterfaces = data;
        }

        public virtual IReadOnlyObjectCollection<IEthNetworkInterface> NetworkInterfaces => networkInterfaces;

        internal void AddNetworkInterface(IEthNetworkInterface networkInterface)
        {
            networkInterfaces.Add(networkInterface);
        }

        internal void RemoveNetworkInterface(IEthNetworkInterface networkInterface)
        {
            networkInterfaces.Remove(networkInterface);
        }

        public EthStackConnectorSettings()
        {
            networkInterfaces = new ReadOnlyObjectCollection<IEthNetworkInterface>();
        }
    }
}
