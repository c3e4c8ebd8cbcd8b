/*
 * Undoable command that sets a signal's unsigned AccessIndex and restores, on undo, the value read
 * when the command was constructed.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetAccessIndexCommand : AbstractCommand
    {
        private readonly uint newAccessIndex;
        private readonly uint oldAccessIndex;

        public SetAccessIndexCommand(Signal port, uint accessIndex) : base(port)
        {
            newAccessIndex = accessIndex;
            // Read now, not when InternalExecute runs, so undo overwrites any change made to
            // AccessIndex between construction and execution.
            oldAccessIndex = port.AccessIndex;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.AccessIndex = newAccessIndex;
        }

        protected override void InternalUndo()
        {
            Signal.AccessIndex = oldAccessIndex;
        }
    }
}
