/*
 * Adds a signal group to a signal container undoably, linking it both ways and giving it the
 * container's parent process.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class AddSignalGroupCommand : AbstractAddCommand
    {
        public AddSignalGroupCommand(SignalContainer affectedContainer, SignalGroup toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private SignalGroup SignalGroup => (SignalGroup)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).AddSignalGroup((DataModelClasses.PortCommunication.SignalGroup)AffectedObject);
            SignalGroup.SetParent((SignalContainer)AffectedContainer);
            // Copied from the container at execute time, so a later execute picks up whatever
            // process the container has then.
            SignalGroup.ParentProcess = ((SignalContainer)AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).RemoveSignalGroup((DataModelClasses.PortCommunication.SignalGroup)AffectedObject);
            SignalGroup.SetParent(null);
            // Undo clears both links, leaving the group detached from any container or process.
            SignalGroup.ParentProcess = null;
        }
    }
}
