using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CoSimCommands
{
    /// <summary>
    /// command to set the step size of the requested object
    /// </summary>
    internal class SetStepSizeCommand : AbstractCommand
    {
        /// <summary>
        /// <see cref="SimulatorExtension.StepSize"/>
        /// </summary>
        private readonly double? stepSize;

        /// <summary>
        /// current value stored to allow undo operation
        /// </summary>
        private readonly double? oldStepSize;

        /// <summary>
        /// default ctor used for initialization
        /// </summary>
        /// <param name="affectedObject">object whose stepSize is to be modified</param>
        /// <param name="stepSize">new stepSize</param>
        public SetStepSizeCommand(SimulatorExtension affectedObject, double? stepSize) : base(affectedObject)
        {
            // The old value is read here, so undo returns to the step size at construction time;
            // null is a valid value for both.
            this.stepSize = stepSize;
            // Snapshot taken before execute; executing twice still undoes to this value.
            this.oldStepSize = affectedObject.StepSize;
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            ((SimulatorExtension)AffectedObject).StepSize = stepSize;
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            ((SimulatorExtension)AffectedObject).StepSize = oldStepSize;
        }
    }
}
