/*
 * Undoable command that adds a SignalGroup to a SignalContainer, makes the container the group's
 * parent and gives the group the container's ParentProcess. Undo reverses all three steps.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalContainerCommands
{
    internal class AddSignalGroupCommand : AbstractAddCommand
    {
        public AddSignalGroupCommand(SignalContainer affectedContainer, SignalGroup toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        private SignalGroup SignalGroup => (SignalGroup) AffectedObject;

        protected override void InternalExecute()
        {
            ((SignalContainer) AffectedContainer).AddSignalGroup(AffectedObject);
            SignalGroup.SetParent((SignalContainer) AffectedContainer);
            // ParentProcess is copied from the container each time execute runs, so a redo picks
            // up whatever process the container holds at that moment. Undo sets it to null.
            SignalGroup.ParentProcess = ((SignalContainer) AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
        {
            ((SignalContainer) AffectedContainer).RemoveSignalGroup(AffectedObject);
            SignalGroup.SetParent(null);
            SignalGroup.ParentProcess = null;
        }
    }
}
