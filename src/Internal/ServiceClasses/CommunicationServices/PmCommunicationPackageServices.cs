/*
 * Extends the communication package services with operations for changing the package type and
 * adding signal connections, and gives its own versions of SetProtocol and SetName. Every change
 * is done by building a command and executing it on the current Transaction, and each setter skips
 * the command when the value is unchanged. Adding a connection hands the stored validation
 * controller to PortConnectionHelper.Connect together with this package. The SetName override
 * executes SetNamedEnitityNameCommand directly and does not call the base SetName, so the base
 * checks on package type, reserved name and duplicate names are not applied here.
 */
using System;
using System.Linq;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.CommunicationServices;
using torneTec.Veos.Components.ValidationController.ET;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices
{
    /// <summary>
    /// This class provides access to the <see cref="CommunicationPackage"/>'s state.
    /// </summary>
    internal class PmCommunicationPackageServices : CommunicationPackageServices, IPmCommunicationPackageServices
    {
        /// <summary>
        /// Held only so AddSignalConnection can pass it on to PortConnectionHelper.Connect.
        /// </summary>
        private readonly IValidationController validationController;

        /// <summary>
        /// Creates a new instance of <see cref="PmCommunicationPackageServices"/>.
        /// </summary>
        /// <param name="communicationPackage">The <see cref="CommunicationPackage"/> to be service.</param>
        /// <param name="validationController">The <see cref="IValidationController"/> to be used for validations.</param>
        /// <param name="currentTransaction">The <see cref="Transaction"/> corresponding to the <see cref="CommunicationPackageServices"/> instance.</param>
        public PmCommunicationPackageServices(CommunicationPackage communicationPackage, IValidationController validationController, Transaction currentTransaction)
            : base(communicationPackage, currentTransaction)
        {
            this.validationController = validationController;
        }

        /// <summary>
        /// Sets the package type as user CommunicationPackage.
        /// The associated name and protocol changes accordingly.
        /// </summary>
        /// <param name="packageType">The package type to be set.</param>
        public void SetPackageType(CommunicationPackageType packageType)
        {
            // An equal package type leaves the package untouched and runs no command.
            if (this.CommunicationPackage.PackageType != packageType)
            {
                // The parent is cast to ExecutableApplication for the command. A parent of any
                // other type makes the cast throw InvalidCastException before the command is
                // built.
                var command = new SetCommunicationTypeUpdateNameAndProtocolCommand(this.CommunicationPackage, (ExecutableApplication)this.CommunicationPackage.Parent, packageType);
                command.Execute(this.CurrentTransaction);
            }
        }

        /// <inheritdoc/>
        public ISignalConnection AddSignalConnection(Guid connectionId, IOutSignal source, IInSignal destination)
        {
            // A connection id already in the package's SignalConnections is refused. A message
            // naming the id and the collection is submitted, and then NoServiceAvailableException
            // is thrown.
            if (this.CommunicationPackage.SignalConnections.Contains(connectionId))
            {
                VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(connectionId.ToString(), nameof(this.CommunicationPackage.SignalConnections)));
                throw new NoServiceAvailableException(Resources.PortConnectionInvalidCommunicationPackage);
            }

            // The helper creates and returns the connection, and it receives this package so the
            // new connection is placed in it.
            return PortConnectionHelper.Connect(connectionId, source, destination, this.validationController, this.CurrentTransaction, this.CommunicationPackage);
        }

        /// <inheritdoc/>
        public override void SetProtocol(CommunicationProtocol protocol)
        {
            // Same no-op check as the base version: a different protocol is needed before a
            // command is executed.
            if (this.CommunicationPackage.Protocol != protocol)
            {
                var command = new SetCommunicationPackageProtocolCommand(this.CommunicationPackage, protocol);
                command.Execute(this.CurrentTransaction);
            }
        }

        /// <inheritdoc/>
        public override void SetName(string name)
        {
            // Only a name that differs from the current one leads to a command. The command is
            // executed on the transaction without the base class's name rules.
            if (name != this.CommunicationPackage.Name)
            {
                var command = new SetNamedEnitityNameCommand(this.CommunicationPackage, name);
                command.Execute(this.CurrentTransaction);
            }
        }
    }
}
