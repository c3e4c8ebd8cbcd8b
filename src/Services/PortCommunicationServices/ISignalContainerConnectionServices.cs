using System.Collections.Generic;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to connect or disconnect the matching signals of two signal or port containers.
    /// </summary>
    public interface ISignalContainerConnectionServices
    {
        IEnumerable<ISignalConnection> Connect();

        void Disconnect(bool inPorts);
    }
}
