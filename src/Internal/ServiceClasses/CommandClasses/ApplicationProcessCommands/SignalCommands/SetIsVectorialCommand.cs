/*
 * Undoable command that switches a signal's IsVectorial flag and remembers the flag's value at
 * construction time for undo.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetIsVectorialCommand : AbstractCommand
    {
        private readonly bool newIsVectorial;
        private readonly bool oldIsVectorial;

        public SetIsVectorialCommand(Signal port, bool isVectorial) : base(port)
        {
            newIsVectorial = isVectorial;
            // Captured here, so undo returns to this value even after another change or a repeated
            // execute.
            oldIsVectorial = port.IsVectorial;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.IsVectorial = newIsVectorial;
        }

        protected override void InternalUndo()
        {
            Signal.IsVectorial = oldIsVectorial;
        }
    }
}
