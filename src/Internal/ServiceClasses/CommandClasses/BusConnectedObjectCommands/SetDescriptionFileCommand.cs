/*
 * Replaces the description file reference in the FileReferences of an application process or
 * target machine, as an undoable command. The constructor reads the current reference through
 * DescriptionFile.Value, and execute installs the new FileReference. Undo either reinstalls the
 * recorded reference or, when none was recorded, calls ResetDescriptionFile.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusConnectedObjectCommands
{
    internal class SetDescriptionFileCommand : AbstractCommand
    {
        private readonly FileReference descriptionFile;
        /// <summary>
        /// Held as IFileReference, the type read back from the owner, while the new value is the
        /// concrete FileReference given to the constructor.
        /// </summary>
        private readonly IFileReference oldDescriptionFile;

        public SetDescriptionFileCommand(IBusConnectedObject busConnectedObject, FileReference descriptionFile) : base(
            busConnectedObject)
        {
            this.descriptionFile = descriptionFile;
            // Read at construction, so undo restores the reference of that moment even if it
            // changed before execute ran.
            oldDescriptionFile = busConnectedObject is ApplicationProcess
                ? ((ApplicationProcess) busConnectedObject).FileReferences.DescriptionFile.Value
                : ((TargetMachine) busConnectedObject).FileReferences.DescriptionFile.Value;
        }

        protected override void InternalExecute()
        {
            // Only the concrete ApplicationProcess type takes the first branch in both methods;
            // any other owner is cast to TargetMachine.
            if (AffectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) AffectedObject).FileReferences.SetDescriptionFile(descriptionFile);
            }
            else
            {
                ((TargetMachine) AffectedObject).FileReferences.SetDescriptionFile(descriptionFile);
            }
        }

        protected override void InternalUndo()
        {
            if (AffectedObject is ApplicationProcess)
            {
                // A null recorded reference is undone with ResetDescriptionFile instead of passing
                // null to SetDescriptionFile. The TargetMachine branch below makes the same
                // choice.
                if (oldDescriptionFile != null)
                {
                    ((ApplicationProcess) AffectedObject).FileReferences.SetDescriptionFile(oldDescriptionFile);
                }
                else
                {
                    ((ApplicationProcess) AffectedObject).FileReferences.ResetDescriptionFile();
                }
            }
            else
            {
                if (oldDescriptionFile != null)
                {
                    ((TargetMachine) AffectedObject).FileReferences.SetDescriptionFile(oldDescriptionFile);
                }
                else
                {
                    ((TargetMachine) AffectedObject).FileReferences.ResetDescriptionFile();
                }
            }
        }
    }
}
