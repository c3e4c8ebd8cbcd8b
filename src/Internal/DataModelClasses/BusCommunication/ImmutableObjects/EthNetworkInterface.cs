/*
 * Models one Ethernet network interface with a name, a handle id, a MAC address and two sets of
 * children: VLAN interfaces and IP configurations. Both sets ignore null and duplicate items. The
 * enumerable constructor copies its inputs into new sets after the parameterless constructor has
 * already created empty ones. SetParent links the interface and each child it holds at that moment
 * to the same bus connector, so children added afterwards keep their old Parent until SetParent
 * runs again.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class EthNetworkInterface : ImmutableObject, IEthNetworkInterface
    {

        private readonly ReadOnlyObjectCollection<IEthVLanInterface> vLanInterfaces;

        private readonly ReadOnlyObjectCollection<IEthIPConfiguration> ipConfigurations;

        private IBusConnector parent;

        /// <summary>
        /// Chains to the parameterless constructor, which sets MacAddress and creates empty sets,
        /// then assigns new filled sets over them; readonly fields allow this inside a constructor.
        /// For example, two VLAN items of which one is null yield a set of one. A null argument
        /// throws when the foreach enumerates it.
        /// </summary>
        public EthNetworkInterface(IEnumerable<IEthVLanInterface> vLanInterfaces, IEnumerable<IEthIPConfiguration> ipConfigurations) : this()
        {
            var vLanInterfacesData = new ReadOnlyObjectCollection<IEthVLanInterface>();
            var ipConfigurationsData = new ReadOnlyObjectCollection<IEthIPConfiguration>();
            foreach (var item in vLanInterfaces)
            {
                vLanInterfacesData.Add(item);
            }
            foreach (var item in ipConfigurations)
            {
                ipConfigurationsData.Add(item);
            }
            this.vLanInterfaces = vLanInterfacesData;
            this.ipConfigurations = ipConfigurationsData;
        }

        #region IEthNetworkInterface Members

        public virtual string Name { get; set; }

        public virtual uint HandleId { get; set; }

        public virtual byte[] MacAddress { get; set; }

        public virtual IReadOnlyObjectCollection<IEthVLanInterface> VLanInterfaces => vLanInterfaces;

        internal void AddVLanInterface(IEthVLanInterface vLanInterface)
        {
            vLanInterfaces.Add(vLanInterface);
        }

        internal void RemoveVLanInterface(IEthVLanInterface vLanInterface)
        {
            vLanInterfaces.Remove(vLanInterface);
        }

        public virtual IReadOnlyObjectCollection<IEthIPConfiguration> IPConfigurations => ipConfigurations;

        internal void AddIPConfiguration(IEthIPConfiguration ipConfiguration)
        {
            ipConfigurations.Add(ipConfiguration);
        }

        internal void RemoveIPConfiguration(IEthIPConfiguration ipConfiguration)
        {
            ipConfigurations.Remove(ipConfiguration);
        }

        #endregion IEthNetworkInterface Members

        #region IChildSimulationObject<IBusConnector> Members

        public IBusConnector Parent => parent;

        /// <summary>
        /// The casts require every child to be the concrete EthVLanInterface or EthIPConfiguration
        /// class; any other implementation of those interfaces throws InvalidCastException. A null
        /// newParent is passed down to the children the same way.
        /// </summary>
        internal void SetParent(IBusConnector newParent)
        {
            parent = newParent;
            foreach (var item in VLanInterfaces)
            {
                ((EthVLanInterface)item).SetParent(parent);
            }
            foreach (var item in IPConfigurations)
            {
                ((EthIPConfiguration)item).SetParent(parent);
            }
        }

        #endregion IChildSimulationObject<IBusConnector> Members

        public EthNetworkInterface()
        {
            // MacAddress starts as an empty array instead of null.
            MacAddress = new byte[0];
            vLanInterfaces = new ReadOnlyObjectCollection<IEthVLanInterface>();
            ipConfigurations = new ReadOnlyObjectCollection<IEthIPConfiguration>();
        }
    }
}
