/*
 * Describes one IP configuration held by an Ethernet network interface. It stores its type, a net
 * mask kept as a single byte, and an address and router kept as byte arrays, and it links back to
 * the owning bus connector.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class EthIPConfiguration : ImmutableObject, IEthIPConfiguration
    {
        private IBusConnector parent;

        #region IEthIPConfiguration Members

        public virtual EthIpConfigurationType Type { get; set; }

        public virtual byte NetMask { get; set; }

        public virtual byte[] Address { get; set; }

        public virtual byte[] Router { get; set; }

        #endregion IEthIPConfiguration Members

        #region IChildSimulationObject<IBusConnector> Members

        public IBusConnector Parent => parent;

        internal void SetParent(IBusConnector newParent)
        {
            // EthNetworkInterface.SetParent calls this for every configuration it holds, passing
            // down its own connector.
            parent = newParent;
        }

        #endregion IChildSimulationObject<IBusConnector> Members

        public EthIPConfiguration()
        {
            // Address and Router start as empty arrays instead of null, so readers can check
            // Length without a null test.
            Address = new byte[0];
            Router = new byte[0];
        }
    }
}
