using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusConnectedObjectCommands;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices
{
    /// <summary>
    /// Provides services which are inherited by objects of type <see cref="IBusConnectedObject"/>.
    /// </summary>
    internal class BusConnectedObjectServices : NamedEntityServices, IBusConnectedObjectServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusConnectedObjectServices"/> class.
        /// </summary>
        /// <param name="busConnectedObject">The serviced <see cref="IBusConnectedObject"/> object.</param>
        /// <param name="currentTransaction">The initiating transaction.</param>
        public BusConnectedObjectServices(IBusConnectedObject busConnectedObject, Transaction currentTransaction)
            : base(busConnectedObject, currentTransaction)
        {
        }

        /// <summary>
        /// Gets the serviced <see cref="IBusConnectedObject"/> object.
        /// </summary>
        protected IBusConnectedObject BusConnectedObject => (IBusConnectedObject)ServicedObject;

        /// <inheritdoc/>
        public void SetMetaData(IProcessMetaData metaData)
        {
            // A null argument is rejected before the metadata is compared or cast.
            ServiceProvider.CheckNull(metaData);

            // Reference comparison: the same metadata instance returns without running a command,
            // so the transaction gets no entry for a no-op.
            if (metaData == BusConnectedObject.MetaData)
            {
                return;
            }

            // The cast to the concrete ProcessMetaData throws InvalidCastException for any other
            // IProcessMetaData implementation.
            var command = new SetProcessMetaDataCommand(BusConnectedObject, (ProcessMetaData)metaData);
            command.Execute(CurrentTransaction);
        }

        /// <summary>
        /// Adds the provided <see cref="IBusConnector"/> to the service <see cref="IBusConnectedObject"/>.
        /// </summary>
        /// <param name="busConnector">The <see cref="IBusConnector"/> to add.</param>
        public void AddBusConnector(IBusConnector busConnector)
        {
            ServiceProvider.CheckNull(busConnector);

            // Duplicates are detected by Id, not by reference, so a different object carrying an
            // existing Id is also refused.
            if (!BusConnectedObject.BusConnectors.Contains(busConnector.Id))
            {
                var command = new AddBusConnectorCommand(BusConnectedObject, (BusConnector)busConnector);
                command.Execute(CurrentTransaction);
                return;
            }
            // A duplicate Id is reported as a message instead of an exception, and the collection
            // stays unchanged.
            VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(busConnector.Id.ToString(), "BusConnectors"));
        }

        /// <summary>
        /// Removes the provided <see cref="IBusConnector"/> from the service <see cref="IBusConnectedObject"/>.
        /// </summary>
        /// <param name="busConnector">The <see cref="IBusConnector"/> to remove.</param>
        public void RemoveBusConnector(IBusConnector busConnector)
        {
            ServiceProvider.CheckNull(busConnector);

            // Removing a connector whose Id is absent only reports a message; no command runs.
            if (!BusConnectedObject.BusConnectors.Contains(busConnector.Id))
            {
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(busConnector.Id.ToString(), "BusConnectors"));
                return;
            }
            {
                var command = new RemoveBusConnectorCommand(BusConnectedObject, (BusConnector)busConnector);
                command.Execute(CurrentTransaction);
            }
        }

        /// <summary>
        /// Sets the file system identifier of the service <see cref="IBusConnectedObject"/>.
        /// </summary>
        /// <param name="fileName">The new file system identifier of the serviced <see cref="IFileSystemObject"/>.</param>
        public void SetFileSystemIdentifier(string fileName)
        {
            // An unchanged identifier returns before validation, so an identifier that is already
            // stored is never re-validated.
            if (BusConnectedObject.FileSystemIdentifier != fileName)
            {
                // Validation runs only for a changed value; an invalid one is reported and nothing
                // is written.
                if (!FileSystemHelper.IsValidFileSystemIdentifier(fileName, true))
                {
                    // Null is shown as the text "null" so the message still names the rejected
                    // value.
                    var message = string.Format(Resources.InvalidFileSystemIdentifierString, fileName ?? "null");
                    VeosMessageForwarder.Default.Submit(new ValidationError(message));
                    return;
                }

                var command = new SetBusConnectedObjectFileSystemIdentifierCommand(BusConnectedObject, fileName);
                command.Execute(CurrentTransaction);
            }
        }

        /// <inheritdoc/>
        public void SetSourceContainer(ISourceContainer sourceContainer)
        {
            ServiceProvider.CheckNull(sourceContainer);

            // Unlike SetMetaData, there is no equality check here, so a command runs even when the
            // same container is set again.
            var command = new SetApplicationProcessSourceContainerCommand(BusConnectedObject, (SourceContainer)sourceContainer);
            command.Execute(CurrentTransaction);
        }
    }
}
