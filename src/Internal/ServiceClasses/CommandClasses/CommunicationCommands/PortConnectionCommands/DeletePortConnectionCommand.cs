/*
 * Deletes a signal connection as an undoable remove. It unhooks the connection from both end
 * signals, then from its package, and undo rebuilds these links in the opposite order.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands
{
    internal class DeletePortConnectionCommand : AbstractRemoveCommand
    {
        private readonly CommunicationPackage communicationPackage;

        private readonly InSignal inSignal;

        private readonly OutSignal outPort;

        public DeletePortConnectionCommand(SignalConnection connection)
            : base((CommunicationPackage)connection.Parent, connection)
        {
            // The parent and both end signals are read here, while the connection still holds
            // them, because execute clears these links and undo needs them to restore the
            // connection.
            communicationPackage = (CommunicationPackage)connection.Parent;
            inSignal = (InSignal)connection.InSignalReference.Value;
            outPort = (OutSignal)connection.OutSignalReference.Value;
        }

        private SignalConnection Connection => (SignalConnection)AffectedObject;

        protected override void InternalExecute()
        {
            // The signals let go of the connection before it leaves the package. Undo re-adds it
            // to the package first and reattaches the signals last.
            inSignal.ResetSignalConnectionReference();
            outPort.RemoveSignalConnectionReference(Connection);

            Connection.SetParent(null);
            communicationPackage.RemoveSignalConnection(Connection);
        }

        protected override void InternalUndo()
        {
            communicationPackage.AddSignalConnection(Connection);
            Connection.SetParent(communicationPackage);
            inSignal.SetSignalConnectionReference(Connection);
            outPort.AddSignalConnectionReference(Connection);
        }
    }
}
