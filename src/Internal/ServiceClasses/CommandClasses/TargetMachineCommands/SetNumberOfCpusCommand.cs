using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands
{
    /// <summary>
    /// Command for setting the TargetMachine NumberOfCpus
    /// </summary>
    internal class SetNumberOfCpusCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetNumberOfCpusCommand" /> class.
        /// </summary>
        /// <param name="affectedObject">The affected entity</param>
        /// <param name="numberOfCpus">The TargetMachine numberOfCpus</param>
        public SetNumberOfCpusCommand(TargetMachine affectedObject, ushort numberOfCpus)
            : base(affectedObject)
        {
            this.numberOfCpus = numberOfCpus;
            // The core count is a ushort, range 0 to 65535. Zero is not rejected here.
            this.oldNumberOfCpus = affectedObject.NumberOfCpuCores;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            ((TargetMachine)this.AffectedObject).NumberOfCpuCores = this.numberOfCpus;
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            ((TargetMachine)this.AffectedObject).NumberOfCpuCores = this.oldNumberOfCpus;
        }

        // --------------------------------------------------- Fields  ----------------------------------------------

        private readonly ushort oldNumberOfCpus;
        private readonly ushort numberOfCpus;
    }
}
