using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Set the source container to an executable application
    /// </summary>
    internal class SetExecutableApplicationSourceContainerCommand : AbstractCommand
    {
        /// <summary>
        /// New Source container
        /// </summary>
        private readonly SourceContainer newSourceContainer;

        /// <summary>
        /// Old Source container
        /// </summary>
        private readonly SourceContainer oldSourceContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetExecutableApplicationSourceContainerCommand"/> class.
        /// </summary>
        /// <param name="affectedObject">Executable application</param>
        /// <param name="newSourceContainer">New source container</param>
        public SetExecutableApplicationSourceContainerCommand(IExecutableApplication affectedObject, SourceContainer newSourceContainer) :
            base(affectedObject)
        {
            this.newSourceContainer = newSourceContainer;
            // The old container is read when the command is built. Its value may be null, and the
            // calls below are null-guarded for either container.
            oldSourceContainer = (SourceContainer)ExecutableApplication.SourceContainer.Value;
        }

        /// <summary>
        /// Gets Executable application
        /// </summary>
        private ExecutableApplication ExecutableApplication
        {
            get { return (ExecutableApplication)AffectedObject; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            // The old container is detached and the new one is reparented to the application
            // before the application is switched over. Undo mirrors this, so each container's
            // parent always matches whether it is attached.
            oldSourceContainer?.SetParent(null);
            newSourceContainer?.SetParent(ExecutableApplication);
            ExecutableApplication.SetSourceContainer(newSourceContainer);
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            // Reverses execute, detaching the new container and restoring the old one with its
            // parent.
            newSourceContainer?.SetParent(null);
            oldSourceContainer?.SetParent(ExecutableApplication);
            ExecutableApplication.SetSourceContainer(oldSourceContainer);
        }
    }
}
