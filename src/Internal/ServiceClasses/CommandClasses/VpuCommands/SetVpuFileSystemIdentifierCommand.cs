using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command for setting the file system identifier for <see cref="IVpu"/>.
    /// </summary>
    internal class SetVpuFileSystemIdentifierCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetVpuFileSystemIdentifierCommand" /> class.
        /// </summary>
        /// <param name="affectedEntity">The affected entity</param>
        /// <param name="fileSystemIdentifier">The file system identifier</param>
        public SetVpuFileSystemIdentifierCommand(IVpu affectedEntity, string fileSystemIdentifier)
            : base(affectedEntity)
        {
            this.newFileSystemIdentifier = fileSystemIdentifier;
            // A null or empty identifier is stored and restored as it is; there is no validation
            // here.
            this.oldFileSystemIdentifier = affectedEntity.FileSystemIdentifier;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            ((Vpu)this.AffectedObject).FileSystemIdentifier = this.newFileSystemIdentifier;
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            ((Vpu)this.AffectedObject).FileSystemIdentifier = this.oldFileSystemIdentifier;
        }

        // --------------------------------------------------- Fields  ----------------------------------------------
        private readonly string newFileSystemIdentifier;
        private readonly string oldFileSystemIdentifier;
    }
}
