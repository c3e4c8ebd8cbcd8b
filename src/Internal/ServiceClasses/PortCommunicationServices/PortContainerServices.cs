/*
 * Adds and removes ports and port groups on the serviced port container, making each change
 * through a command executed in the current transaction. Every method checks its argument for
 * null, then looks up the item's Id in the matching container collection. Adding goes ahead only
 * when the Id is absent, and removing only when it is present. In the other case an
 * InvalidItemIdInCollection message naming the collection is submitted and nothing changes.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
    internal class PortContainerServices : NamedEntityServices, IPortContainerServices
    {
        public PortContainerServices(IPortContainer simulationEntity,
                                     Transaction currentTransaction)
            : base(simulationEntity, currentTransaction)
        {

        }

        /// <summary>
        /// ServicedObject is the entity passed to the constructor, so it is always an
        /// IPortContainer here.
        /// </summary>
        private IPortContainer PortContainer => (IPortContainer)this.ServicedObject;

        #region IPortContainerServices Members

        public void AddPortGroup(IPortGroup portGroup)
        {
            ServiceProvider.CheckNull(portGroup);
            // Duplicates are detected by Id, not by reference, so a different port group object
            // that reuses an existing Id is rejected.
            if (!this.PortContainer.PortGroups.Contains(portGroup.Id))
            {
                // The cast to the concrete PortGroup means an argument of any other IPortGroup
                // implementation throws InvalidCastException.
                var command = new AddPortGroupCommand(this.PortContainer, (PortGroup)portGroup);
                command.Execute(this.CurrentTransaction);
            }
            else
            {
                // Reporting through the message forwarder instead of throwing lets the caller
                // continue, with the container left unchanged.
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(portGroup.Id.ToString(), "IPortContainer.PortGroups"));
            }
        }

        public void AddPort(IPort port)
        {
            ServiceProvider.CheckNull(port);
            // Same Id-based duplicate check as for port groups, applied to the Ports collection.
            if (!this.PortContainer.Ports.Contains(port.Id))
            {
                var command = new AddPortCommand(this.PortContainer, (Port)port);
                command.Execute(this.CurrentTransaction);
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(port.Id.ToString(), "IPortContainer.Ports"));
            }
        }

        public void RemovePortGroup(IPortGroup portGroup)
        {
            ServiceProvider.CheckNull(portGroup);
            // Only an item whose Id is already in the container can be removed; otherwise a
            // message is submitted.
            if (this.PortContainer.PortGroups.Contains(portGroup.Id))
            {
                var command = new RemovePortGroupCommand(this.PortContainer, (PortGroup)portGroup);
                command.Execute(this.CurrentTransaction);
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(portGroup.Id.ToString(), "IPortContainer.PortGroups"));
            }
        }

        public void RemovePort(IPort port)
        {
            ServiceProvider.CheckNull(port);
            // The port is found by Id, so the removal command receives the caller's object, cast
            // to Port, not the stored instance.
            if (this.PortContainer.Ports.Contains(port.Id))
            {
                var command = new RemovePortCommand(this.PortContainer, (Port)port);
                command.Execute(this.CurrentTransaction);
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(port.Id.ToString(), "IPortContainer.Ports"));
            }
        }

        #endregion
    }
}
