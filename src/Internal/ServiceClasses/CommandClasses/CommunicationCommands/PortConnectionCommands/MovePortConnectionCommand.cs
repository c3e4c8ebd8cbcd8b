/*
 * Moves a signal connection from its current communication package to another as an undoable
 * command. It is built as a remove from the old package and also queues an add command for the new
 * package. That add command's execute and undo are empty, so all list and parent changes happen in
 * this command.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands
{
    internal class MovePortConnectionCommand : AbstractRemoveCommand
    {
        private readonly CommunicationPackage newContainer;
        private readonly CommunicationPackage oldContainer;

        public MovePortConnectionCommand(SignalConnection connection, CommunicationPackage newContainer)
            : base((CommunicationPackage)connection.Parent, connection)
        {
            this.newContainer = newContainer;
            oldContainer = (CommunicationPackage)connection.Parent;
            // The parent is cleared as soon as the command is constructed, not at execute. Execute
            // later sets it to the new package, and undo sets it to the old one.
            connection.SetParent(null);

            PostCommands.Add(new DummyAddPortConnectionCommand(newContainer, connection));
        }

        private SignalConnection SignalConnection => (SignalConnection)AffectedObject;

        protected override void InternalExecute()
        {
            // The null-conditional allows a connection that had no parent. In that case only the
            // add to the new package happens, and undo leaves the parent null.
            oldContainer?.RemoveSignalConnection(SignalConnection);
            newContainer.AddSignalConnection(SignalConnection);
            SignalConnection.SetParent(newContainer);
        }

        protected override void InternalUndo()
        {
            oldContainer?.AddSignalConnection(SignalConnection);
            newContainer.RemoveSignalConnection(SignalConnection);
            SignalConnection.SetParent(oldContainer);
        }

        /// <summary>
        /// This empty add step carries the new container and the connection, but it changes nothing
        /// on execute or undo.
        /// </summary>
        private class DummyAddPortConnectionCommand : AbstractAddCommand
        {
            public DummyAddPortConnectionCommand(CommunicationPackage affectedContainer, SignalConnection toBeAddedObject)
                : base(affectedContainer, toBeAddedObject)
            {
            }

            protected override void InternalExecute()
            {
            }

            protected override void InternalUndo()
            {
            }
        }
    }
}
