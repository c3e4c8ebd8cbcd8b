using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Communication package services that only the persistence manager may use.
    /// </summary>
    public interface IPmCommunicationPackageServices : ICommunicationPackageServices
    {
        void SetPackageType(CommunicationPackageType packageType);

        ISignalConnection AddSignalConnection(Guid connectionId, IOutSignal source, IInSignal destination);
    }
}
