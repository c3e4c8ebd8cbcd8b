/*
 * Removes a simulator extension from its executable application as an undoable command, using the
 * same bus connector and signal connection steps as the application process removal. The
 * constructor queues commands in PreCommands that clear connected bus connectors and delete every
 * signal connection on the extension's in- and out-signals. Execute and undo move the extension
 * out of and back into the application's list, together with its parent link. There is no Dispose
 * override, so nothing is destroyed and no working directory is deleted here.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Remove a simulator extension.
    /// </summary>
    internal class RemoveSimulatorExtensionCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveSimulatorExtensionCommand"/> class
        /// </summary>
        /// <param name="affectedEntity">The parent of <paramref name="toBeRemovedObject"/></param>
        /// <param name="toBeRemovedObject">The object affected from the remove-command.</param>
        public RemoveSimulatorExtensionCommand(ExecutableApplication affectedEntity, SimulatorExtension toBeRemovedObject) : base(affectedEntity, toBeRemovedObject)
        {
            // Both objects are kept in public settable properties. InternalExecute and
            // InternalUndo read these properties rather than AffectedObject, so reassigning either
            // one redirects later calls.
            ExecutableApplication = affectedEntity;
            CoSimulationServer = toBeRemovedObject;

            // Only connectors that currently hold a channel reference get a reset command.
            foreach (var busConnector in toBeRemovedObject.BusConnectors)
            {
                if (busConnector.ChannelReference.HasValue)
                {
                    var command = new SetBusConnectorReferenceCommand((BusConnector)busConnector, null);
                    PreCommands.Add(command);
                }
            }

            foreach (var inSignal in toBeRemovedObject.GetInSignalsRecursively())
            {
                // A null connection means there is nothing to delete for that in-signal.
                if (inSignal.SignalConnectionReference.HasValue)
                {
                    var pc = new DeletePortConnectionCommand((SignalConnection)inSignal.SignalConnectionReference.Value);
                    PreCommands.Add(pc);
                }
            }

            foreach (var outSignal in toBeRemovedObject.GetOutSignalsRecursively())
            {
                // Each fan-out connection of the out-signal is deleted by its own command. An
                // out-signal with none adds nothing.
                foreach (var signalConnectionReference in outSignal.SignalConnectionReferences)
                {
                    var pc = new DeletePortConnectionCommand((SignalConnection)signalConnectionReference);
                    PreCommands.Add(pc);
                }
            }
        }

        /// <summary>
        /// Gets or sets the simulator extension.
        /// </summary>
        public SimulatorExtension CoSimulationServer { get; set; }

        /// <summary>
        /// Gets or sets the executable application.
        /// </summary>
        public ExecutableApplication ExecutableApplication { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            // Here the application drops the extension before the parent link is cleared, the
            // reverse of the application process removal order. Undo likewise re-adds the
            // extension before setting its parent.
            ExecutableApplication.RemoveSimulatorExtension(CoSimulationServer);
            CoSimulationServer.SetParent(null);
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            ExecutableApplication.AddSimulatorExtension(CoSimulationServer);
            CoSimulationServer.SetParent(ExecutableApplication);
        }
    }
}
