using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands
{
    /// <summary>
    /// Command for setting the TargetMachineFileReferences at <see cref="TargetMachine"/>
    /// </summary>
    internal class SetTargetMachineFileReferencesCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTargetMachineFileReferencesCommand" /> class.
        /// </summary>
        /// <param name="affectedObject">The affected entity</param>
        /// <param name="fileReferences">The <see cref="TargetMachineFileReferences"/></param>
        public SetTargetMachineFileReferencesCommand(TargetMachine affectedObject, TargetMachineFileReferences fileReferences)
            : base(affectedObject)
        {
            this.fileReferences = fileReferences;
            // The cast assumes the current file references are a TargetMachineFileReferences; null
            // is allowed.
            this.oldFileReferences = (TargetMachineFileReferences)affectedObject.FileReferences;
        }

        // --------------------------------------------------- Properties ----------------------------------------------

        // Gets the TargetMachine object
        private TargetMachine TargetMachine => (TargetMachine)this.AffectedObject;

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            // Here the assignment happens before the parents are swapped, the opposite order to
            // the metadata and source-container commands.
            this.TargetMachine.FileReferences = this.fileReferences;
            this.oldFileReferences?.SetParent(null);
            this.fileReferences?.SetParent(this.TargetMachine);
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            // Undo restores the old object, detaches the new one, then restores the old parent link.
            this.TargetMachine.FileReferences = this.oldFileReferences;
            this.fileReferences?.SetParent(null);
            this.oldFileReferences?.SetParent(this.TargetMachine);
        }

        // --------------------------------------------------- Fields  ----------------------------------------------
        private readonly TargetMachineFileReferences fileReferences;
        private readonly TargetMachineFileReferences oldFileReferences;
    }
}
