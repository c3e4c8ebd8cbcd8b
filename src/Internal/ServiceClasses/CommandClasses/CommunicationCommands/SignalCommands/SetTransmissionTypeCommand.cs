/*
 * Sets a signal's transmission type as an undoable command. The constructor keeps the current type
 * so undo can put it back after execute writes the new one.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    /// <summary>
    /// Command to set a TransmissionType to a Signal.
    /// </summary>
    internal class SetTransmissionTypeCommand : AbstractCommand
    {
        private readonly ApplicationPortTransmissionType newTransmissionType;

        private readonly ApplicationPortTransmissionType oldTransmissionType;

        public SetTransmissionTypeCommand(Signal port, ApplicationPortTransmissionType transmissionType)
            : base(port)
        {
            newTransmissionType = transmissionType;
            // The old type is captured when the command is created. If the signal is changed
            // between creation and execute, undo writes back this captured value, not the later
            // one.
            oldTransmissionType = port.TransmissionType;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            Signal.TransmissionType = newTransmissionType;
        }

        protected override void InternalUndo()
        {
            Signal.TransmissionType = oldTransmissionType;
        }
    }
}
