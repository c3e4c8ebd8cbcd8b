using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.BusServices
{
    /// <summary>
    /// Services to change a bus cluster and its channels.
    /// </summary>
    public interface IBusClusterServices : INamedEntityServices
    {
        void SetBusProtocol(BusProtocol protocol);

        void AddBusChannel(IBusChannel busChannel);

        void RemoveBusChannel(IBusChannel busChannel);
    }
}
