/*
 * Undoable command that removes a SignalGroup from a SignalContainer. It clears both the group's
 * parent and its ParentProcess, and undo restores all three links.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class RemoveSignalGroupCommand : AbstractRemoveCommand
    {
        public RemoveSignalGroupCommand(SignalContainer affectedEntity, SignalGroup toBeRemovedObject)
            : base(affectedEntity, toBeRemovedObject)
        {
        }

        private SignalGroup SignalGroup => (SignalGroup) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).RemoveSignalGroup(AffectedObject);
            SignalGroup.SetParent(null);
            SignalGroup.ParentProcess = null;
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).AddSignalGroup(AffectedObject);
            SignalGroup.SetParent((SignalContainer) AffectedContainer);
            // On undo, ParentProcess is taken from the container's current ParentProcess, not from
            // the value the group had before removal.
            SignalGroup.ParentProcess = ((SignalContainer) AffectedContainer).ParentProcess;
        }
    }
}
