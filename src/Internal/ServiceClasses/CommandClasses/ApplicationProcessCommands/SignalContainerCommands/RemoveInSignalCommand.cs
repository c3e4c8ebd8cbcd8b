/*
 * Undoable command that takes an InSignal out of a SignalContainer and clears its parent. Undo
 * adds it back to the same container and restores the parent link.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class RemoveInSignalCommand : AbstractRemoveCommand
    {
        public RemoveInSignalCommand(SignalContainer affectedEntity, InSignal toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private InSignal InSignal => (InSignal) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).RemoveInSignal(AffectedObject);
            InSignal.SetParent(null);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).AddInSignal(AffectedObject);
            // Undo links the signal to the container passed at construction. If the signal had
            // been in a different container, undo puts it into this one instead.
            InSignal.SetParent((SignalContainer) AffectedContainer);
        }
    }
}
