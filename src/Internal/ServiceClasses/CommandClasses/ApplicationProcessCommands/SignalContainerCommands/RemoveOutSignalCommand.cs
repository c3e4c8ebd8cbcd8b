/*
 * Undoable command that takes an OutSignal out of a SignalContainer and clears its parent. Undo
 * adds it back to the same container and restores the parent link.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class RemoveOutSignalCommand : AbstractRemoveCommand
    {
        public RemoveOutSignalCommand(SignalContainer affectedEntity, OutSignal toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private OutSignal OutSignal => (OutSignal) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).RemoveOutSignal(AffectedObject);
            OutSignal.SetParent(null);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).AddOutSignal(AffectedObject);
            // Undo links the signal to the container passed at construction. If the signal had
            // been in a different container, undo puts it into this one instead.
            OutSignal.SetParent((SignalContainer) AffectedContainer);
        }
    }
}
