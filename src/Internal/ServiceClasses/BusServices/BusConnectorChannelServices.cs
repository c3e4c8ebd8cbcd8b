/*
 * Connects or disconnects one bus connector and one bus channel by running undoable reference
 * commands on the current transaction. Connect goes ahead only when the connector and the channel
 * have the same non-null grandparent. Otherwise it submits an invalid-connection message and
 * changes nothing. Disconnect clears the connector's reference only when it points to this exact
 * channel, and reports invalid service usage otherwise. The base class receives the channel as its
 * serviced object.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;

/// <summary>
/// Implementation of <see cref="IBusConnectorChannelServices"/>.
/// </summary>
internal class BusConnectorChannelServices : ServicesBase, IBusConnectorChannelServices
{
    /// <summary>
    /// The channel to connect or disconnect. It is also the serviced object handed to the base
    /// class.
    /// </summary>
    private readonly BusChannel channel;
    private readonly BusConnector connector;

    /// <summary>
    /// Initializes a new instance of the <see cref="BusConnectorChannelServices" /> class.
    /// </summary>
    /// <param name="connector">The <see cref="BusConnector"/>.</param>
    /// <param name="channel">The <see cref="BusChannel"/>.</param>
    /// <param name="currentTransaction">The current transaction.</param>
    public BusConnectorChannelServices(BusConnector connector, BusChannel channel, Transaction currentTransaction)
        : base(channel, currentTransaction)
    {
        this.connector = connector;
        this.channel = channel;
    }

    /// <inheritdoc />
    public void Connect()
    {
        // For example, if the connector's grandparent and the channel's grandparent are the same
        // object X, the connection is allowed. The explicit null checks stop two objects without a
        // grandparent from matching through null == null.
        if (connector.Parent?.Parent != null && channel.Parent?.Parent != null && channel.Parent?.Parent == connector.Parent?.Parent)
        {
            // If the connector already references this channel, Connect does nothing and submits
            // no message.
            if (connector.ChannelReference.Value != channel)
            {
                // A reference to a different channel is cleared by its own command before the new
                // one is set, so the transaction records the disconnect and the connect as two
                // separate steps.
                if (connector.ChannelReference.HasValue)
                {
                    var disconnectCommand = new SetBusConnectorReferenceCommand(connector, null);
                    disconnectCommand.Execute(CurrentTransaction);
                }

                var connectCommand = new SetBusConnectorReferenceCommand(connector, channel);
                connectCommand.Execute(CurrentTransaction);
            }
        }
        else
        {
            VeosMessageForwarder.Default.Submit(new Messages.InvalidBusConnectionMessage(connector.Name, channel.Name));
        }
    }

    /// <inheritdoc />
    public void Disconnect()
    {
        // An unconnected connector, or one linked to another channel, falls to the else branch and
        // its reference is left as it was.
        if (connector.ChannelReference.HasValue && connector.ChannelReference.Value == channel)
        {
            var disconnectCommand = new SetBusConnectorReferenceCommand(connector, null);
            disconnectCommand.Execute(CurrentTransaction);
        }
        else
        {
            VeosMessageForwarder.Default.Submit(new Messages.InvalidServiceUsage(
                nameof(BusConnectorChannelServices) + "." + nameof(IBusConnectorChannelServices.Disconnect)));
        }
    }
}
