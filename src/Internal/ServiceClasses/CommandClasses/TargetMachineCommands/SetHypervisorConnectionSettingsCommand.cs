/*
 * Replaces the hypervisor connection settings of a target machine and puts the earlier settings
 * back on undo. The constructor captures both values, InternalExecute writes the new one to the
 * machine's property and InternalUndo writes the captured old one, so the pair can be run back and
 * forth without reading the machine again.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands
{
    /// <summary>
    /// Command for setting the <see cref="IHypervisorConnectionSettings"/> of a <see cref="TargetMachine"/>
    /// </summary>
    internal class SetHypervisorConnectionSettingsCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetHypervisorConnectionSettingsCommand" /> class.
        /// </summary>
        /// <param name="affectedObject">The affected entity</param>
        /// <param name="hypervisorConnectionSettings">The <see cref="HypervisorConnectionSettings"/></param>
        public SetHypervisorConnectionSettingsCommand(TargetMachine affectedObject, HypervisorConnectionSettings hypervisorConnectionSettings)
            : base(affectedObject)
        {
            // The new settings are stored as given; a null argument is not checked here and would
            // be written to the machine as is.
            this.hypervisorConnectionSettings = hypervisorConnectionSettings;
            // The old value is read now, at construction, not at execute time; if the machine's
            // settings change between the two, undo restores the value seen here.
            this.oldHypervisorConnectionSettings = affectedObject.HypervisorConnectionSettings;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            ((TargetMachine)this.AffectedObject).HypervisorConnectionSettings = this.hypervisorConnectionSettings;
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            ((TargetMachine)this.AffectedObject).HypervisorConnectionSettings = this.oldHypervisorConnectionSettings;
        }

        // --------------------------------------------------- Fields  ----------------------------------------------

        private readonly IHypervisorConnectionSettings oldHypervisorConnectionSettings;
        /// <summary>
        /// Typed as the concrete class, unlike the old value, which keeps whatever implementation
        /// the machine held.
        /// </summary>
        private readonly HypervisorConnectionSettings hypervisorConnectionSettings;
    }
}
