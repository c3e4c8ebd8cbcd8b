/*
 * Changes a communication package's type as an undoable command and queues the follow-up changes
 * that type needs. For both accepted types the constructor picks a name and queues a rename. For
 * Standard it also queues a command that marks the package as the executable application's
 * standard package. Execute and undo themselves only write the new or old type.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands
{
    internal class SetCommunicationTypeUpdateNameAndProtocolCommand : AbstractCommand
    {
        #region Constructors

        public SetCommunicationTypeUpdateNameAndProtocolCommand(
            CommunicationPackage communicationPackage,
            ExecutableApplication executableApplication,
            CommunicationPackageType packageType
        ) : base(communicationPackage)
        {
            this.packageType = packageType;
            oldPackageType = communicationPackage.PackageType;

            string name;

            switch (this.packageType)
            {
                case CommunicationPackageType.Standard:
                    // The Standard case uses the reserved name and is the only case that uses
                    // executableApplication.
                    name = ModelControllerComponent.StandardCommunicationPackageReservedName;

                    SetStandardCommunicationPackageCommand command =
                        new SetStandardCommunicationPackageCommand(executableApplication, CommunicationPackage);

                    PreCommands.Add(command);
                    break;

                case CommunicationPackageType.User:
                    // UserCounter is read and then incremented here, when the command is built,
                    // not on execute, and undo does not decrement it. Example: a counter of 3
                    // formats the name with 3 and leaves 4.
                    name = string.Format(Resources.UserCommunicationPackageName, CommunicationPackage.UserCounter++);
                    break;

                default:
                    // Any other type value throws here, before any pre-command is queued.
                    throw new ArgumentOutOfRangeException();
            }

            SetNamedEnitityNameCommand nameCommand = new SetNamedEnitityNameCommand(CommunicationPackage, name);
            // For Standard the pre-commands are queued in this order: the standard-package
            // command, then the rename.
            PreCommands.Add(nameCommand);
        }

        #endregion

        #region Properties

        private CommunicationPackage CommunicationPackage => (CommunicationPackage)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            CommunicationPackage.PackageType = packageType;
        }

        protected override void InternalUndo()
        {
            CommunicationPackage.PackageType = oldPackageType;
        }

        #endregion

        #region Fields

        private readonly CommunicationPackageType packageType;
        private readonly CommunicationPackageType oldPackageType;

        #endregion
    } // class SetCommunicationTypeUpdateNameAndProtocolCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands
