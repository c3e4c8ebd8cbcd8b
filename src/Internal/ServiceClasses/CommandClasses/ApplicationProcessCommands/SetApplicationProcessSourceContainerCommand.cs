/*
 * Swaps the source container held by an application process or a target machine, as an undoable
 * command. The constructor records the container in place when the command is built. Execute and
 * undo then move both the parent links and the owner's slot between the recorded container and the
 * new one, in mirror order. Any owner that does not implement IApplicationProcess is cast to
 * TargetMachine.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetApplicationProcessSourceContainerCommand : AbstractCommand
    {
        /// <summary>
        /// May be null: the null-conditional calls then skip its parent update, and null is passed
        /// to the owner's SetSourceContainer.
        /// </summary>
        private readonly SourceContainer newSourceContainer;
        private readonly SourceContainer oldSourceContainer;

        public SetApplicationProcessSourceContainerCommand(IBusConnectedObject busConnectedObject,
            SourceContainer newSourceContainer) : base(busConnectedObject)
        {
            this.newSourceContainer = newSourceContainer;
            // Read from the owner's SourceContainer.Value at construction, so undo restores the
            // container of that moment even if the slot changed before execute ran.
            oldSourceContainer = busConnectedObject is IApplicationProcess
                ? (SourceContainer) ((ApplicationProcess) busConnectedObject).SourceContainer.Value
                : (SourceContainer) ((TargetMachine) busConnectedObject).SourceContainer.Value;
        }

        protected override void InternalExecute()
        {
            // The old container loses the owner as parent and the new one takes it, before the
            // owner's slot is switched.
            oldSourceContainer?.SetParent(null);
            newSourceContainer?.SetParent((IBusConnectedObject) AffectedObject);

            if (AffectedObject is IApplicationProcess)
            {
                ((ApplicationProcess) AffectedObject).SetSourceContainer(newSourceContainer);
            }
            else
            {
                ((TargetMachine) AffectedObject).SetSourceContainer(newSourceContainer);
            }
        }

        protected override void InternalUndo()
        {
            newSourceContainer?.SetParent(null);
            // Undo mirrors execute step for step, with the roles of the two containers swapped.
            oldSourceContainer?.SetParent((IBusConnectedObject) AffectedObject);

            if (AffectedObject is IApplicationProcess)
            {
                ((ApplicationProcess) AffectedObject).SetSourceContainer(oldSourceContainer);
            }
            else
            {
                ((TargetMachine) AffectedObject).SetSourceContainer(oldSourceContainer);
            }
        }
    }
}
