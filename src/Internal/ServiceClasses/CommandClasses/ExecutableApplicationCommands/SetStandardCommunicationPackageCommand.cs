using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Set the standard communication package to a <see cref="ExecutableApplication"/>
    /// </summary>
    internal class SetStandardCommunicationPackageCommand : AbstractCommand
    {
        /// <summary>
        /// new package
        /// </summary>
        private readonly CommunicationPackage communicationPackage;

        /// <summary>
        /// old package
        /// </summary>
        private readonly ICommunicationPackage oldStandard;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetStandardCommunicationPackageCommand"/> class.
        /// </summary>
        /// <param name="executableApplication">Executable Application</param>
        /// <param name="communicationPackage">Communication package</param>
        public SetStandardCommunicationPackageCommand(ExecutableApplication executableApplication, CommunicationPackage communicationPackage) :
            base(executableApplication)
        {
            this.communicationPackage = communicationPackage;
            // Only the old package is remembered here. No parent links are touched, unlike the
            // other setters. The new package may be null.
            oldStandard = ExecutableApplication.StandardCommunicationPackage.Value;
        }

        private ExecutableApplication ExecutableApplication
        {
            get { return (ExecutableApplication)AffectedObject; }
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        protected override void InternalExecute()
        {
            ExecutableApplication.SetStandardCommunicationPackage(communicationPackage);
        }

        /// <summary>
        /// Un-does the command
        /// </summary>
        protected override void InternalUndo()
        {
            // Restores the package captured at construction, which may be null.
            ExecutableApplication.SetStandardCommunicationPackage(oldStandard);
        }
    }
}
