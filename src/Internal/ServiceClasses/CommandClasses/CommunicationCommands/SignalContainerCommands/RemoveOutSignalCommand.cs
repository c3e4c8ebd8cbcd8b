/*
 * Removes an out-signal from a signal container as an undoable step: execute drops it from the
 * container's out-signals and then nulls its parent, undo re-adds it to the same container and
 * restores the parent link.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class RemoveOutSignalCommand : AbstractRemoveCommand
    {
        public RemoveOutSignalCommand(SignalContainer affectedEntity, OutSignal toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private OutSignal OutSignal => (OutSignal)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).RemoveOutSignal(
                (IOutSignal)AffectedObject);
            // The stored container lets undo put the signal back in the same place.
            OutSignal.SetParent(null);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).AddOutSignal(
                (IOutSignal)AffectedObject);
            OutSignal.SetParent((SignalContainer)AffectedContainer);
        }
    }
}
