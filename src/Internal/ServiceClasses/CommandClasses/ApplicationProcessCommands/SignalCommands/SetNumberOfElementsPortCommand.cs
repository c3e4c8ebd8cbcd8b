/*
 * Undoable command that sets NumberOfElements on any Signal. Unlike the InSignal variant, it
 * leaves initial values untouched.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetNumberOfElementsPortCommand : AbstractCommand
    {
        private readonly uint newNumberOfElements;
        private readonly uint oldNumberOfElements;

        public SetNumberOfElementsPortCommand(Signal port, uint numberOfElements) : base(port)
        {
            newNumberOfElements = numberOfElements;
            // Undo restores the count read at construction. The unsigned type rules out negative
            // counts, and zero is passed through unchecked.
            oldNumberOfElements = port.NumberOfElements;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.NumberOfElements = newNumberOfElements;
        }

        protected override void InternalUndo()
        {
            Signal.NumberOfElements = oldNumberOfElements;
        }
    }
}
