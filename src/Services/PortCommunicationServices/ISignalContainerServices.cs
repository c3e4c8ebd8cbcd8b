using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to add or remove the signals and signal groups of a signal container.
    /// </summary>
    public interface ISignalContainerServices : INamedEntityServices
    {
        void AddInSignal(IInSignal inSignal);

        void RemoveInSignal(IInSignal inSignal);

        void AddOutSignal(IOutSignal outSignal);

        void RemoveOutSignal(IOutSignal outSignal);

        void AddSignalGroup(ISignalGroup signalGroup);

        void RemoveSignalGroup(ISignalGroup signalGroup);
    }
}
