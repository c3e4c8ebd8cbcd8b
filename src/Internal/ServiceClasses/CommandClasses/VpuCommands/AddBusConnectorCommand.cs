/*
 * Adds a bus connector to a container and reverses the add on undo. The container must also be a
 * SimulationEntity, since the constructor casts it for the base class. Execute and undo pick the
 * concrete container type with the same three-way switch and call its add or remove method. They
 * then set or clear the connector's parent, so the container's list and the connector's parent
 * link change together.
 */
using System;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command class to add a bus connector to a vpu
    /// </summary>
    internal class AddBusConnectorCommand : AbstractAddCommand
    {
        // ------------------------------------------------ Constructor ------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="AddBusConnectorCommand" /> class.
        /// </summary>
        /// <param name="affectedContainer">The affected vpu.</param>
        /// <param name="toBeAddedObject">Added BusConnector.</param>
        public AddBusConnectorCommand(IBusConnectorContainer affectedContainer, BusConnector toBeAddedObject)
            : base((SimulationEntity)affectedContainer, toBeAddedObject)
        {
            // Kept as the interface type so the switches below can match it against the concrete
            // container classes; the base class receives the same object cast to SimulationEntity.
            this.BusConnectorContainer = affectedContainer;
            // Both properties have public setters and are read at execute and undo time, so
            // changing them between the two calls makes undo act on different objects than execute
            // did.
            this.BusConnector = toBeAddedObject;
        }

        // --------------------------------------------------- Properties ----------------------------------------------

        // Flag to check if ApplicationProcess update is being performed.
        public bool IsApplicationProcess { get; set; }

        // Gets or sets the BusConnector.
        public BusConnector BusConnector { get; set; }

        // Gets or sets the BusConnectorContainer.
        public IBusConnectorContainer BusConnectorContainer { get; set; }

        // ------------------------------------------------- Public method ----------------------------------------------
        /// <summary>
        /// Executes the command
        /// </summary>
        protected override void InternalExecute()
        {
            // Only ApplicationProcess, TargetMachine and SimulatorExtension are handled; any other
            // container type throws before the connector's parent is touched.
            switch (this.BusConnectorContainer)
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
                    throw new ArgumentOutOfRangeException(nameof(this.BusConnectorContainer), this.BusConnectorContainer.GetType().Name);
            }

            // The parent is set only after the container accepted the connector, so a throw in the
            // switch leaves the connector's parent unchanged.
            this.BusConnector.SetParent(this.BusConnectorContainer);
        }


        /// <summary>
        /// Undoes the command
        /// </summary>
        protected override void InternalUndo()
        {
            switch (this.BusConnectorContainer)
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
                    throw new ArgumentOutOfRangeException(nameof(this.BusConnectorContainer), this.BusConnectorContainer.GetType().Name);
            }

            // Undo mirrors execute: it removes the connector from the container first, then clears
            // the parent, leaving the connector with no parent rather than any parent it had
            // before the add.
            this.BusConnector.SetParent(null);
        }
    }
}
