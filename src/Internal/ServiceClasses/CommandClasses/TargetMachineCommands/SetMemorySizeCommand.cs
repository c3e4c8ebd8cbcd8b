using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands
{
    /// <summary>
    /// Command for setting the TargetMachineMemorySize
    /// </summary>
    internal class SetMemorySizeCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMemorySizeCommand" /> class.
        /// </summary>
        /// <param name="affectedObject">The affected entity</param>
        /// <param name="memorySize">The TargetMachine memorySize</param>
        public SetMemorySizeCommand(TargetMachine affectedObject, uint memorySize)
            : base(affectedObject)
        {
            this.memorySize = memorySize;
            // The value is an unsigned 32-bit number, so negative sizes cannot be expressed. No
            // range check is made here.
            this.oldMemorySize = affectedObject.MemorySize;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            ((TargetMachine)this.AffectedObject).MemorySize = this.memorySize;
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            ((TargetMachine)this.AffectedObject).MemorySize = this.oldMemorySize;
        }

        // --------------------------------------------------- Fields  ----------------------------------------------

        private readonly uint oldMemorySize;
        private readonly uint memorySize;
    }
}
