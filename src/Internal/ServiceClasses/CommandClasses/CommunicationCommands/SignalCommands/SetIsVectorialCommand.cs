/*
 * Sets whether a signal is vectorial as an undoable step, capturing the signal's current flag in
 * the constructor so undo can write it back; execute writes the requested flag. Nothing else on
 * the signal, such as its element count, is touched.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetIsVectorialCommand : AbstractCommand
    {
        private readonly bool newIsVectorial;
        private readonly bool oldIsVectorial;

        public SetIsVectorialCommand(Signal port, bool isVectorial)
            : base(port)
        {
            this.newIsVectorial = isVectorial;
            this.oldIsVectorial = port.IsVectorial;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.IsVectorial = this.newIsVectorial;
        }

        protected override void InternalUndo()
        {
            this.Signal.IsVectorial = this.oldIsVectorial;
        }
    }
}
