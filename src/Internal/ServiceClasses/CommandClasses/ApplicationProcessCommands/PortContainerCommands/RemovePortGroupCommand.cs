using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands
{
    /// <summary>
    /// Internal command used to remove a <see cref="PortGroup"/> from a <see cref="PortContainer"/>.
    /// </summary>
    internal class RemovePortGroupCommand : AbstractRemoveCommand
    {
        #region Properties

        /// <summary>
        /// Cast of AffectedObject; the constructor only accepts a PortGroup, so the cast matches.
        /// </summary>
        private PortGroup PortGroupp{ get { return (PortGroup)this.AffectedObject; } }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePortGroupCommand" /> class.
        /// </summary>
        /// <param name="affectedEntity">
        /// The affected <see cref="PortContainer"/> object.
        /// </param>
        /// <param name="toBeRemovedObject">
        /// The <see cref="PortGroup"/> that should be removed.
        /// </param>
        public RemovePortGroupCommand(PortContainer affectedEntity, PortGroup toBeRemovedObject) : base(affectedEntity, toBeRemovedObject)
        {
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            ((PortContainer)this.AffectedContainer).RemovePortGroup(this.AffectedObject);
            // Removal detaches both the container link and the process link so that the group is
            // fully orphaned.
            PortGroupp.SetParent(null);
            PortGroupp.ParentProcess = null;
        }

        protected override void InternalUndo()
        {
            ((PortContainer)this.AffectedContainer).AddPortGroup(this.AffectedObject);
            // Undo restores the parent and takes ParentProcess from the container's current value
            // rather than a value stored at removal.
            PortGroupp.SetParent((PortContainer)this.AffectedContainer);
            PortGroupp.ParentProcess = ((PortContainer)this.AffectedContainer).ParentProcess;
        }

        #endregion // For internal use
    }
}
