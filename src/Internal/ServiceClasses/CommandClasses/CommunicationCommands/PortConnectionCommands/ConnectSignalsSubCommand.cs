/*
 * Links an output signal to an input signal through a signal connection held in a communication
 * package, as an undoable add step. Execute attaches the connection to the package, points it at
 * both signals, and makes each signal point back at it. Undo detaches the connection from the
 * package and from both signals.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands
{
    internal class ConnectSignalsSubCommand : AbstractAddCommand
    {
        private readonly InSignal destination;
        private readonly OutSignal source;

        public ConnectSignalsSubCommand(CommunicationPackage container, SignalConnection connection, OutSignal source,
                                        InSignal destination)
            : base(container, connection)
        {
            this.source = source;
            this.destination = destination;
        }

        private CommunicationPackage Container => (CommunicationPackage)AffectedContainer;

        private SignalConnection Connection => (SignalConnection)AffectedObject;

        protected override void InternalExecute()
        {
            Connection.SetParent(Container);

            Container.AddSignalConnection(Connection);

            // Input and output are set on the connection before the signals reference it back, so
            // both sides of every link exist once execute returns.
            Connection.SetInSignalReference(destination);
            Connection.SetOutSignalReference(source);

            destination.SetSignalConnectionReference(Connection);
            source.AddSignalConnectionReference(Connection);
        }

        protected override void InternalUndo()
        {
            Connection.SetParent(null);

            Container.RemoveSignalConnection(Connection);

            // Reset takes no connection argument, so the input signal drops whatever connection it
            // holds. The output side removes only this connection from its set.
            destination.ResetSignalConnectionReference();
            source.RemoveSignalConnectionReference(Connection);
        }
    }
}
