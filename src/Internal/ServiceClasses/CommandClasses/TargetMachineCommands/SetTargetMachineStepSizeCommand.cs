using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands
{
    /// <summary>
    /// Command for setting the <see cref="ITargetMachine.StepSize"/> of a <see cref="TargetMachine"/>
    /// </summary>
    internal class SetTargetMachineStepSizeCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTargetMachineStepSizeCommand" /> class.
        /// </summary>
        /// <param name="affectedObject">The affected entity</param>
        /// <param name="stepSize"><see cref="ITargetMachine.StepSize"/></param>
        public SetTargetMachineStepSizeCommand(ITargetMachine affectedObject, double stepSize)
            : base(affectedObject)
        {
            this.stepSize = stepSize;
            // The old step size is captured at construction. No positivity or finiteness check is
            // made, so NaN or 0 would be stored as given.
            this.oldStepSize = affectedObject.StepSize;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            ((TargetMachine)this.AffectedObject).StepSize = this.stepSize;
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            ((TargetMachine)this.AffectedObject).StepSize = this.oldStepSize;
        }

        // --------------------------------------------------- Fields  ----------------------------------------------

        private readonly double oldStepSize;
        private readonly double stepSize;
    }
}
