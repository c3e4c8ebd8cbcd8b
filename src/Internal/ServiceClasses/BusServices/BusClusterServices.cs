using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Libraries.DataModel;
using VeosCore = torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Components.ModelController.Services.BusServices;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;

using libraries = Libraries.DataModel;

/// <summary>
/// Implementation of <see cref="IBusClusterServices"/>.
/// </summary>
internal class BusClusterServices : NamedEntityServices, IBusClusterServices
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BusClusterServices" /> class.
    /// </summary>
    /// <param name="busCluster">The <see cref="BusCluster"/> to be serviced.</param>
    /// <param name="currentTransaction">The current transaction.</param>
    public BusClusterServices(BusCluster busCluster, Transaction currentTransaction)
        : base(busCluster, currentTransaction)
    {
    }

    /// <summary>
    /// Gets the serviced object as <see cref="BusCluster"/>.
    /// </summary>
    private BusCluster BusCluster => (BusCluster)ServicedObject;

    /// <inheritdoc />
    public void SetBusProtocol(BusProtocol protocol)
    {
        // An unchanged protocol creates no command, so the transaction gets no step for a no-op.
        if (BusCluster.Protocol != protocol)
        {
            var sbpCommand = new SetBusClusterProtocolCommand(BusCluster, protocol);
            sbpCommand.Execute(CurrentTransaction);
        }
    }

    /// <summary>
    /// Adds a bus channel to to bus cluster.
    /// </summary>
    /// <param name="busChannel">The <see cref="IBusChannel"/> instance to add.</param>
    public void AddBusChannel(IBusChannel busChannel)
    {
        // The null check comes before the Id lookup so a null channel is not dereferenced.
        ServiceProvider.CheckNull(busChannel);
        // Membership is tested by channel id. A duplicate add is reported as an invalid id and
        // changes nothing.
        if (!BusCluster.Channels.Contains(busChannel.Id))
        {
            // The cast assumes the channel is the internal BusChannel type.
            var command = new AddBusChannelCommand(BusCluster, (BusChannel)busChannel);
            command.Execute(CurrentTransaction);
        }
        else
        {
            VeosCore.VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(
                busChannel.Id.ToString(), nameof(libraries.IBusCluster) + "." + nameof(libraries.IBusCluster.Channels)));
        }
    }

    /// <summary>
    /// Removes a bus channel from bus cluster.
    /// </summary>
    /// <param name="busChannel">The <see cref="IBusChannel"/> instance to remove.</param>
    public void RemoveBusChannel(IBusChannel busChannel)
    {
        ServiceProvider.CheckNull(busChannel);
        // Removing a channel that is not in the cluster creates no command. It only submits an
        // invalid-id message naming IBusCluster.Channels.
        if (BusCluster.Channels.Contains(busChannel.Id))
        {
            var command = new RemoveBusChannelCommand(BusCluster, (BusChannel)busChannel);
            command.Execute(CurrentTransaction);
        }
        else
        {
            VeosCore.VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(
                busChannel.Id.ToString(), nameof(libraries.IBusCluster) + "." + nameof(libraries.IBusCluster.Channels)));
        }
    }
}
