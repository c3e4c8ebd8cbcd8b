/*
 * Detaches a BusConnector from the application process or target machine that holds it, as an
 * undoable command. When the connector still has a channel reference, the constructor adds a
 * SetBusConnectorReferenceCommand with a null reference to PreCommands. Execute removes the
 * connector from its owner and then clears its parent. Undo re-adds it and points its parent back
 * at the owner.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands
{
    internal class RemoveBusConnectorCommand : AbstractRemoveCommand
    {
        private readonly IBusConnectedObject busConnectedObject;

        public RemoveBusConnectorCommand(IBusConnectedObject busConnectedObject, BusConnector busConnector)
            : base((SimulationEntity) busConnectedObject, busConnector)
        {
            this.busConnectedObject = busConnectedObject;
            IsApplicationProcess = busConnectedObject is IApplicationProcess;

            if (busConnector.ChannelReference.HasValue)
            {
                var setRef = new SetBusConnectorReferenceCommand(busConnector, null);
                PreCommands.Add(setRef);
            }
        }

        /// <summary>
        /// Set in the constructor from whether the owner implements IApplicationProcess. When it is
        /// false, the owner is cast to TargetMachine, so a value that does not match the owner
        /// makes those casts throw.
        /// </summary>
        public bool IsApplicationProcess { get; set; }

        private BusConnector BusConnector => (BusConnector) AffectedObject;

        protected override void InternalExecute()
        {
            if (IsApplicationProcess)
            {
                ((ApplicationProcess) busConnectedObject).RemoveBusConnector(BusConnector);
            }
            else
            {
                ((TargetMachine) busConnectedObject).RemoveBusConnector(BusConnector);
            }

            BusConnector.SetParent(null);
        }

        protected override void InternalUndo()
        {
            if (IsApplicationProcess)
            {
                ((ApplicationProcess) busConnectedObject).AddBusConnector(BusConnector);
            }
            else
            {
                ((TargetMachine) busConnectedObject).AddBusConnector(BusConnector);
            }

            // Re-adding comes before restoring the parent, the reverse of execute's order.
            BusConnector.SetParent(busConnectedObject);
        }
    }
}
