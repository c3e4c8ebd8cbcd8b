/*
 * Swaps a signal's description between two strings fixed at construction: the requested text,
 * written by execute, and the text the signal held when the command was built, written back by
 * undo.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    /// <summary>
    /// Sets a signal's description.
    /// </summary>
    internal class SetDescriptionCommand : AbstractCommand
    {
        private readonly string newDescription;
        private readonly string oldDescription;

        public SetDescriptionCommand(Signal port, string description)
            : base(port)
        {
            this.newDescription = description;
            // Taken before any execute, so undo restores the earlier text even after several
            // execute/undo rounds.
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
