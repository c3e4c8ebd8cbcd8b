using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Remove a target machine.
    /// </summary>
    internal class RemoveTargetMachineCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// File references of the removed target machine
        /// </summary>
        private TargetMachineFileReferences fileReferences;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveTargetMachineCommand"/> class
        /// </summary>
        /// <param name="affectedEntity">The parent of <paramref name="toBeRemovedObject"/></param>
        /// <param name="toBeRemovedObject">The object affected from the remove-command.</param>
        public RemoveTargetMachineCommand(ExecutableApplication affectedEntity, TargetMachine toBeRemovedObject) : base(affectedEntity, toBeRemovedObject)
        {
            // Only bus links are cut for a target machine. No signal connections are removed here.
            ExecutableApplication = affectedEntity;
            TargetMachine = toBeRemovedObject;

            // Connectors without a channel reference are skipped.
            foreach (var busConnector in toBeRemovedObject.BusConnectors)
            {
                if (busConnector.ChannelReference.HasValue)
                {
                    var command = new SetBusConnectorReferenceCommand((BusConnector)busConnector, null);
                    PreCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Gets or sets the target machine.
        /// </summary>
        public TargetMachine TargetMachine { get; set; }

        /// <summary>
        /// Gets or sets the executable application.
        /// </summary>
        public ExecutableApplication ExecutableApplication { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            ExecutableApplication.RemoveTargetMachine(TargetMachine);
            TargetMachine.SetParent(null);
            // The file references are captured when the command executes, for use in Dispose.
            fileReferences = (TargetMachineFileReferences)TargetMachine.FileReferences;
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            ExecutableApplication.AddTargetMachine(TargetMachine);
            TargetMachine.SetParent(ExecutableApplication);
        }

        /// <summary>
        /// Clean up the deleted object.
        /// </summary>
        public override void Dispose()
        {
            // Cleanup runs only while the removal is in effect. An undone command leaves the
            // machine and its folder intact.
            if ((CurrentStatus == CommandCurrentStatus.Redone) || (CurrentStatus == CommandCurrentStatus.Executed))
            {
                TargetMachine.Destroy();

                // A missing reference, a null path or a folder that does not exist each skip the
                // delete. When the delete does run, it is recursive.
                if (fileReferences?.WorkingDirectory != null)
                {
                    var workingDirectory = new DirectoryAccess(fileReferences.WorkingDirectory);
                    if (workingDirectory.Exists)
                    {
                        workingDirectory.Delete(true);
                    }
                }
            }

            // The base dispose always runs.
            base.Dispose();
        }
    }
}
