/*
 * Undoable command that puts an OutSignal into a SignalContainer and sets that container as the
 * signal's parent. Undo removes the signal from the container's list and then clears the parent.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class AddOutSignalCommand : AbstractAddCommand
    {
        public AddOutSignalCommand(SignalContainer affectedContainer, OutSignal toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private OutSignal OutSignal => (OutSignal) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).AddOutSignal(AffectedObject);
            // The parent is set only after AddOutSignal returns, so if AddOutSignal throws, the
            // signal keeps its previous parent.
            OutSignal.SetParent((SignalContainer) AffectedContainer);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).RemoveOutSignal(AffectedObject);
            OutSignal.SetParent(null);
        }
    }
}
