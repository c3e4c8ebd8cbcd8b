/*
 * Sets a signal's element count undoably, storing the requested count and the one read at
 * construction. Unlike the generic in-signal variant, it only assigns the count and does not touch
 * initial values.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetNumberOfElementsPortCommand : AbstractCommand
    {
        private readonly uint newNumberOfElements;
        private readonly uint oldNumberOfElements;

        public SetNumberOfElementsPortCommand(Signal port, uint numberOfElements)
            : base(port)
        {
            this.newNumberOfElements = numberOfElements;
            // Read before execute, so undo returns to the pre-construction count.
            this.oldNumberOfElements = port.NumberOfElements;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.NumberOfElements = this.newNumberOfElements;
        }

        protected override void InternalUndo()
        {
            this.Signal.NumberOfElements = this.oldNumberOfElements;
        }
    }
}
