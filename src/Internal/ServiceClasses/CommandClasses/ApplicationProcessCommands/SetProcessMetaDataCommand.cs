/*
 * Replaces the ProcessMetaData of an application process or target machine as an undoable command.
 * It keeps the metadata's parent link in step with the owner's MetaData property. The previous
 * metadata is read through IBusConnectedObject.MetaData when the command is constructed, and undo
 * writes it back.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetProcessMetaDataCommand : AbstractCommand
    {
        private readonly ProcessMetaData metaData;
        private readonly ProcessMetaData oldMetaData;

        public SetProcessMetaDataCommand(IBusConnectedObject ap, ProcessMetaData metaData) : base(ap)
        {
            this.metaData = metaData;
            // Captured at construction, so undo brings back this value even if MetaData changed
            // between building and executing the command. If this is null, undo assigns null and
            // skips the parent update.
            oldMetaData = (ProcessMetaData) ap.MetaData;
        }

        private IBusConnectedObject BusConnectedObject => (IBusConnectedObject) AffectedObject;

        protected override void InternalExecute()
        {
            // Detach the old metadata and attach the new one before the owner's property is
            // switched.
            oldMetaData?.SetParent(null);
            metaData?.SetParent(BusConnectedObject);

            // Only the concrete ApplicationProcess type takes the first branch in both methods;
            // every other owner is cast to TargetMachine.
            if (BusConnectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) BusConnectedObject).MetaData = metaData;
            }
            else
            {
                ((TargetMachine) BusConnectedObject).MetaData = metaData;
            }
        }

        protected override void InternalUndo()
        {
            metaData?.SetParent(null);
            oldMetaData?.SetParent(BusConnectedObject);

            if (BusConnectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) BusConnectedObject).MetaData = oldMetaData;
            }
            else
            {
                ((TargetMachine) BusConnectedObject).MetaData = oldMetaData;
            }
        }
    }
}
