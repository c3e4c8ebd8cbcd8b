/*
 * Replaces the source container of a vpu and restores the earlier one on undo. The constructor
 * captures the new container and the current one. Execute and undo each move the parent link from
 * the outgoing container to the incoming one. They then hand the incoming container to the
 * concrete vpu's SetSourceContainer method, picked by a type switch that throws for any other vpu
 * type.
 */
using System;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command for setting the SourceContainer for <see cref="IVpu"/>.
    /// </summary>
    internal class SetVpuSourceContainerCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor -------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetVpuSourceContainerCommand" /> class.
        /// </summary>
        /// <param name="vpu">The affected entity</param>
        /// <param name="newSourceContainer">The new SourceContainer</param>
        public SetVpuSourceContainerCommand(IVpu vpu, SourceContainer newSourceContainer)
            : base(vpu)
        {
            // A null new container is accepted: no parent is set for it, and SetSourceContainer
            // then receives null.
            this.newSourceContainer = newSourceContainer;
            // The current value is taken with as, so a value of any other implementation, or no
            // value, leaves oldSourceContainer null; undo then passes null back to
            // SetSourceContainer and re-parents nothing.
            this.oldSourceContainer = vpu.SourceContainer.Value as SourceContainer;
        }

        // -------------------------------------------------- Overrides ---------------------------------------------

        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            // The old container is released before the new one is parented to the vpu. Either may
            // be null.
            this.oldSourceContainer?.SetParent(null);
            // The cast to IVpu relies on the affected object being the vpu passed to the
            // constructor.
            this.newSourceContainer?.SetParent((IVpu)this.AffectedObject);


            // Each supported vpu type exposes its own SetSourceContainer; any other type raises an
            // ArgumentOutOfRangeException carrying its type name.
            switch (this.AffectedObject)
            {
                case ApplicationProcess applicationProcess:
                    applicationProcess.SetSourceContainer(this.newSourceContainer);
                    break;
                case TargetMachine targetMachine:
                    targetMachine.SetSourceContainer(this.newSourceContainer);
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.SetSourceContainer(this.newSourceContainer);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.AffectedObject.GetType().Name);
            }
        }


        /// <summary>
        /// Undoes this command.
        /// </summary>
        protected override void InternalUndo()
        {
            // Undo mirrors execute with the roles swapped: the new container is detached first,
            // then the captured old one is parented to the vpu again before it is set back.
            this.newSourceContainer?.SetParent(null);
            this.oldSourceContainer?.SetParent((IVpu)this.AffectedObject);

            switch (this.AffectedObject)
            {
                case ApplicationProcess applicationProcess:
                    applicationProcess.SetSourceContainer(this.oldSourceContainer);
                    break;
                case TargetMachine targetMachine:
                    targetMachine.SetSourceContainer(this.oldSourceContainer);
                    break;
                case SimulatorExtension simulatorExtension:
                    simulatorExtension.SetSourceContainer(this.oldSourceContainer);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.AffectedObject.GetType().Name);
            }
        }

        // --------------------------------------------------- Fields  ----------------------------------------------
        private readonly SourceContainer newSourceContainer;
        private readonly SourceContainer oldSourceContainer;
    }
}
