/*
 * Sets an application process's simulation denial reason as an undoable command. It keeps the old
 * and new strings, so execute writes the new text and undo writes the old text back.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetApplicationProcessSimulationDenialReasonCommand : AbstractCommand
    {
        #region Constructors

        public SetApplicationProcessSimulationDenialReasonCommand(
            ApplicationProcess applicationProcess,
            string reason
        ) : base(applicationProcess)
        {
            // Stored as passed; null is not replaced, so execute can write null.
            newReason = reason;
            // Captured here rather than in execute, so undo restores the reason that was current
            // when the command was created.
            oldReason = applicationProcess.ApplicationProcessSimulationDenialReason;
        }

        #endregion

        #region Properties

        private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            ApplicationProcess.ApplicationProcessSimulationDenialReason = newReason;
        }

        protected override void InternalUndo()
        {
            ApplicationProcess.ApplicationProcessSimulationDenialReason = oldReason;
        }

        #endregion

        #region Fields

        private readonly string oldReason;
        private readonly string newReason;

        #endregion
    } // class SetApplicationProcessSimulationDenialReasonCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
