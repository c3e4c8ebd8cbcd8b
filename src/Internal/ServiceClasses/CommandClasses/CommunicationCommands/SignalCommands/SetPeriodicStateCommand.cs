/*
 * Sets a signal's periodic state as an undoable command. The constructor captures the current
 * state, execute writes the new state and undo writes the captured one.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetPeriodicStateCommand : AbstractCommand
    {
        private readonly PeriodicState newPeriodicState;
        private readonly PeriodicState oldPeriodicState;

        private Signal Signal => (Signal)AffectedObject;

        public SetPeriodicStateCommand(ISignal affectedSignal, PeriodicState periodicState)
            : base(affectedSignal)
        {
            newPeriodicState = periodicState;
            // This reads through the Signal property, so the affected ISignal must be a Signal
            // instance or the cast throws InvalidCastException.
            oldPeriodicState = Signal.PeriodicState;
        }

        protected override void InternalExecute()
        {
            Signal.PeriodicState = newPeriodicState;
        }

        protected override void InternalUndo()
        {
            Signal.PeriodicState = oldPeriodicState;
        }
    }
}
