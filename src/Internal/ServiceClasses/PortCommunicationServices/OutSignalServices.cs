/*
 * Wraps an output signal without adding members of its own, so all of its behaviour comes from
 * SignalServices and the shared transaction.
 */
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;

internal class OutSignalServices : SignalServices, IOutSignalServices
{
    public OutSignalServices(IOutSignal outPort, Transaction currentTransaction) : base(outPort, currentTransaction)
    {
    }
}
