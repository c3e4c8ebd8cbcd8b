using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    /// <summary>
    /// Sets a signal's description; the parameter named origin holds the new description.
    /// </summary>
    internal class SetDescriptionCommand : AbstractCommand
    {
        private readonly string newDescription;
        private readonly string oldDescription;

        public SetDescriptionCommand(Signal port, string origin)
            : base(port)
        {
            this.newDescription = origin;
            // Captured in the constructor, so undo restores the value from construction time.
            this.oldDescription = port.Description;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            this.Signal.Description = this.newDescription;
        }

        protected override void InternalUndo()
        {
            this.Signal.Description = this.oldDescription;
        }
    }
}
