/*
 * Detaches an in-signal from a signal container undoably, the reverse of the add command: execute
 * removes it from the container's in-signals and clears its parent, undo adds it back and sets the
 * container as parent again.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class RemoveInSignalCommand : AbstractRemoveCommand
    {
        public RemoveInSignalCommand(SignalContainer affectedEntity, InSignal toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private InSignal InSignal => (InSignal)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).RemoveInSignal(
                (IInSignal)AffectedObject);
            InSignal.SetParent(null);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).AddInSignal(
                (IInSignal)AffectedObject);
            // Parent is restored after the collection so both links match once undo finishes.
            InSignal.SetParent((SignalContainer)AffectedContainer);
        }
    }
}
