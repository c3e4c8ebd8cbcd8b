/*
 * Declares the changes a bus connector accepts: protocol, handle id, settings, origin, metadata
 * and data replay, on top of naming and extension services. How it is connected to a channel is
 * handled separately, through IBusConnectorChannelServices.
 */
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.BusServices
{
    /// <summary>
    /// Services to change a bus connector.
    /// </summary>
    public interface IBusConnectorServices : INamedEntityServices, IExtensionProviderServices
    {
        /// <summary>
        /// The metadata value comes from CreateBusConnectorMetaData in the immutable factory.
        /// </summary>
        void SetMetaData(IBusConnectorMetaData metaData);

        void SetBusProtocol(BusProtocol protocol);

        void SetHandleId(uint handleId);

        /// <summary>
        /// The immutable factory has creators for CAN, LIN, FlexRay, idealized and Ethernet
        /// connector settings.
        /// </summary>
        void SetBusConnectorSettings(IBusConnectorSettings busConnectorSettings);

        void SetOrigin(string origin);

        void SetDataReplayEnabled(bool enabled);
    }
}
