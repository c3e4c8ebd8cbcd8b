using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to connect, disconnect or move the connection between an out-signal and an in-signal.
    /// </summary>
    public interface ISignalConnectionServices
    {
        ISignalConnection Connect();

        void Disconnect();

        void MoveTo(ICommunicationPackage newContainer);
    }
}
