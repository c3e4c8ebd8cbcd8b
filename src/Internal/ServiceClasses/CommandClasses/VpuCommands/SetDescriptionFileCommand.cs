using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command for setting the description file of a vpu
    /// </summary>
    internal class SetDescriptionFileCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetDescriptionFileCommand" /> class.
        /// </summary>
        /// <param name="vpu">The process the description file is set to</param>
        /// <param name="descriptionFile">The description file</param>
        public SetDescriptionFileCommand(IVpu vpu, FileReference descriptionFile)
            : base(vpu)
        {
            this.descriptionFile = descriptionFile;

            // The old file is captured at construction. Any vpu that is neither an
            // ApplicationProcess nor a SimulatorExtension must be a TargetMachine, or this cast throws.
            this.oldDescriptionFile = vpu is ApplicationProcess ap ? ap.FileReferences.DescriptionFile.Value
                : vpu is SimulatorExtension se ? se.FileReferences.DescriptionFile.Value
                : ((TargetMachine)vpu).FileReferences.DescriptionFile.Value;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// The DescriptionFile is set to the new <see cref="FileReference"/>
        /// </summary>
        protected override void InternalExecute()
        {
            // There is no exception branch here; every other vpu is cast to TargetMachine, so
            // other vpu types fail with a cast error.
            switch (this.AffectedObject)
            {
                case ApplicationProcess applicationProcess:
                    ((ApplicationProcessFileReferences)applicationProcess.FileReferences).SetDescriptionFile(this.descriptionFile);
                    break;
                case SimulatorExtension simulatorExtension:
                    ((SimulatorExtensionFileReferences)simulatorExtension.FileReferences).SetDescriptionFile(this.descriptionFile);
                    break;
                default:
                    ((TargetMachineFileReferences)((TargetMachine)this.AffectedObject).FileReferences).SetDescriptionFile(this.descriptionFile);
                    break;
            }
        }


        /// <summary>
        /// The affected FileReference is set back to the old FileReference
        /// </summary>
        protected override void InternalUndo()
        {
            switch (this.AffectedObject)
            {
                case ApplicationProcess applicationProcess:
                    // When no description file existed before, undo calls Reset instead of setting
                    // null, so the unset state comes back.
                    if (this.oldDescriptionFile != null)
                    {
                        ((ApplicationProcessFileReferences)applicationProcess.FileReferences).SetDescriptionFile(this.oldDescriptionFile);
                    }
                    else
                    {
                        ((ApplicationProcessFileReferences)applicationProcess.FileReferences).ResetDescriptionFile();
                    }
                    break;
                case SimulatorExtension simulatorExtension:
                    if (this.oldDescriptionFile != null)
                    {
                        ((SimulatorExtensionFileReferences)simulatorExtension.FileReferences).SetDescriptionFile(this.oldDescriptionFile);
                    }
                    else
                    {
                        ((SimulatorExtensionFileReferences)simulatorExtension.FileReferences).ResetDescriptionFile();
                    }
                    break;
                default:
                    if (this.oldDescriptionFile != null)
                    {
                        ((TargetMachineFileReferences)((TargetMachine)this.AffectedObject).FileReferences).SetDescriptionFile(this.oldDescriptionFile);
                    }
                    else
                    {
                        ((TargetMachineFileReferences)((TargetMachine)this.AffectedObject).FileReferences).ResetDescriptionFile();
                    }
                    break;
            }
        }

        // --------------------------------------------------- Fields  ----------------------------------------------
        private readonly FileReference descriptionFile;
        /// <summary>
        /// This field is typed as the interface because it comes from the Value of the current
        /// reference.
        /// </summary>
        private readonly IFileReference oldDescriptionFile;
    }
}
