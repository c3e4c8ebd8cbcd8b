/*
 * Adds a bus connector to an application process or target machine as an undoable command, and
 * removes it again on undo. The constructor records the container, the connector and which of the
 * two container kinds it is. Execute and undo then branch on that flag to call the matching
 * concrete type, and each keeps the connector's parent link in step with the container's list.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusConnectedObjectCommands
{
    internal class AddBusConnectorCommand : AbstractAddCommand
    {
        public bool IsApplicationProcess { get; set; }
        public BusConnector BusConnector { get; set; }
        public IBusConnectedObject BusConnectedObject { get; set; }

        public AddBusConnectorCommand(IBusConnectedObject affectedContainer, BusConnector toBeAddedObject)
            : base((SimulationEntity)affectedContainer, toBeAddedObject)
        {
            this.BusConnectedObject = affectedContainer;
            this.BusConnector = toBeAddedObject;
            // Decided once here so execute and undo always take the same branch; any container not
            // implementing IApplicationProcess is cast to TargetMachine.
            this.IsApplicationProcess = affectedContainer is IApplicationProcess;
        }

        protected override void InternalExecute()
        {
            if (IsApplicationProcess)
            {
                ((ApplicationProcess)BusConnectedObject).AddBusConnector(this.BusConnector);
            }
            else
            {
                ((TargetMachine)this.BusConnectedObject).AddBusConnector(BusConnector);
            }
            BusConnector.SetParent(this.BusConnectedObject);
        }

        protected override void InternalUndo()
        {
            if (IsApplicationProcess)
            {
                ((ApplicationProcess)this.BusConnectedObject).RemoveBusConnector(this.BusConnector);
            }
            else
            {
                ((TargetMachine)this.BusConnectedObject).RemoveBusConnector(this.BusConnector);
            }
            // Clears the parent set in execute, so an undone connector points to no container.
            BusConnector.SetParent(null);
        }
    }
}
