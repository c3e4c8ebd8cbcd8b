using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Set the meta data to an executable application
    /// </summary>
    internal class SetMetaDataCommand : AbstractCommand
    {
        /// <summary>
        /// New meta data
        /// </summary>
        private readonly ExecutableApplicationMetaData metaData;

        /// <summary>
        /// Old meta data
        /// </summary>
        private readonly ExecutableApplicationMetaData oldMetaData;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetMetaDataCommand"/> class.
        /// </summary>
        /// <param name="executableApplication">Executable application</param>
        /// <param name="metaData">New meta data</param>
        public SetMetaDataCommand(ExecutableApplication executableApplication, ExecutableApplicationMetaData metaData) : base(executableApplication)
        {
            this.metaData = metaData;
            // The old metadata is captured at construction, and undo restores exactly that object.
            // Either value may be null, which is why the parent updates are null-guarded.
            oldMetaData = (ExecutableApplicationMetaData)executableApplication.MetaData;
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
            // The parent links are updated before the property is assigned, so that only the
            // attached metadata points at the application.
            oldMetaData?.SetParent(null);
            metaData?.SetParent(ExecutableApplication);

            ExecutableApplication.MetaData = metaData;
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            metaData?.SetParent(null);
            oldMetaData?.SetParent(ExecutableApplication);

            ExecutableApplication.MetaData = oldMetaData;
        }
    }
}
