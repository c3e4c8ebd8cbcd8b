using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to add a <see cref="CommunicationPackage"/> to a <see cref="ExecutableApplication"/>
    /// </summary>
    internal class AddCommunicationPackageCommand : AbstractAddCommand
    {
        /// <summary>
        /// <see cref="ExecutableApplication"/> reference to be manipulated
        /// </summary>
        private readonly ExecutableApplication executableApplication;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="communicationPackage">package to be added</param>
        /// <param name="executableApplication">executable application which will contain the added communication package</param>
        public AddCommunicationPackageCommand(CommunicationPackage communicationPackage, ExecutableApplication executableApplication) : base(executableApplication, communicationPackage)
        {
            // The package is passed to the base and read back through AffectedObject.
            this.executableApplication = executableApplication;
        }

        private CommunicationPackage CommunicationPackage => (CommunicationPackage)AffectedObject;

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // Execute adds then sets the parent; undo reverses both steps.
            executableApplication.AddCommunicationPackage(CommunicationPackage);
            CommunicationPackage.SetParent(executableApplication);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            executableApplication.RemoveCommunicationPackage(CommunicationPackage);
            CommunicationPackage.SetParent(null);
        }
    }
}
