/*
 * Abstract layer that adds an Ethernet operation mode to the shared connector settings; the raw
 * and stack Ethernet settings derive from it.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal abstract class EthBusConnectorSettings : BusConnectorSettings, IEthBusConnectorSettings
    {
        #region IEthBusConnectorSettings Members

        public virtual EthOperationMode OperationMode { get; set; }

        #endregion IEthBusConnectorSettings Members
    }
}
