/*
 * Sets the version string of an application process, target machine or simulator extension, and
 * restores the previous string on undo. The old version is read through the IVpu interface at
 * construction. Both directions write through the concrete class's Version property, chosen by a
 * type switch.
 */
using System;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command for setting the <see cref="IVpu.Version"/>.
    /// </summary>
    internal class SetVersionCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetVersionCommand" /> class.
        /// </summary>
        /// <param name="vpu">The affected vpu</param>
        /// <param name="version">The version</param>
        public SetVersionCommand(IVpu vpu, string version)
            : base(vpu)
        {
            // The string is stored as given; null or empty values are not checked here.
            this.newVersion = version;
            // Captured before execute runs, so undo returns to the version seen at construction
            // even if it was changed in between.
            this.oldVersion = vpu.Version;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            // Application processes, target machines and simulator extensions carry a version.
            switch (this.AffectedObject)
            {
                // Unlike the other vpu commands, this switch has no default branch: a vpu of any
                // other type is left unchanged and no exception is raised.
                case ApplicationProcess applicationProcess:
                    applicationProcess.Version = this.newVersion;
                    break;
                case TargetMachine targetMachine:
                    targetMachine.Version = this.newVersion;
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.Version = this.newVersion;
                    break;
            }
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            // Undo follows the same three cases, so for an unmatched type it likewise changes
            // nothing.
            switch (this.AffectedObject)
            {
                case ApplicationProcess applicationProcess:
                    applicationProcess.Version = this.oldVersion;
                    break;
                case TargetMachine targetMachine:
                    targetMachine.Version = this.oldVersion;
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.Version = this.oldVersion;
                    break;
            }
        }

        // --------------------------------------------------- Fields  ----------------------------------------------
        private readonly string newVersion;
        private readonly string oldVersion;
    }
}
