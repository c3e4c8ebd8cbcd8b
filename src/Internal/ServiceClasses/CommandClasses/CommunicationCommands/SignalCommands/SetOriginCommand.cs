/*
 * Changes a signal's origin string undoably: the constructor keeps the requested origin and the
 * one the signal had then, execute assigns the requested origin and undo assigns the kept one.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetOriginCommand : AbstractCommand
    {
        private readonly string newOrigin;
        private readonly string oldOrigin;

        public SetOriginCommand(Signal port, string origin)
            : base(port)
        {
            this.newOrigin = origin;
            // Captured once; later execute and undo calls reuse it.
            this.oldOrigin = port.Origin;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.Origin = this.newOrigin;
        }

        protected override void InternalUndo()
        {
            this.Signal.Origin = this.oldOrigin;
        }
    }
}
