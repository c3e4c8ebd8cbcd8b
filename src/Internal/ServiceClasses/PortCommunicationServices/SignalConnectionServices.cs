/*
 * Connects, disconnects and moves the signal connection between one outgoing and one incoming
 * signal. The tracked connection starts as the in-signal's existing connection reference, or null
 * when it has none. Connect and Disconnect replace it, so later calls on the same instance see the
 * new state. Connecting when a connection exists, or disconnecting when none exists, submits a
 * message instead. PortConnectionHelper does the actual wiring within the current transaction.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
    internal class SignalConnectionServices : ServicesBase, ISignalConnectionServices
    {
        private readonly InSignal inSignal;
        private readonly IValidationResult validationResult;
        private readonly OutSignal outPort;
        /// <summary>
        /// Not readonly because Connect and Disconnect replace it; it is the only record this
        /// instance keeps of whether the ports are connected.
        /// </summary>
        private ISignalConnection changedConnection;

        public SignalConnectionServices(OutSignal outPort,
                                        InSignal inSignal,
                                        IValidationResult validationResult,
                                        Transaction currentTransaction)
            : base(inSignal.SignalConnectionReference.HasValue ? inSignal.SignalConnectionReference.Value : null, currentTransaction)
        {
            this.outPort = outPort;
            this.inSignal = inSignal;
            this.validationResult = validationResult;
            this.changedConnection = (SignalConnection)this.ServicedObject;
        }

        /// <summary>
        /// MoveTo dereferences this, so it needs a connection, either found at construction or made
        /// by Connect.
        /// </summary>
        private SignalConnection Connection => (SignalConnection)this.changedConnection;

        #region ISignalConnectionServices Members

        public ISignalConnection Connect()
        {
            if (this.changedConnection == null)
            {
                this.changedConnection = PortConnectionHelper.Connect(this.outPort, this.inSignal, this.validationResult, this.CurrentTransaction);
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new PortsAlreadyConnected());
            }
            // When the ports were already connected, the existing connection is returned, so the
            // caller gets a connection in both cases.
            return this.changedConnection;
        }

        public void Disconnect()
        {
            if (this.changedConnection != null)
            {
                PortConnectionHelper.Disconnect(this.outPort, this.inSignal, this.CurrentTransaction);
                // Clearing the field makes a second Disconnect submit
                // DisconnectingNonconnectedPorts rather than disconnect twice.
                this.changedConnection = null;
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new DisconnectingNonconnectedPorts(this.outPort.Id.ToString(), this.inSignal.Id.ToString()));
            }
        }

        public void MoveTo(ICommunicationPackage newContainer)
        {
            // This compares references; moving to the current parent does nothing and submits no
            // message.
            if (this.Connection.Parent != newContainer)
            {
                // The target must be the concrete CommunicationPackage, or the cast throws
                // InvalidCastException.
                var command = new MovePortConnectionCommand(this.Connection, (CommunicationPackage)newContainer);
                command.Execute(this.CurrentTransaction);
            }
        }

        #endregion
    }
}
