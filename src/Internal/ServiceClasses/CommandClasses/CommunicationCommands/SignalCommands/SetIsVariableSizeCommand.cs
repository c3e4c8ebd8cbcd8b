/*
 * Toggles a signal's variable-size flag undoably, keeping the requested flag and the flag read at
 * construction. Only the flag changes: existing initial values are not resized here, though the
 * initial-values and element-count commands consult this flag when they run.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetIsVariableSizeCommand : AbstractCommand
    {
        private readonly bool newIsVariableSize;
        private readonly bool oldIsVariableSize;

        public SetIsVariableSizeCommand(Signal port, bool isVariableSize)
            : base(port)
        {
            this.newIsVariableSize = isVariableSize;
            this.oldIsVariableSize = port.IsVariableSize;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.IsVariableSize = this.newIsVariableSize;
        }

        protected override void InternalUndo()
        {
            this.Signal.IsVariableSize = this.oldIsVariableSize;
        }
    }
}
