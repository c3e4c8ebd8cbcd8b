/*
 * Adds and removes ports and port groups on a port container, and each accepted change becomes a
 * command run on the transaction supplied at construction. Membership is decided by Id, not by
 * object identity: an add requires the Id to be absent and a remove requires it to be present. A
 * request that fails this test runs no command and instead submits an InvalidItemIdInCollection
 * message naming the Id and the collection, so the container is left as it was.
 */
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices
{
    /// <summary>
    /// Provides services related to the <see cref="IPortContainer"/> interface.
    /// </summary>
    internal class PortContainerServices : NamedEntityServices, IPortContainerServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PortContainerServices"/> class.
        /// </summary>
        /// <param name="simulationEntity">The serviced <see cref="IPortContainer"/> object.</param>
        /// <param name="currentTransaction">The initiating transaction.</param>
        public PortContainerServices(IPortContainer simulationEntity, Transaction currentTransaction)
            : base(simulationEntity, currentTransaction)
        {
        }

        /// <summary>
        /// Downcast to the concrete PortContainer so its PortGroups and Ports collections and the
        /// command constructors can be reached; a different IPortContainer class throws
        /// InvalidCastException here.
        /// </summary>
        private PortContainer PortContainer => (PortContainer)ServicedObject;

        /// <inheritdoc/>
        public void AddPortGroup(IPortGroup portGroup)
        {
            ServiceProvider.CheckNull(portGroup);
            // Example: if a group with Id 7 is already held, passing another object with Id 7 goes
            // to the message branch instead of adding a second entry.
            if (!PortContainer.PortGroups.Contains(portGroup.Id))
            {
                // The argument is cast to PortGroup because the command takes the concrete type.
                var command = new AddPortGroupCommand(PortContainer, (PortGroup)portGroup);
                command.Execute(CurrentTransaction);
            }
            else
            {
                // On a duplicate add the report goes to the default message forwarder and the
                // method returns with no change made.
                var message = new InvalidItemIdInCollection(portGroup.Id.ToString(), "IPortContainer.PortGroups");
                VeosMessageForwarder.Default.Submit(message);
            }
        }

        /// <inheritdoc/>
        public void AddPort(IPort port)
        {
            ServiceProvider.CheckNull(port);
            if (!PortContainer.Ports.Contains(port.Id))
            {
                var command = new AddPortCommand(PortContainer, (Port)port);
                command.Execute(CurrentTransaction);
            }
            else
            {
                var message = new InvalidItemIdInCollection(port.Id.ToString(), "IPortContainer.Ports");
                VeosMessageForwarder.Default.Submit(message);
            }
        }

        /// <inheritdoc/>
        public void RemovePortGroup(IPortGroup portGroup)
        {
            ServiceProvider.CheckNull(portGroup);
            // Removal mirrors addition: an Id not in PortGroups is reported instead of removed.
            if (PortContainer.PortGroups.Contains(portGroup.Id))
            {
                var command = new RemovePortGroupCommand(PortContainer, (PortGroup)portGroup);
                command.Execute(CurrentTransaction);
            }
            else
            {
                var message = new InvalidItemIdInCollection(portGroup.Id.ToString(), "IPortContainer.PortGroups");
                VeosMessageForwarder.Default.Submit(message);
            }
        }

        /// <inheritdoc/>
        public void RemovePort(IPort port)
        {
            ServiceProvider.CheckNull(port);
            // Ports are looked up by Id the same way, so removing an object whose Id the container
            // does not hold is reported and nothing is removed.
            if (PortContainer.Ports.Contains(port.Id))
            {
                var command = new RemovePortCommand(PortContainer, (Port)port);
                command.Execute(CurrentTransaction);
            }
            else
            {
                var message = new InvalidItemIdInCollection(port.Id.ToString(), "IPortContainer.Ports");
                VeosMessageForwarder.Default.Submit(message);
            }
        }
    }
}
