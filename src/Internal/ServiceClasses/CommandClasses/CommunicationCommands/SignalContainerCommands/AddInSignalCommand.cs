/*
 * Attaches an in-signal to a signal container undoably: execute puts it in the container's
 * in-signal collection and then points its parent at the container; undo removes it and clears the
 * parent, so the collection and back-reference stay in step.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class AddInSignalCommand : AbstractAddCommand
    {
        public AddInSignalCommand(SignalContainer affectedContainer, InSignal toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private InSignal InSignal => (InSignal)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).AddInSignal((IInSignal)AffectedObject);
            InSignal.SetParent((SignalContainer)AffectedContainer);
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).RemoveInSignal((IInSignal)AffectedObject);
            InSignal.SetParent(null);
        }
    }
}
