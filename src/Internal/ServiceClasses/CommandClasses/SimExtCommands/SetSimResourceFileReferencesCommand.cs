using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands
{
    /// <summary>
    /// command to set the <see cref="SimulatorExtensionFileReferences"/>
    /// </summary>
    internal class SetSimResourceFileReferencesCommand : AbstractCommand
    {
        /// <summary>
        /// new file references to be set
        /// </summary>
        private readonly SimulatorExtensionFileReferences fileReferences;

        /// <summary>
        /// old file references, so they can be restored if needed (e.g. undo)
        /// </summary>
        private readonly SimulatorExtensionFileReferences oldFileReferences;

        /// <summary>
        /// default ctor used for initialization
        /// </summary>
        /// <param name="affectedObject"> object whose file references is to be modified </param>
        /// <param name="fileReferences"> new fileReferences </param>
        public SetSimResourceFileReferencesCommand(SimulatorExtension affectedObject, SimulatorExtensionFileReferences fileReferences) : base(affectedObject)
        {
            // Null is allowed; the parent calls below are null-conditional.
            this.fileReferences = fileReferences;
            // The cast requires the current references to be of the concrete type, or to be null.
            oldFileReferences = (SimulatorExtensionFileReferences)affectedObject.FileReferences;
        }

        /// <summary>
        /// <see cref="SimulatorExtension"/> whose file references are affected
        /// </summary>
        private SimulatorExtension SimulatorExtension => (SimulatorExtension)AffectedObject;

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // Old references are detached before the new ones are attached, so the extension is
            // never left holding references with no parent.
            SimulatorExtension.FileReferences = fileReferences;
            oldFileReferences?.SetParent(null);
            fileReferences?.SetParent(SimulatorExtension);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            // Reverse of execute: the new references are detached and the old ones reattached.
            SimulatorExtension.FileReferences = oldFileReferences;
            fileReferences?.SetParent(null);
            oldFileReferences?.SetParent(SimulatorExtension);
        }
    }
}
