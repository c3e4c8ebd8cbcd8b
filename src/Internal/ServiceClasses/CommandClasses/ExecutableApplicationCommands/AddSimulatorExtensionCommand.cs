using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to add a simulator extension to an executable application
    /// </summary>
    internal class AddSimulatorExtensionCommand : AbstractAddCommand
    {
        /// <summary>
        /// Constructor for <see cref="ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.SimulatorExtension"/>
        /// </summary>
        /// <param name="affectedContainer"><see cref="ExecutableApplication"/> to which <paramref name="toBeAddedObject"/> will be added to</param>
        /// <param name="toBeAddedObject"><see cref="SimulatorExtension"/> to be added</param>
        public AddSimulatorExtensionCommand(ExecutableApplication affectedContainer, SimulatorExtension toBeAddedObject) : base(affectedContainer, toBeAddedObject)
        {
            // These mirror the base arguments as settable properties; execute and undo use these
            // properties, not AffectedObject.
            this.ExecutableApplication = affectedContainer;
            this.SimulatorExtension = toBeAddedObject;
        }

        /// <summary>
        /// a reference of the <see cref="SimulatorExtension"/> which was inserted via constructor
        /// </summary>
        public SimulatorExtension SimulatorExtension { get; set; }

        /// <summary>
        /// a reference of the <see cref="ExecutableApplication"/> which was inserted via constructor
        /// </summary>
        public ExecutableApplication ExecutableApplication { get; set; }

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            this.ExecutableApplication.AddSimulatorExtension(this.SimulatorExtension);
            this.SimulatorExtension.SetParent(this.ExecutableApplication);
            // The extension is set as its own ParentProcess, the same as for an added application
            // process.
            this.SimulatorExtension.ParentProcess = this.SimulatorExtension;
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            this.ExecutableApplication.RemoveSimulatorExtension(this.SimulatorExtension);
            this.SimulatorExtension.SetParent(null);
            // Undo clears the parent and ParentProcess instead of restoring any earlier values.
            this.SimulatorExtension.ParentProcess = null;
        }
    }
}
