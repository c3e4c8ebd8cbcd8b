using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to add a target machine to an executable application
    /// </summary>
    internal class AddTargetMachineCommand : AbstractAddCommand
    {
        /// <summary>
        /// <see cref="TargetMachineFileReferences"/> of <see cref="TargetMachine"/> to be removed
        /// </summary>
        private TargetMachineFileReferences fileReferences;

        /// <summary>
        /// Constructor for <see cref="ModelController.Internal.DataModelClasses.TargetMachineObjects.TargetMachine"/>
        /// </summary>
        /// <param name="affectedContainer"><see cref="ExecutableApplication"/> to which <paramref name="toBeAddedObject"/> will be added to</param>
        /// <param name="toBeAddedObject"><see cref="TargetMachine"/> to be added</param>
        public AddTargetMachineCommand(ExecutableApplication affectedContainer, TargetMachine toBeAddedObject) : base(affectedContainer, toBeAddedObject)
        {
            // These properties, not AffectedObject, drive execute, undo and Dispose; replacing
            // them changes what gets removed or destroyed.
            this.ExecutableApplication = affectedContainer;
            this.TargetMachine = toBeAddedObject;
        }

        /// <summary>
        /// Contains a reference of the <see cref="TargetMachine"/> which was inserted via constructor
        /// </summary>
        public TargetMachine TargetMachine { get; set; }

        /// <summary>
        /// Contains a reference of the <see cref="ExecutableApplication"/> which was inserted via constructor
        /// </summary>
        public ExecutableApplication ExecutableApplication { get; set; }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // Adds to the container first, then sets the parent.
            this.ExecutableApplication.AddTargetMachine(this.TargetMachine);
            this.TargetMachine.SetParent(this.ExecutableApplication);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            this.ExecutableApplication.RemoveTargetMachine(this.TargetMachine);
            // File references are captured after removal; a never-executed command leaves them
            // null, so Dispose deletes no folder.
            this.TargetMachine.SetParent(null);

            // store here to prevent a null ref exception if FileReferences was not set yet. In this case not creating folders while executing saves the folder from being deleted
            this.fileReferences = (TargetMachineFileReferences)this.TargetMachine.FileReferences;
        }

        /// <inheritdoc cref="AbstractCommand.Dispose"/>
        public override void Dispose()
        {
            // Only an undone or never-executed command owns the machine; an executed one just runs
            // the base dispose.
            if (CurrentStatus != CommandCurrentStatus.Undone && CurrentStatus != CommandCurrentStatus.NotExecuted)
            {
                base.Dispose();
                return;
            }

            // The machine is destroyed before its working directory is removed.
            this.TargetMachine.Destroy();

            // Delete working directory if it exists
            if ((fileReferences?.WorkingDirectory != null) && (new DirectoryAccess(this.fileReferences.WorkingDirectory).Exists))
            {
                // Recursive delete of the working directory.
                new DirectoryAccess(this.fileReferences.WorkingDirectory).Delete(true);
            }

            base.Dispose();
        }
    }
}
