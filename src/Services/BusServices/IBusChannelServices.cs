using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.BusServices
{
    /// <summary>
    /// Services to change a bus channel.
    /// </summary>
    public interface IBusChannelServices : INamedEntityServices
    {
        void SetBusProtocol(BusProtocol protocol);
    }
}
