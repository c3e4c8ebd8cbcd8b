/*
 * Wraps one out-signal and in-signal pair as a service, with the in-signal's existing connection,
 * or null, as the serviced object. changedConnection tracks the pair's current connection. Connect
 * and Disconnect hand the work to PortConnectionHelper and update that field afterwards. MoveTo
 * shifts the current connection to another communication package. The validation result supplied
 * at construction is passed to the helper on each Connect.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessObjectCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessObjectServices;
using torneTec.Veos.Components.ModelController.Services.CommunicationServices;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.DataModel.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel.Communication;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices
{
    internal class SignalConnectionServices : ServicesBase, ISignalConnectionServices
    {
        private readonly InSignal inSignal;

        private readonly IValidationResult validationResult;
        private readonly OutSignal outPort;
        private ISignalConnection changedConnection;


        /// <summary>
        /// The base receives null when the in-signal has no connection, so changedConnection starts
        /// null and Connect is allowed.
        /// </summary>
        public SignalConnectionServices(OutSignal outPort, InSignal inSignal, IValidationResult validationResult, Transaction currentTransaction)
            : base(inSignal.SignalConnectionReference.HasValue ? inSignal.SignalConnectionReference.Value : null, currentTransaction)
        {
            this.outPort = outPort;
            this.inSignal = inSignal;
            this.validationResult = validationResult;
            // Casting to the internal SignalConnection type requires any existing connection to be
            // that concrete type.
            changedConnection = (Internal.DataModelClasses.Communication.SignalConnection)ServicedObject;
        }

        private SignalConnection Connection
        {
            get
            {
                return (Internal.DataModelClasses.Communication.SignalConnection)changedConnection;
            }
        }

        public ISignalConnection Connect()
        {
            // A connection is created only while none is known; otherwise a PortsAlreadyConnected
            // message is sent and the existing connection is returned unchanged.
            if (null == changedConnection)
            {
                changedConnection = PortConnectionHelper.Connect(outPort, inSignal, validationResult, CurrentTransaction);
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new PortsAlreadyConnected());
            }
            return changedConnection;
        }

        public void Disconnect()
        {
            if (null != changedConnection)
            {
                PortConnectionHelper.Disconnect(outPort, inSignal, CurrentTransaction);
                // Cleared so that a later Connect on this service creates a new connection.
                changedConnection = null;
            }
            else
            {
                // This message identifies the signals by their Ids as strings, whereas the
                // helper's messages use their names.
                VeosMessageForwarder.Default.Submit(new DisconnectingNonconnectedPorts(outPort.Id.ToString(), inSignal.Id.ToString()));
            }
        }

        /// <summary>
        /// Requires a current connection, because Connection reads changedConnection directly.
        /// </summary>
        public void MoveTo(ICommunicationPackage newContainer)
        {
            // No command runs when the connection already sits in the target package, so moving to
            // the same package adds nothing to the transaction.
            if (Connection.Parent != newContainer)
            {
                MovePortConnectionCommand command = new MovePortConnectionCommand(Connection, (
                    CommunicationPackage)newContainer);
                command.Execute(CurrentTransaction);
            }
        }
    }
}
