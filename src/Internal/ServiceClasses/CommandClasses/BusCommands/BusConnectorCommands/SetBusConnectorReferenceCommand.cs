using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    // although the interface of this function allows multiple references, the UI doesn't allow setting multiple references, hence the flexibility in this command is not yet utilized.
    internal class DummySetBusChannelReferenceCommand : AbstractCommand
    {
        /// <summary>
        /// Does nothing when run; it only names a channel as affected, so running the reference
        /// command also reports that channel as changed.
        /// </summary>
        public DummySetBusChannelReferenceCommand(IBusChannel affectedChannel) : base(affectedChannel)
        {
        }

        protected override void InternalExecute()
        {
        }

        protected override void InternalUndo()
        {
        }

    }
    /// <summary>
    /// The command to set the reference of a <see cref="BusConnector"/> to a <see cref="BusChannel"/>
    /// </summary>
    internal class SetBusConnectorReferenceCommand : AbstractCommand
    {
        #region Constructors
        /// <summary>
        /// Create a new instance of <see cref="SetBusConnectorReferenceCommand"/>
        /// </summary>
        /// <param name="busConnector">The <see cref="BusConnector"/> to set reference to.</param>
        /// <param name="newBusChannel">The <see cref="BusChannel"/> to set reference to.</param>
        public SetBusConnectorReferenceCommand(
            BusConnector busConnector,
            BusChannel newBusChannel
        ) : base(busConnector)
        {
            // A null channel means clearing the reference; otherwise both sides must share the
            // grandparent, the executable application.
            if (newBusChannel != null && busConnector.Parent.Parent != newBusChannel.Parent.Parent)
            {
                throw new ModelControllerException(
                    "The connector and channel must belong to the same executable application to create a reference between them.");
            }
            this.newBusChannel = newBusChannel;
            // Only the first channel reference is used as the previous value for undo.
            oldBusChannel = (BusChannel)busConnector.ChannelReference.Value;

            if (newBusChannel != null)
            {
                // Both the gained and the lost channel get a post-command so each is reported as
                // affected.
                PostCommands.Add(new DummySetBusChannelReferenceCommand(newBusChannel));
            }
            if (oldBusChannel != null)
            {
                PostCommands.Add(new DummySetBusChannelReferenceCommand(oldBusChannel));
            }
        }
        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // The old channel drops the connector before the new link is set, so a connector set
            // to the channel it already references stays listed there.
            oldBusChannel?.RemoveConnectorReference(BusConnector);
            if (newBusChannel != null)
            {
                // The link is kept on both sides: the connector points to the channel and the
                // channel lists the connector.
                BusConnector.SetChannelReference(newBusChannel);
                newBusChannel.AddConnectorReference(BusConnector);
            }
            else
            {
                BusConnector.ResetChannelReference();
            }
        }

        protected override void InternalUndo()
        {
            // Undo takes the connector off the new channel's list first, then restores the old
            // link.
            newBusChannel?.RemoveConnectorReference(BusConnector);
            if (oldBusChannel != null)
            {
                BusConnector.SetChannelReference(oldBusChannel);
                oldBusChannel.AddConnectorReference(BusConnector);
            }
            else
            {
                BusConnector.ResetChannelReference();
            }
        }

        #endregion

        #region Fields

        private readonly BusChannel newBusChannel;
        private readonly BusChannel oldBusChannel;

        #endregion
    } // class SetBusConnectorReferenceCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
