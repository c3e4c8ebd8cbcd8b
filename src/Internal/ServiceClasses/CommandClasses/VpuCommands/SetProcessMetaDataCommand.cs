/*
 * Swaps the meta data object of a vpu and swaps it back on undo. The command holds both the new
 * and the old ProcessMetaData. Each direction first moves the parent link from the outgoing object
 * to the incoming one. It then assigns the incoming object to the concrete vpu's MetaData
 * property.
 */
using System;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;


namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands
{
    /// <summary>
    /// Command to set meta data of a given <see cref="IVpu"/>.
    /// </summary>
    internal class SetProcessMetaDataCommand : AbstractCommand
    {
        // ------------------------------------------------ Constructor ------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="SetProcessMetaDataCommand" /> class.
        /// </summary>
        /// <param name="vpu">The vpu.</param>
        /// <param name="metaData">The meta data.</param>
        public SetProcessMetaDataCommand(IVpu vpu, ProcessMetaData metaData)
            : base(vpu)
        {
            // Null is allowed for the new meta data; the null-conditional calls below skip the
            // parent update, and null is then assigned.
            this.metaData = metaData;
            // The current meta data is cast to ProcessMetaData; a null value passes through, while
            // another implementation of the interface would make the constructor throw.
            this.oldMetaData = (ProcessMetaData)vpu.MetaData;
        }

        // --------------------------------------------------- Properties ----------------------------------------------

        // Gets the vpu object
        private IVpu Vpu => (IVpu)this.AffectedObject;

        // ------------------------------------------------- Public method ----------------------------------------------
        /// <summary>
        /// Executes this command.
        /// </summary>
        protected override void InternalExecute()
        {
            // Detaching the outgoing object before attaching the incoming one means that, if both
            // are the same instance, it ends up parented to the vpu.
            this.oldMetaData?.SetParent(null);
            this.metaData?.SetParent(this.Vpu);

            // The MetaData setter is reached through the concrete type; a vpu of any other type
            // throws with its type name passed as the parameter name.
            switch (this.Vpu)
            {
                case ApplicationProcess ap:
                    ap.MetaData = this.metaData;
                    break;
                case TargetMachine tm:
                    tm.MetaData = this.metaData;
                    break;
                case SimulatorExtension se:
                    se.MetaData = this.metaData;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.Vpu.GetType().Name);
            }
        }


        /// <summary>
        /// Undoes the command.
        /// </summary>
        protected override void InternalUndo()
        {
            // Undo reverses the roles: the new object loses its parent, and the old one, if any,
            // is parented to the vpu again.
            this.metaData?.SetParent(null);
            this.oldMetaData?.SetParent(this.Vpu);

            switch (this.Vpu)
            {
                case ApplicationProcess ap:
                    ap.MetaData = this.oldMetaData;
                    break;
                case TargetMachine tm:
                    tm.MetaData = this.oldMetaData;
                    break;
                case SimulatorExtension se:
                    se.MetaData = this.oldMetaData;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(this.Vpu.GetType().Name);
            }
        }


        // ------------------------------------------------ Private fields --------------------------------------------
        private readonly ProcessMetaData metaData;
        private readonly ProcessMetaData oldMetaData;
    }
}
