// ReSharper disable RedundantUsingDirective
// ReSharper disable UnusedMember.Global
// ReSharper disable UnusedImplicitlyUsedFieldInWriteAccess  

using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ClassExtensions.ModelControllerSubClasses;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ValidationController.Enums;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.DataModel.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel.Communication;
using torneTec.Veos.Libraries.DataModel.Osek;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices
{
    /// <summary>
    /// Creates and removes signal connections between an out-signal and an in-signal inside a
    /// transaction, and picks the communication package that holds each new connection. The package
    /// is chosen in this order: the package of the destination's current connection, then the
    /// package of any connected in-signal under the destination's enclosing port, then the
    /// executable application's standard package, which is created and set to the standard type if
    /// it is missing. Both Connect overloads end in ConnectIfValidationPassed. On success it runs
    /// ConnectSignalsSubCommand. On failure it submits an InvalidPortConnectionCreation message and
    /// throws. ConnectWithoutValidation runs the same sub-command but skips every check.
    /// </summary>
    internal class PortConnectionHelper
    {
        /// <summary>
        /// Uses a fresh Guid and no validation; the casts require source and destination to be the
        /// concrete OutSignal and InSignal types, or an InvalidCastException is thrown.
        /// </summary>
        internal static ISignalConnection ConnectWithoutValidation(IOutSignal source, IInSignal destination,
                                                           Transaction currentTransaction)
        {
            ICommunicationPackage tmpContainer = PredictCommunicationPackageType(destination);
            if (null == tmpContainer)
                tmpContainer = CreateOrGetStandardCommunicationPackage(source.Parent.ParentProcess.Parent, currentTransaction);

            SignalConnection connection = new SignalConnection { Id = System.Guid.NewGuid() };

            ConnectSignalsSubCommand cmd = new ConnectSignalsSubCommand((CommunicationPackage)tmpContainer, connection,
                (OutSignal)source, (InSignal)destination);

            cmd.Execute(currentTransaction);
            // The result is read back from the destination's reference after the command ran, not
            // taken from the local connection object.
            return destination.SignalConnectionReference.Value;
        }

        internal static ISignalConnection Connect(IOutSignal source, IInSignal destination,
                                                  IValidationResult validationResult, Transaction currentTransaction)
        {

            ICommunicationPackage tmpContainer = null;
            // The package is resolved only when validation succeeded, so a rejected connection
            // never creates a standard package; tmpContainer stays null and the failure path
            // throws before it is used.
            if (ValidationResultLevelsEnum.Success == validationResult.Level)
            {
                tmpContainer = PredictCommunicationPackageType(destination);
                if (null == tmpContainer)
                    tmpContainer = CreateOrGetStandardCommunicationPackage(source.Parent.ParentProcess.Parent, currentTransaction);
            }
            return ConnectIfValidationPassed(System.Guid.NewGuid(),source, destination, currentTransaction, tmpContainer, validationResult);
        }

        /// <summary>
        /// Returns null when neither the destination nor its port has a connection, which sends
        /// callers to the standard package.
        /// </summary>
        private static ICommunicationPackage PredictCommunicationPackageType(IInSignal destination)
        {
            // An in-signal that is already connected keeps the package of its current connection.
            if (destination.SignalConnectionReference.HasValue)
            {
                return destination.SignalConnectionReference.Value.Parent;
            }

            return GetExistingCommunicationPackageType(destination.Parent);
        }

        private static ICommunicationPackage GetExistingCommunicationPackageType(ISignalContainer destination)
        {
            if (destination is IPort)
            {
                // Takes the first in-signal under the port, searched recursively, whose reference
                // has a value; FirstOrDefault gives null when none of them is connected.
                ISimulationObjectReference<ISignalConnection> signalConnection = destination.GetInSignalsRecursively()
                    .Select(inSignal => inSignal.SignalConnectionReference).FirstOrDefault(connection => connection.HasValue);

                if (null != signalConnection)
                    return signalConnection.Value.Parent;

                return null;
            }

            // A signal group defers to its parent, so nested groups climb until a port is reached;
            // any other container yields null.
            if (destination is ISignalGroup)
            {
                return GetExistingCommunicationPackageType((destination as ISignalGroup).Parent);
            }

            return null;
        }

        /// <summary>
        /// The caller supplies the connection Id and the package, and validation runs here against
        /// that exact package.
        /// </summary>
        internal static ISignalConnection Connect(System.Guid connectionId, IOutSignal source, IInSignal destination,
                IValidationController validationController, Transaction currentTransaction, 
            ICommunicationPackage container)
        {
            // A duplicate Id is rejected before validation, with a message and an exception, so
            // the package is left unchanged.
            if (container.SignalConnections.Contains(connectionId))
            {
                VeosMessageForwarder.Default.Submit(new InvalidPortConnectionCreation(source.Name, destination.Name,
                    Resources.ConnectionIdAlreadyExists));
                throw new InvalidPortConncetionException(
                    string.Format(
                        Resources.InvalidPortConnectionMessage,
                            source.Name,
                            destination.Name,
                            Resources.ConnectionIdAlreadyExists));
            }

            ICommunicationPackageValidator validator = validationController.GetCommunicationPackageValidator();

            IValidationResult validationResult = validator.ValidateConsistentNewConnection(container, source, destination);

            return ConnectIfValidationPassed(connectionId, source, destination, currentTransaction, container, validationResult);
        }

        /// <summary>
        /// On success the connection gets the given Id and is added through
        /// ConnectSignalsSubCommand, and the destination's stored connection is returned.
        /// </summary>
        private static ISignalConnection ConnectIfValidationPassed(System.Guid id, IOutSignal source, IInSignal destination,
            Transaction currentTransaction, ICommunicationPackage container, IValidationResult validationResult)
        {
            if (ValidationResultLevelsEnum.Success == validationResult.Level)
            {
                SignalConnection connection = new SignalConnection
                {
                    Id = id
                };

                ConnectSignalsSubCommand cmd = new ConnectSignalsSubCommand((CommunicationPackage)container, connection,
                    (OutSignal)source, (InSignal)destination);

                cmd.Execute(currentTransaction);

                return destination.SignalConnectionReference.Value;
            }

            // The validator's reason is used both in the submitted message and in the exception
            // text, so both report the same cause.
            string validationFailedReason = validationResult.Reason;
            VeosMessageForwarder.Default.Submit(new InvalidPortConnectionCreation(source.Name, destination.Name,
                                                                                  validationFailedReason));
            throw new InvalidPortConncetionException(
                string.Format(
                    Resources.InvalidPortConnectionMessage, 
                        source.Name, 
                        destination.Name,
                        validationFailedReason));
        }

        /// <summary>
        /// Always returns the application's standard package, so repeated connects without a
        /// predicted package share that one package.
        /// </summary>
        private static ICommunicationPackage CreateOrGetStandardCommunicationPackage(IExecutableApplication exec, Transaction currentTransaction)
        {
            if (exec.StandardCommunicationPackage.HasValue)
                return exec.StandardCommunicationPackage.Value;

            // The new package is added to the application first; the second command then sets it
            // to the Standard type and updates its name and protocol.
            ICommunicationPackage communicationPackage = new CommunicationPackage();
            AddCommunicationPackageCommand cmd = new AddCommunicationPackageCommand((CommunicationPackage) communicationPackage,
                (Internal.DataModelClasses.ExecutableApplication) exec);
            cmd.Execute(currentTransaction);

            SetCommunicationTypeUpdateNameAndProtocolCommand protocolCmd = new SetCommunicationTypeUpdateNameAndProtocolCommand((CommunicationPackage) communicationPackage,
                (Internal.DataModelClasses.ExecutableApplication) exec, CommunicationPackageType.Standard);
            protocolCmd.Execute(currentTransaction);

            return communicationPackage;

        }

        /// <summary>
        /// Does nothing beyond a DisconnectingNonconnectedPorts message when the destination is not
        /// connected to this exact source; it never throws for that case.
        /// </summary>
        internal static void Disconnect(IOutSignal source, IInSignal destination,
                                        Transaction currentTransaction)
        {

            SignalConnection connection = destination.SignalConnectionReference.Value as SignalConnection;

            // The `as` cast yields null for a connection that is not the internal SignalConnection
            // type, and that case also lands here.
            if(null == connection || connection.OutSignalReference.Value != source)
            {
                VeosMessageForwarder.Default.Submit(new DisconnectingNonconnectedPorts(source.Name, destination.Name));
                return;
            }
            // The connection is deleted only after its out-signal has been confirmed to be this
            // source.
            DeletePortConnectionCommand cmd = new DeletePortConnectionCommand(
                    connection);
            cmd.Execute(currentTransaction);
        }
    }
}
