/*
 * Creates and removes signal connections between an output and an input signal, and chooses which
 * communication package holds each new connection. The package comes from the destination's
 * existing connection or from a connected sibling input in the same port. Failing that, it is the
 * executable application's standard package, or a new user package when the chosen one has an
 * invalid protocol and both signals share a process. In the validated paths, connections are
 * created only for a Valid result; otherwise a message is submitted and
 * InvalidPortConncetionException is thrown. Every model change goes through commands executed on
 * the supplied transaction.
 */
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ValidationController.Enums;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;

internal class PortConnectionHelper
{
    /// <summary>
    /// Connects with a freshly generated id and no validation, choosing the container the same way
    /// as the validated Connect overload below.
    /// </summary>
    internal static ISignalConnection ConnectWithoutValidation(IOutSignal source, IInSignal destination, Transaction currentTransaction)
    {
        ICommunicationPackage? communicationPackageType = PredictCommunicationPackageType(destination);

        // A prediction is rejected when nothing was found, or when it has an invalid protocol
        // while source and destination share a parent process.
        bool badPredictionOfContainer = communicationPackageType == null || (communicationPackageType.Protocol == CommunicationProtocol.Invalid && source.Parent.ParentProcess == destination.Parent.ParentProcess);
        if (badPredictionOfContainer)
        {
            communicationPackageType = CreateOrGetStandardCommunicationPackage(source.Parent.ParentProcess.Parent, currentTransaction);

            if (communicationPackageType.Protocol == CommunicationProtocol.Invalid && source.Parent.ParentProcess == destination.Parent.ParentProcess)
            {
                // The standard package can itself carry the invalid protocol, so for signals
                // within one process a separate user package with the ShipSimModel protocol is
                // created.
                communicationPackageType = CreateNewUserCommunicationPackage(source.Parent.ParentProcess.Parent, CommunicationProtocol.ShipSimModel, currentTransaction);
            }
        }

        SignalConnection signalConnection = new() { Id = Guid.NewGuid() };
        ConnectSignalsSubCommand command = new((CommunicationPackage)communicationPackageType, signalConnection, (OutSignal)source, (InSignal)destination);
        command.Execute(currentTransaction);

        // The result is read from the destination's connection reference, which the command just
        // executed is expected to have set.
        return destination.SignalConnectionReference.Value;
    }

    internal static ISignalConnection Connect(IOutSignal source, IInSignal destination, IValidationResult validationResult, Transaction currentTransaction)
    {
        ICommunicationPackage? container = null;
        // Container selection runs only for a Valid result. Otherwise the container stays null,
        // and ConnectIfValidationPassed throws before the null container is used.
        if (validationResult.Level == ValidationResultLevelsEnum.Valid)
        {
            container = PredictCommunicationPackageType(destination);

            bool badPredictionOfContainer = container == null || (container.Protocol == CommunicationProtocol.Invalid && source.Parent.ParentProcess == destination.Parent.ParentProcess);
            if (badPredictionOfContainer)
            {
                container = CreateOrGetStandardCommunicationPackage(source.Parent.ParentProcess.Parent, currentTransaction);

                if (container.Protocol == CommunicationProtocol.Invalid && source.Parent.ParentProcess == destination.Parent.ParentProcess)
                {
                    container = CreateNewUserCommunicationPackage(source.Parent.ParentProcess.Parent, CommunicationProtocol.ShipSimModel, currentTransaction);
                }
            }
        }

        return ConnectIfValidationPassed(Guid.NewGuid(), source, destination, currentTransaction, container, validationResult);
    }

    private static ICommunicationPackage? PredictCommunicationPackageType(IInSignal destination)
    {
        // An existing connection on the destination takes precedence; otherwise the search moves
        // to the signal's parent container.
        return destination.SignalConnectionReference.HasValue
            ? destination.SignalConnectionReference.Value.Parent
            : GetExistingCommunicationPackageType(destination.Parent);
    }

    private static ICommunicationPackage? GetExistingCommunicationPackageType(ISignalContainer destination)
    {
        if (destination is IPort port)
        {
            // Takes the first input signal anywhere below the port that already has a connection.
            // FirstOrDefault yields null when none has one, and the next check handles that case.
            ISimulationObjectReference<ISignalConnection>? connection = port.GetInSignalsRecursively().Select((inSignal) => { return inSignal.SignalConnectionReference; }).FirstOrDefault((connection) => { return connection.HasValue; });
            if (connection != null)
            {
                return connection.Value.Parent;
            }
        }
        else if (destination is ISignalGroup group)
        {
            // A signal group has no package of its own, so the search climbs to the group's
            // parent. Any container that is neither a port nor a group ends the search with null.
            return GetExistingCommunicationPackageType(group.Parent);
        }

        return null;
    }

    /// <summary>
    /// Used when the caller supplies the id and the target package. A duplicate id is rejected
    /// before validation, and then the validator checks the new connection against that package.
    /// </summary>
    internal static ISignalConnection Connect(Guid connectionId, IOutSignal source, IInSignal destination, IValidationController validationController, Transaction currentTransaction, ICommunicationPackage container)
    {
        if (container.SignalConnections.Contains(connectionId))
        {
            VeosMessageForwarder.Default.Submit(new InvalidPortConnectionCreation(source.Name, destination.Name, Resources.ConnectionIdAlreadyExists));
            throw new InvalidPortConncetionException(string.Format(Resources.InvalidPortConnectionMessage, source.Name, destination.Name, Resources.ConnectionIdAlreadyExists));
        }

        IValidationResult validationResult = validationController.GetCommunicationPackageValidator().ValidateConsistentNewConnection(container, source, destination);

        return ConnectIfValidationPassed(connectionId, source, destination, currentTransaction, container, validationResult);
    }

    private static ISignalConnection ConnectIfValidationPassed(Guid id, IOutSignal source, IInSignal destination, Transaction currentTransaction, ICommunicationPackage container, IValidationResult validationResult)
    {
        // Only the Valid level connects. Any other level is reported with the validator's reason
        // and thrown, and in that case no command is executed.
        if (validationResult.Level == ValidationResultLevelsEnum.Valid)
        {
            SignalConnection signalConnection = new() { Id = id };
            ConnectSignalsSubCommand command = new((CommunicationPackage)container, signalConnection, (OutSignal)source, (InSignal)destination);
            command.Execute(currentTransaction);

            return destination.SignalConnectionReference.Value;
        }
        else
        {
            string reason = validationResult.Reason;
            VeosMessageForwarder.Default.Submit(new InvalidPortConnectionCreation(source.Name, destination.Name, reason));
            throw new InvalidPortConncetionException(string.Format(Resources.InvalidPortConnectionMessage, source.Name, destination.Name, reason));
        }
    }

    private static ICommunicationPackage CreateOrGetStandardCommunicationPackage(IExecutableApplication exec, Transaction currentTransaction)
    {
        // An existing standard package is reused; a new one is created only when the application
        // has none.
        if (exec.StandardCommunicationPackage.HasValue)
        {
            return exec.StandardCommunicationPackage.Value;
        }

        // We need to create a standard communication package
        ICommunicationPackage communicationPackage = new CommunicationPackage();
        // The package is attached to the application before its type is set, and both steps are
        // recorded on the same transaction.
        AddCommunicationPackageCommand addCommunicationPackageCommand = new((CommunicationPackage)communicationPackage, (ExecutableApplication)exec);
        addCommunicationPackageCommand.Execute(currentTransaction);

        // The standard communication package has to be of type standard
        SetCommunicationTypeUpdateNameAndProtocolCommand setTypeCommand = new((CommunicationPackage)communicationPackage, (ExecutableApplication)exec, CommunicationPackageType.Standard);
        setTypeCommand.Execute(currentTransaction);

        return communicationPackage;
    }

    private static ICommunicationPackage CreateNewUserCommunicationPackage(IExecutableApplication exec, CommunicationProtocol protocol, Transaction currentTransaction)
    {
        // We need to create a communication package
        CommunicationPackage communicationPackage = new();
        AddCommunicationPackageCommand addCommunicationPackageCommand = new(communicationPackage, (ExecutableApplication)exec);
        addCommunicationPackageCommand.Execute(currentTransaction);

        // The new communication package is user created and UpdateNameAndProtocol
        SetCommunicationTypeUpdateNameAndProtocolCommand setTypeCommand = new(communicationPackage, (ExecutableApplication)exec, CommunicationPackageType.User);
        setTypeCommand.Execute(currentTransaction);

        // The protocol is set last, so the requested value remains even if the type command
        // changed it.
        SetCommunicationPackageProtocolCommand setProtocolCommand = new(communicationPackage, protocol);
        setProtocolCommand.Execute(currentTransaction);

        return communicationPackage;
    }

    internal static void Disconnect(IOutSignal source, IInSignal destination, Transaction currentTransaction)
    {
        // A missing connection, or one whose output signal is not this source, is only reported as
        // a message. Nothing is thrown and the model stays unchanged.
        if (destination.SignalConnectionReference.Value is not SignalConnection connection || connection.OutSignalReference.Value != source)
        {
            VeosMessageForwarder.Default.Submit(new DisconnectingNonconnectedPorts(source.Name, destination.Name));
        }
        else
        {
            DeletePortConnectionCommand command = new(connection);
            command.Execute(currentTransaction);
        }
    }
}
