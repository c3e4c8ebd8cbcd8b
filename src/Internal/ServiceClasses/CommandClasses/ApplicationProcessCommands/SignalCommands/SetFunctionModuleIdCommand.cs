/*
 * Undoable command that sets the FunctionModuleId string of a signal. On undo it writes back the
 * id the signal had when the command was constructed.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetFunctionModuleIdCommand : AbstractCommand
    {
        private readonly string newFunctionModuleId;
        private readonly string oldFunctionModuleId;

        public SetFunctionModuleIdCommand(Signal port, string functionModuleId) : base(port)
        {
            newFunctionModuleId = functionModuleId;
            // Taken at construction; null or empty ids are stored and restored as they are, with
            // no check here.
            oldFunctionModuleId = port.FunctionModuleId;
        }

        private Signal Signal => (Signal) AffectedObject;

        protected override void InternalExecute()
        {
            Signal.FunctionModuleId = newFunctionModuleId;
        }

        protected override void InternalUndo()
        {
            Signal.FunctionModuleId = oldFunctionModuleId;
        }
    }
}
