/*
 * Sets the file system identifier of an application process or target machine, and restores the
 * earlier value on undo. The earlier value is read once in the constructor, so undo returns to the
 * value present when this command was built, not to whatever value was present at execute time.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusConnectedObjectCommands
{
    internal class SetBusConnectedObjectFileSystemIdentifierCommand : AbstractCommand
    {
        private readonly string newFileSystemIdentifier;
        private readonly string oldFileSystemIdentifier;

        public SetBusConnectedObjectFileSystemIdentifierCommand(
            IBusConnectedObject affectedEntity, string fileSystemIdentifier) : base(affectedEntity)
        {
            this.newFileSystemIdentifier = fileSystemIdentifier;
            // Captured at construction; the constructor itself changes nothing on the entity.
            this.oldFileSystemIdentifier = affectedEntity.FileSystemIdentifier;
        }


        protected override void InternalExecute()
        {
            // The two concrete types are tested separately; an affected object of neither type is
            // left unchanged in both execute and undo.
            if (this.AffectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) this.AffectedObject).FileSystemIdentifier = this.newFileSystemIdentifier;
            }
            else if (this.AffectedObject is TargetMachine)
            {
                ((TargetMachine) this.AffectedObject).FileSystemIdentifier = this.newFileSystemIdentifier;
            }
        }

        protected override void InternalUndo()
        {
            if (this.AffectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) this.AffectedObject).FileSystemIdentifier = this.oldFileSystemIdentifier;
            }
            else if (this.AffectedObject is TargetMachine)
            {
                ((TargetMachine) this.AffectedObject).FileSystemIdentifier = this.oldFileSystemIdentifier;
            }
        }
    }
}
