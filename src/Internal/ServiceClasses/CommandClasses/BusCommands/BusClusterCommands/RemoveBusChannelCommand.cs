/*
 * Removes a channel from a bus cluster as an undoable command. The constructor first queues one
 * SetBusConnectorReferenceCommand for each connector currently linked to the channel, each with a
 * null target, so those connectors drop their channel reference. Execute clears the channel's
 * parent and takes it out of the cluster's channel collection; undo restores both.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
{
    internal class RemoveBusChannelCommand : AbstractRemoveCommand
    {
        #region Constructors

        public RemoveBusChannelCommand(
            BusCluster busCluster,
            BusChannel busChannel
        ) : base(busCluster, busChannel)
        {
            this.busCluster = busCluster;
            // The connector list is walked once, at construction. A channel with no connectors
            // adds no pre-commands, and connectors linked afterwards are not covered.
            foreach (BusConnector connector in BusChannel.ConnectorReferences)
            {
                SetBusConnectorReferenceCommand connectorCommand = new SetBusConnectorReferenceCommand(connector, null);
                PreCommands.Add(connectorCommand);
            }
        }

        #endregion

        #region Properties

        private BusChannel BusChannel => (BusChannel)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // The cluster's Channels is cast to the mutable collection type to remove the channel;
            // the cast throws if the collection is of another type.
            BusChannel.SetParent(null);
            ((ReadOnlyNamedEntityCollection<IBusChannel>)busCluster.Channels).Remove(BusChannel);
        }

        protected override void InternalUndo()
        {
            BusChannel.SetParent(busCluster);
            ((ReadOnlyNamedEntityCollection<IBusChannel>)busCluster.Channels).Add(BusChannel);
        }

        #endregion

        #region Fields

        private readonly BusCluster busCluster;

        #endregion
    } // class RemoveBusChannelCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
