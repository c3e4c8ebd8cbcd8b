/*
 * Undoable command that replaces a signal's Description text and puts the earlier text back on
 * undo.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetDescriptionCommand : AbstractCommand
    {
        private readonly string newDescription;
        private readonly string oldDescription;

        public SetDescriptionCommand(Signal port, string origin) : base(port)
        {
            // The constructor parameter named origin carries the new description. The old one is
            // read from the signal at construction time, and that is the value undo writes back.
            newDescription = origin;
            oldDescription = port.Description;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.Description = newDescription;
        }

        protected override void InternalUndo()
        {
            Signal.Description = oldDescription;
        }
    }
}
