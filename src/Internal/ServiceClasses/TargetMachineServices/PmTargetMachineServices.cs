namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.TargetMachineServices
{
    using torneTec.Veos.Components.Foundation;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
    using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
    using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
    using torneTec.Veos.Libraries.DataModel;

    /// <summary>
    /// Represents the <see cref="IPmTargetMachineServices"/> object.
    /// Contains all services that are needed to control the target machine of a VEOS PM.
    /// </summary>
    internal class PmTargetMachineServices : TargetMachineServices, IPmTargetMachineServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PmTargetMachineServices"/> class.
        /// Constructor for the class with the specified <see cref="ITargetMachine"/>.
        /// </summary>
        /// <param name="simulationEntity"><see cref="ITargetMachine"/> that is used.</param>
        /// <param name="currentTransaction">current transaction.</param>
        public PmTargetMachineServices(ITargetMachine simulationEntity, Transaction currentTransaction)
            : base(simulationEntity, currentTransaction)
        {
        }

        /// <summary>
        /// Sets <c>isReadOnly</c> value for the target machine.
        /// </summary>
        /// <param name="isReadOnly">The value of isReadOnly.</param>
        public void SetIsReadOnly(bool isReadOnly)
        {
            // Records a command only when the value actually changes, so setting the same state
            // twice leaves a single undo step.
            if (this.TargetMachine.IsReadOnly != isReadOnly)
            {
                // The change goes through a command rather than a direct assignment so it becomes
                // part of the current transaction and can be undone.
                SetIsReadOnlyCommand command = new SetIsReadOnlyCommand(this.TargetMachine, isReadOnly);
                command.Execute(this.CurrentTransaction);
            }
        }

        /// <summary>
        /// Sets the description file that is used to create the target machine.
        /// </summary>
        /// <param name="descriptionFile">The file path to the description file.</param>
        public void SetDescriptionFile(IFileReference descriptionFile)
        {
            // Checks
            ServiceProvider.CheckNull(descriptionFile);
            // Binds the reference to the target machine's working directory before the command
            // stores it. This assumes FileReferences is a TargetMachineFileReferences and the
            // argument is a FileReference, and both casts fail otherwise.
            FileReference.Assign2WorkingDirectory(descriptionFile, ((TargetMachineFileReferences)this.TargetMachine.FileReferences).WorkingDirectory);

            // Execute
            SetDescriptionFileCommand command = new SetDescriptionFileCommand(this.TargetMachine, (FileReference)descriptionFile);
            // Unlike SetIsReadOnly, this executes even when the same file is set again, so each
            // call adds a command.
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the version of the target machine.
        /// </summary>
        /// <param name="version">The version of the target machine.</param>
        public void SetVersion(string version)
        {
            // Checks
            ServiceProvider.CheckNull(version);

            // Execute
            SetVersionCommand command = new SetVersionCommand(this.TargetMachine, version);
            // Runs without comparing against the current version, so repeating the same value
            // still records a command. Only null is rejected.
            command.Execute(this.CurrentTransaction);
        }
    }
}
