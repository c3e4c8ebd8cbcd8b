/*
 * Changes a communication package's type, protocol and name, and adds signal connections to it,
 * each through commands executed on the current transaction. Each setter skips the command when
 * the value is unchanged. New connections go through PortConnectionHelper, which uses the
 * validation controller held here to check them against this package.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;

internal class PmCommunicationPackageServices : CommunicationPackageServices, IPmCommunicationPackageServices
{
    /// <summary>
    /// Passed on to PortConnectionHelper so that each added connection is checked against the
    /// package before it is created.
    /// </summary>
    private readonly IValidationController validationController;

    public PmCommunicationPackageServices(CommunicationPackage communicationPackage, IValidationController validationController, Transaction currentTransaction) : base(communicationPackage, currentTransaction)
    {
        this.validationController = validationController;
    }

    public void SetPackageType(CommunicationPackageType packageType)
    {
        if (CommunicationPackage.PackageType != packageType)
        {
            // The package's parent is cast to ExecutableApplication, so a package with any other
            // parent fails here with InvalidCastException.
            SetCommunicationTypeUpdateNameAndProtocolCommand command = new(CommunicationPackage, (ExecutableApplication)CommunicationPackage.Parent, packageType);
            command.Execute(CurrentTransaction);
        }
    }

    public ISignalConnection AddSignalConnection(Guid connectionId, IOutSignal source, IInSignal destination)
    {
        // A connection id that is already in the package is reported as a message and then
        // rejected with an exception, so no command runs.
        if (CommunicationPackage.SignalConnections.Contains(connectionId))
        {
            VeosMessageForwarder.Default.Submit(new InvalidItemIdInCollection(connectionId.ToString(), "SignalConnections"));
            throw new NoServiceAvailableException(Resources.PortConnectionInvalidCommunicationPackage);
        }

        return PortConnectionHelper.Connect(connectionId, source, destination, validationController, CurrentTransaction, CommunicationPackage);
    }

    public override void SetProtocol(CommunicationProtocol protocol)
    {
        // Equal protocols issue no command, keeping the transaction free of no-op steps.
        if (CommunicationPackage.Protocol != protocol)
        {
            SetCommunicationPackageProtocolCommand command = new(CommunicationPackage, protocol);
            command.Execute(CurrentTransaction);
        }
    }

    public override void SetName(string name)
    {
        // This is an ordinal string comparison, so a name that differs only in case still issues a
        // rename command.
        if (name != CommunicationPackage.Name)
        {
            SetNamedEnitityNameCommand command = new(CommunicationPackage, name);
            command.Execute(CurrentTransaction);
        }
    }
}
