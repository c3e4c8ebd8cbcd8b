using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using CommunicationPackageType = torneTec.Veos.Libraries.DataModel.CommunicationPackageType;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to delete a <see cref="CommunicationPackage"/> from an <see cref="ExecutableApplication"/>
    /// </summary>
    internal class DeleteCommunicationPackageWithConnectionsCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// <see cref="ExecutableApplication"/> reference to be manipulated
        /// </summary>
        private readonly ExecutableApplication executableApplication;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="communicationPackage">package to be removed</param>
        /// <param name="executableApplication">executable application which contains the communicationPackage</param>
        /// <param name="moveConnections2Standard">whether the connections are moved to the standard communication package instead of being deleted</param>
        public DeleteCommunicationPackageWithConnectionsCommand(CommunicationPackage communicationPackage, ExecutableApplication executableApplication, bool moveConnections2Standard)
            : base(executableApplication, communicationPackage)
        {
            // All connection handling is queued as PreCommands in the constructor, based on the
            // package's connections at construction time.
            this.executableApplication = executableApplication;

            // Delete mode: one delete command for each connection in the package.
            if (!moveConnections2Standard)
            {
                // An empty package queues no pre-commands.
                foreach (SignalConnection signalConnection in CommunicationPackage.SignalConnections)
                {
                    var deletePortConnectionCommand = new CommunicationCommands.PortConnectionCommands.DeletePortConnectionCommand(signalConnection);
                    PreCommands.Add(deletePortConnectionCommand);
                }
            }
            else
            {
                CommunicationPackage targetPackage;
                // Move mode: without a standard package, a new one is created and typed as
                // standard through two pre-commands, in that order, before the moves.
                if (!this.executableApplication.StandardCommunicationPackage.HasValue)
                {
                    //Create a new standard communication package
                    targetPackage = new CommunicationPackage();
                    // The add must precede the type change, because the type change takes the
                    // application together with the package.
                    var addStandardCommPackageToEACommand = new AddCommunicationPackageCommand(targetPackage, this.executableApplication);
                    var setStandardCommTypeCommand = new CommunicationCommands.CommunicationPackageCommands.SetCommunicationTypeUpdateNameAndProtocolCommand(targetPackage, this.executableApplication, CommunicationPackageType.Standard);
                    PreCommands.Add(addStandardCommPackageToEACommand);
                    PreCommands.Add(setStandardCommTypeCommand);
                }
                else
                {
                    //"Reuse" the existing standard communication package
                    targetPackage = (CommunicationPackage)this.executableApplication.StandardCommunicationPackage.Value;
                }

                // Each connection is moved to the target package, whether new or reused; the move
                // commands come after any creation commands.
                foreach (SignalConnection signalConnection in CommunicationPackage.SignalConnections)
                {
                    CommunicationCommands.PortConnectionCommands.MovePortConnectionCommand movePortConnectionCommand = new CommunicationCommands.PortConnectionCommands.MovePortConnectionCommand(signalConnection, targetPackage);
                    PreCommands.Add(movePortConnectionCommand);
                }
            }
        }

        /// <summary>
        /// Contains the <see cref="CommunicationPackage"/> which was injected via constructor
        /// </summary>
        private CommunicationPackage CommunicationPackage => (CommunicationPackage)AffectedObject;

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // The parent is cleared before removal; undo sets the parent and then re-adds.
            CommunicationPackage.SetParent(null);
            executableApplication.RemoveCommunicationPackage(CommunicationPackage);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            CommunicationPackage.SetParent(executableApplication);
            executableApplication.AddCommunicationPackage(CommunicationPackage);
        }
    }
}
