/*
 * Settings for a raw Ethernet connector: four flags that switch checksum offloading for IPv4,
 * ICMP, TCP and UDP, and a MAC address that the constructor starts as an empty array instead of
 * null.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class EthRawConnectorSettings : EthBusConnectorSettings, IEthRawConnectorSettings
    {
        #region IEthRawConnectorSettings Members

        public virtual bool EnableOffloadChecksumIPv4 { get; set; }

        public virtual bool EnableOffloadChecksumICMP { get; set; }

        public virtual bool EnableOffloadChecksumTCP { get; set; }

        public virtual bool EnableOffloadChecksumUDP { get; set; }

        public virtual byte[] MacAddress { get; set; }

        #endregion IEthRawConnectorSettings Members

        public EthRawConnectorSettings()
        {
            MacAddress = new byte[0];
        }
    }
}
