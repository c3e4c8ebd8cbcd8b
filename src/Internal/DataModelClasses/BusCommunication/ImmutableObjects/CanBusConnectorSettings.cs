/*
 * Adds CAN-specific settings, an operation mode and a data-phase baud rate, to the shared
 * connector settings; BusConnector.Initialize creates one in CAN 2.0 mode as its default.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class CanBusConnectorSettings : BusConnectorSettings, ICanBusConnectorSettings
    {
        #region ICanBusConnectorSettings Members

        public virtual CanBusOperationMode OperationMode { get; set; }

        public virtual ulong DataPhaseBaudRate { get; set; }

        #endregion ICanBusConnectorSettings Members
    }
}
