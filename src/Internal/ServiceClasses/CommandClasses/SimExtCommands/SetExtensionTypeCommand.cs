using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to set value to <see cref="SimulatorExtension.ExtensionType"/>
    /// </summary>
    internal class SetExtensionTypeCommand : AbstractCommand
    {
        /// <summary>
        /// <see cref="SimulatorExtension.ExtensionType"/>
        /// </summary>
        private readonly string ExtensionType;

        /// <summary>
        /// current value stored to allow undo operation
        /// </summary>
        private readonly string oldExtensionType;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="affectedObject">simulator extension</param>
        /// <param name="ExtensionType"><see cref="SimulatorExtension.ExtensionType"/></param>
        public SetExtensionTypeCommand(SimulatorExtension affectedObject, string ExtensionType) : base(affectedObject)
        {
            // Snapshot of the current type taken at construction; undo restores it, including
            // null.
            this.ExtensionType = ExtensionType;
            // Read before execute runs; repeated execution still undoes to this original value.
            oldExtensionType = affectedObject.ExtensionType;
        }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            ((SimulatorExtension)AffectedObject).ExtensionType = ExtensionType;
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            ((SimulatorExtension)AffectedObject).ExtensionType = oldExtensionType;
        }
    }
}
