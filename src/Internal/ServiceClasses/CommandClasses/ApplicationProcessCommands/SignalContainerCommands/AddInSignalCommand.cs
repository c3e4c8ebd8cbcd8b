/*
 * Undoable command that puts an InSignal into a SignalContainer and sets that container as the
 * signal's parent. Undo removes the signal from the container's list and then clears the parent.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class AddInSignalCommand : AbstractAddCommand
    {
        public AddInSignalCommand(SignalContainer affectedContainer, InSignal toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private InSignal InSignal => (InSignal) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).AddInSignal(AffectedObject);
            // The parent is set only after AddInSignal returns, so if AddInSignal throws, the
            // signal keeps its previous parent.
            InSignal.SetParent((SignalContainer) AffectedContainer);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).RemoveInSignal(AffectedObject);
            InSignal.SetParent(null);
        }
    }
}
