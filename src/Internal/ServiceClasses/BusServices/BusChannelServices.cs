using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusChannelCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;

/// <summary>
/// Implementation of <see cref="IBusChannelServices"/>.
/// </summary>
internal class BusChannelServices : NamedEntityServices, IBusChannelServices
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BusChannelServices" /> class.
    /// </summary>
    /// <param name="busChannel">The <see cref="BusChannel"/> to be serviced.</param>
    /// <param name="currentTransaction">The current transaction.</param>
    public BusChannelServices(BusChannel busChannel, Transaction currentTransaction)
        : base(busChannel, currentTransaction)
    {
    }

    /// <summary>
    /// Gets the serviced object as <see cref="BusChannel"/>.
    /// </summary>
    private BusChannel BusChannel => (BusChannel)ServicedObject;

    /// <inheritdoc />
    public void SetBusProtocol(BusProtocol protocol)
    {
        // Setting the current protocol again is a no-op and creates no command, so no empty undo
        // step enters the transaction.
        if (BusChannel.Protocol != protocol)
        {
            var sbpCommand = new SetBusChannelProtocolCommand(BusChannel, protocol);
            sbpCommand.Execute(CurrentTransaction);
        }
    }
}
