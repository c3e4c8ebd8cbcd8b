/*
 * Changes a signal's function module id undoably by holding the requested id and the id read from
 * the signal in the constructor; execute assigns the first, undo the second.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetFunctionModuleIdCommand : AbstractCommand
    {
        private readonly string newFunctionModuleId;
        private readonly string oldFunctionModuleId;

        public SetFunctionModuleIdCommand(Signal port, string functionModuleId)
            : base(port)
        {
            this.newFunctionModuleId = functionModuleId;
            // Both fields are readonly, so every execute and undo writes the same pair of values.
            this.oldFunctionModuleId = port.FunctionModuleId;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.FunctionModuleId = this.newFunctionModuleId;
        }

        protected override void InternalUndo()
        {
            this.Signal.FunctionModuleId = this.oldFunctionModuleId;
        }
    }
}
