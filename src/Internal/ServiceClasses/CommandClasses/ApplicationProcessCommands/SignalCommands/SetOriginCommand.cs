/*
 * Undoable command that sets a signal's Origin string and returns it to its construction-time
 * value on undo.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetOriginCommand : AbstractCommand
    {
        private readonly string newOrigin;
        private readonly string oldOrigin;

        public SetOriginCommand(Signal port, string origin) : base(port)
        {
            newOrigin = origin;
            // Captured before execute, so undo overwrites any Origin change made between building
            // and running the command.
            oldOrigin = port.Origin;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.Origin = newOrigin;
        }

        protected override void InternalUndo()
        {
            Signal.Origin = oldOrigin;
        }
    }
}
