/*
 * Changes a signal's access index undoably: the constructor stores the requested index and the
 * signal's current one, execute writes the first and undo the second.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetAccessIndexCommand : AbstractCommand
    {
        private readonly uint newAccessIndex;
        private readonly uint oldAccessIndex;

        public SetAccessIndexCommand(Signal port, uint accessIndex)
            : base(port)
        {
            this.newAccessIndex = accessIndex;
            // Read at construction, so undo returns to the value from before the command was
            // built.
            this.oldAccessIndex = port.AccessIndex;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.AccessIndex = this.newAccessIndex;
        }

        protected override void InternalUndo()
        {
            this.Signal.AccessIndex = this.oldAccessIndex;
        }
    }
}
