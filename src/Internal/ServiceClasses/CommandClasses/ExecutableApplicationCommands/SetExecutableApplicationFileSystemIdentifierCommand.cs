using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Sets the file system identifier of the executable application.
    /// </summary>
    internal class SetExecutableApplicationFileSystemIdentifierCommand : AbstractCommand
    {
        private readonly string newFileSystemIdentifier;
        private readonly string oldFileSystemIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetExecutableApplicationFileSystemIdentifierCommand"/> class.
        /// </summary>
        /// <param name="affectedEntity">Executable application.</param>
        /// <param name="fileName">File system identifier.</param>
        public SetExecutableApplicationFileSystemIdentifierCommand(ExecutableApplication affectedEntity, string fileName) : base(affectedEntity)
        {
            newFileSystemIdentifier = fileName;
            // The old identifier is captured when the command is built, not when it executes. Undo
            // restores that value even if the identifier changed in between. A null new value is
            // stored as given.
            oldFileSystemIdentifier = ExecutableApplication.FileSystemIdentifier;
        }

        private ExecutableApplication ExecutableApplication
        {
            get { return (ExecutableApplication)AffectedObject; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            ExecutableApplication.FileSystemIdentifier = newFileSystemIdentifier;
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            ExecutableApplication.FileSystemIdentifier = oldFileSystemIdentifier;
        }
    }
}
