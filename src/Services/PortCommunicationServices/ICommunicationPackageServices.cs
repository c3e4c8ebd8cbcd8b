using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to change a communication package and its signal connections.
    /// </summary>
    public interface ICommunicationPackageServices : INamedEntityServices
    {
        void SetProtocol(CommunicationProtocol protocol);

        void RemoveSignalConnection(ISignalConnection connection);
    }
}
