/*
 * Removes a bus connector from its container and puts it back on undo. If the connector has a
 * channel reference, the constructor queues a command that sets that reference to null in the base
 * class's PreCommands list. Execute removes the connector from the concrete container and clears
 * its parent. Undo adds it back and parents it to the same container, using the same three-way
 * type switch as the matching add command.
 */
using System;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command class to remove a bus connector from vpu
    /// </summary>
    internal class RemoveBusConnectorCommand : AbstractRemoveCommand
    {
        // ------------------------------------------------ Constructor ------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBusConnectorCommand" /> class.
        /// </summary>
        /// <param name="vpu">The affected vpu.</param>
        /// <param name="busConnector">Removed object.</param>
        public RemoveBusConnectorCommand(IBusConnectorContainer vpu, BusConnector busConnector)
            : base((SimulationEntity)vpu, busConnector)
        {
            // The container is stored separately because the base class holds the connector as the
            // affected object; the BusConnector property reads it back from there.
            this.busConnectorContainer = vpu;

            // Checked once at construction: a reference set after this point gets no clearing
            // command, and a connector without one gets no extra command at all.
            if (busConnector.ChannelReference != null)
            {
                // The command that sets the reference to null goes into PreCommands rather than
                // being run here, so the constructor itself changes nothing in the model.
                var command = new SetBusConnectorReferenceCommand(busConnector, null);
                this.PreCommands.Add(command);
            }
        }

        // --------------------------------------------------- Properties ----------------------------------------------

        // Flag to check if ApplicationProcess update is being performed.
        public bool IsApplicationProcess { get; set; }

        // Field to hold BusConnectorContainer reference
        private readonly IBusConnectorContainer busConnectorContainer;

        // Gets the bus connector which is to be removed.
        private BusConnector BusConnector => (BusConnector)this.AffectedObject;

        // ------------------------------------------------- Public method ----------------------------------------------
        /// <summary>
        /// Executes the command
        /// </summary>
        protected override void InternalExecute()
        {
            // Any container other than the three handled types throws an
            // ArgumentOutOfRangeException naming its type, before the parent is cleared.
            switch (this.busConnectorContainer)
            {
                case ApplicationProcess applicationProcess:
                    applicationProcess.RemoveBusConnector(this.BusConnector);
                    break;
                case TargetMachine targetMachine:
                    targetMachine.RemoveBusConnector(this.BusConnector);
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.RemoveBusConnector(this.BusConnector);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.busConnectorContainer), this.busConnectorContainer.GetType().Name);
            }

            // Clearing the parent after the container's removal keeps both links in step; undo
            // restores them in the same order, container first, then parent.
            this.BusConnector.SetParent(null);
        }


        /// <summary>
        /// Undoes the command
        /// </summary>
        protected override void InternalUndo()
        {
            switch (this.busConnectorContainer)
            {
                case ApplicationProcess applicationProcess:
                    applicationProcess.AddBusConnector(this.BusConnector);
                    break;
                case TargetMachine targetMachine:
                    targetMachine.AddBusConnector(this.BusConnector);
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.AddBusConnector(this.BusConnector);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.busConnectorContainer), this.busConnectorContainer.GetType().Name);
            }

            // Undo re-parents the connector to the stored container, regardless of any parent it
            // had before the command ran.
            this.BusConnector.SetParent(this.busConnectorContainer);
        }
    }
}
