/*
 * Sets a signal's sampling interval as an undoable command, capturing the old interval when the
 * command is built.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetSamplingIntervalCommand : AbstractCommand
    {
        private readonly double? newSamplingInterval;

        private readonly double? oldSamplingInterval;

        public SetSamplingIntervalCommand(Signal affectedSignal, double? samplingInterval)
            : base(affectedSignal)
        {
            this.newSamplingInterval = samplingInterval;
            // The interval is nullable. Null is stored and restored like any other value, so undo
            // can return a signal to having no interval.
            this.oldSamplingInterval = Signal.SamplingInterval;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            Signal.SamplingInterval = this.newSamplingInterval;
        }

        protected override void InternalUndo()
        {
            Signal.SamplingInterval = this.oldSamplingInterval;
        }
    }
}
