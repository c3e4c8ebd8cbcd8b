/*
 * Wraps one CommunicationPackage so its protocol and name can be changed and its signal
 * connections removed, with every change run against the Transaction given at construction.
 * SetProtocol and SetName do nothing when the new value equals the current one, so unchanged
 * values never produce a command. SetName accepts a rename only if the package is a User package,
 * the new name is not the reserved standard name, and no package under the same parent already has
 * that name. A refused rename first submits an InvalidUserCommunicationPackageName message and
 * then throws, so callers see both the message and the exception.
 */
using System.Linq;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.CommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices
{
    /// <summary>
    /// This class provides access to the <see cref="CommunicationPackage"/>'s state.
    /// </summary>
    internal class CommunicationPackageServices : NamedEntityServices, ICommunicationPackageServices
    {
        /// <summary>
        /// Creates a new instance of <see cref="CommunicationPackageServices"/>.
        /// </summary>
        /// <param name="communicationPackage">The <see cref="CommunicationPackage"/> to be serviced.</param>
        /// <param name="currentTransaction">The <see cref="Transaction"/> corresponding to the <see cref="NamedEntityServices"/> instance.</param>
        public CommunicationPackageServices(CommunicationPackage communicationPackage, Transaction currentTransaction)
            : base(communicationPackage, currentTransaction)
        {
        }

        /// <summary>
        /// Gets the <see cref="CommunicationPackage"/> being serviced.
        /// </summary>
        protected CommunicationPackage CommunicationPackage => (CommunicationPackage)this.ServicedObject;

        /// <inheritdoc/>
        public virtual void SetProtocol(CommunicationProtocol protocol)
        {
            // Returning early on an equal protocol means no SetCommunicationPackageProtocolCommand
            // is created for a no-op.
            if (this.CommunicationPackage.Protocol != protocol)
            {
                var command = new SetCommunicationPackageProtocolCommand(this.CommunicationPackage, protocol);
                // The command runs inside the service's transaction, so the protocol change
                // commits or rolls back with the rest of that transaction.
                command.Execute(this.CurrentTransaction);
            }
        }

        public void RemoveSignalConnection(ISignalConnection connection)
        {
            // Null is rejected before the connection's signal references are read.
            ServiceProvider.CheckNull(connection);

            // The link is removed by the two signals it joins, read through the Value of its out
            // and in references, and not by the connection object itself.
            PortConnectionHelper.Disconnect(connection.OutSignalReference.Value, connection.InSignalReference.Value, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public override void SetName(string name)
        {
            if (this.CommunicationPackage.Name != name)
            {
                // Only User packages can be renamed; any other package type takes the refusal
                // branch below for every name that differs from its current one.
                var isUserCommunicationPackage = this.CommunicationPackage.PackageType == CommunicationPackageType.User;

                // For example, renaming a User package to the reserved standard name fails here,
                // even if no sibling uses that name.
                if (!isUserCommunicationPackage || name == ModelControllerComponent.StandardCommunicationPackageReservedName)
                {
                    VeosMessageForwarder.Default.Submit(new InvalidUserCommunicationPackageName(name));
                    throw new InvalidUserCommunicationPackageNameException(string.Format(
                        Resources.InvalidCommunicationPackageName, name));
                }

                // The current package is also in its parent's collection, but it cannot match here
                // because the new name already differs from its own. So any hit is a sibling, and
                // the string comparison is case-sensitive.
                if (this.CommunicationPackage.Parent.CommunicationPackages.Any(package => package.Name == name))
                {
                    VeosMessageForwarder.Default.Submit(new InvalidUserCommunicationPackageName(name));
                    throw new InvalidUserCommunicationPackageNameException(string.Format(
                        Resources.InvalidCommunicationPackageName, name));
                }

                // All checks have passed, so the actual rename is passed to the base class.
                base.SetName(name);
            }
        }
    }
}
