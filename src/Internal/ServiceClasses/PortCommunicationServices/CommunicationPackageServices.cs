/*
 * Edits a communication package's protocol, signal connections and name within the current
 * transaction. Renaming carries the rules: the name is trimmed, only provider packages may be
 * renamed, the reserved standard name is refused, and the name must be unique among the parent's
 * packages.
 */
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
	internal class CommunicationPackageServices : 
		NamedEntityServices, 
		ICommunicationPackageServices
	{
		public CommunicationPackageServices(CommunicationPackage communicationPackage, Transaction currentTransaction) : 
			base(communicationPackage, currentTransaction)
		{

		}

		/// <summary>
		/// The <see cref="CommunicationPackage" /> as egress type.
		/// </summary>
		protected CommunicationPackage CommunicationPackage => (CommunicationPackage)ServicedObject;

		/// <summary>
		/// Virtual, so a derived service can replace how the protocol is set; an equal protocol
		/// issues no command.
		/// </summary>
		public virtual void SetProtocol(CommunicationProtocol protocol)
		{
			if (CommunicationPackage.Protocol != protocol)
			{
				var command = new SetCommunicationPackageProtocolCommand(CommunicationPackage, protocol);
				command.Execute(CurrentTransaction);
			}
		}
		/// <inheritdoc />
		public void RemoveSignalConnection(ISignalConnection connection)
		{
			ServiceProvider.CheckNull(connection);

			// Disconnects by the two signals the connection refers to, passing the out signal
			// first and the in signal second.
			PortConnectionHelper.Disconnect(connection.OutSignalReference.Value, connection.InSignalReference.Value,
				CurrentTransaction);
		}

		/// <inheritdoc />
		public override void SetName(string name)
		{
			// Trimming first means " Pkg " and "Pkg" count as the same name; null stays null
			// through the ?. operator.
			name = name?.Trim();

			if (CommunicationPackage.Name != name)
			{
				// Renaming fails for any package type other than CommunicationPackageProvider and
				// for the reserved standard name; a message is submitted before the exception is
				// thrown.
				if (CommunicationPackage.PackageType != CommunicationPackageType.CommunicationPackageProvider ||
				    name == ModelControllerComponent.StandardCommunicationPackageReservedName)
				{
					VeosMessageForwarder.Default.Submit(new InvalidUserCommunicationPackageName(name));
					throw new InvalidUserCommunicationPackageNameException(string.Format(Resources.InvalidCommunicationPackageName, name));
				}

				// The current name already differs from the new one, so the package cannot match
				// itself here; the comparison is case-sensitive, so "pkg" next to "Pkg" passes.
				if (CommunicationPackage.Parent.CommunicationPackages.Any(package => package.Name == name))
				{
					VeosMessageForwarder.Default.Submit(new InvalidUserCommunicationPackageName(name));
					throw new InvalidUserCommunicationPackageNameException(string.Format(Resources.InvalidCommunicationPackageName, name));
				}

				base.SetName(name);
			}
		}
	}
}
