/*
 * Adds and removes bus connectors on a bus connector container; ApplicationProcessServices uses it
 * for its bus connector calls. Membership is decided by connector Id, not by object identity.
 * Adding an Id that is already present, or removing one that is absent, submits an
 * InvalidItemIdInCollection message. That message names the Id and the BusConnectors collection,
 * and the call returns without executing a command or throwing.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;

internal class BusConnectorContainerServices : ServicesBase
{
    #region == Constructor ==

    public BusConnectorContainerServices(IBusConnectorContainer simulationObject,
                                         Transaction currentTransaction)
        : base(simulationObject, currentTransaction)
    {
    }

    #endregion

    #region == Private Content ==

    private IBusConnectorContainer BusConnectorContainer
    {
        get
        {
            return (IBusConnectorContainer) ServicedObject;
        }
    }

    #endregion

    #region == Non Public Interface ==

    public void AddBusConnector(IBusConnector busConnector)
    {
        // The container is read once here for the checks; the command below reads the property
        // again and gets the same object.
        var busConnectorContainer = this.BusConnectorContainer;
        ServiceProvider.CheckNull(busConnector);

        ServiceProvider.CheckNull(busConnectorContainer);
        // For example, if a connector with Id 5 is already in the container, adding another object
        // with Id 5 is reported and ignored, even when it is a different instance.
        if (busConnectorContainer.BusConnectors.Contains(busConnector.Id))
        {
            VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(busConnector.Id.ToString(),
                                                         "BusConnectors"));
            return;
        }

        // The command receives the concrete BusConnector type, so the interface argument is
        // converted with as.
        var command = new AddBusConnectorCommand(this.BusConnectorContainer,
                                                 busConnector as BusConnector);
        command.Execute(this.CurrentTransaction);
    }

    public void RemoveBusConnector(IBusConnector busConnector)
    {
        var busConnectorContainer = this.BusConnectorContainer;
        ServiceProvider.CheckNull(busConnector);

        ServiceProvider.CheckNull(busConnectorContainer);
        // This is the mirror check for removal: an Id that is not in the container is reported
        // instead of removed.
        if (!busConnectorContainer.BusConnectors.Contains(busConnector.Id))
        {
            VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(busConnector.Id.ToString(),
                                                         "BusConnectors"));
            return;
        }

        var command = new RemoveBusConnectorCommand(this.BusConnectorContainer,
                                                    busConnector as BusConnector);
        command.Execute(this.CurrentTransaction);
    }

    #endregion
}
