/*
 * Attaches an out-signal to a signal container undoably, updating both sides of the link: execute
 * registers it with the container and then sets the container as its parent, while undo removes it
 * from the container and sets the parent to null.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class AddOutSignalCommand : AbstractAddCommand
    {
        public AddOutSignalCommand(SignalContainer affectedContainer, OutSignal toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private OutSignal OutSignal => (OutSignal)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).AddOutSignal(
                (IOutSignal)AffectedObject);
            OutSignal.SetParent((SignalContainer)AffectedContainer);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).RemoveOutSignal(
                (IOutSignal)AffectedObject);
            OutSignal.SetParent(null);
        }
    }
}
