/*
 * Sets a signal's unit as an undoable command, saving the previous unit at construction.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    /// <summary>
    /// Sets the Unit on the Signal.
    /// </summary>
    internal class SetUnitCommand : AbstractCommand
    {
        private readonly string newUnit;

        private readonly string oldUnit;

        public SetUnitCommand(Signal port, string unit)
            : base(port)
        {
            newUnit = unit;
            // The previous unit, possibly null, is written back unchanged on undo.
            oldUnit = port.Unit;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            Signal.Unit = newUnit;
        }

        protected override void InternalUndo()
        {
            Signal.Unit = oldUnit;
        }
    }
}
