/*
 * Removes a signal group from a signal container undoably, clearing both its parent link and its
 * parent process; undo re-adds it and restores both from the container.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands
{
    internal class RemoveSignalGroupCommand : AbstractRemoveCommand
    {
        public RemoveSignalGroupCommand(SignalContainer affectedEntity, SignalGroup toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private SignalGroup SignalGroup => (SignalGroup)AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer)AffectedContainer).RemoveSignalGroup((DataModelClasses.PortCommunication.SignalGroup)AffectedObject);
            SignalGroup.SetParent(null);
            SignalGroup.ParentProcess = null;
        }

        protected override void InternalUndo()
        {
            ((SignalContainer)AffectedContainer).AddSignalGroup((DataModelClasses.PortCommunication.SignalGroup)AffectedObject);
            SignalGroup.SetParent((SignalContainer)AffectedContainer);
            // Undo takes the process from the container as it is at undo time, not the process the
            // group had before removal.
            SignalGroup.ParentProcess = ((SignalContainer)AffectedContainer).ParentProcess;
        }
    }
}
