using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands
{
    /// <summary>
    /// Internal command used to remove a <see cref="Port"/> from a <see cref="PortContainer"/>.
    /// </summary>
    internal class RemovePortCommand : AbstractRemoveCommand
    {
        #region Properties

        /// <summary>
        /// Cast of AffectedObject; the constructor only accepts a Port, so the cast matches.
        /// </summary>
        private Port Port{ get { return (Port)this.AffectedObject; } }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePortCommand" /> class.
        /// </summary>
        /// <param name="affectedEntity">
        /// The affected <see cref="PortContainer"/> object.
        /// </param>
        /// <param name="toBeRemovedObject">
        /// The <see cref="Port"/> that should be removed.
        /// </param>
        public RemovePortCommand(PortContainer affectedEntity, Port toBeRemovedObject) : base(affectedEntity, toBeRemovedObject)
        {
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            ((PortContainer)this.AffectedContainer).RemovePort(this.AffectedObject);
            // Clears the parent and process links after removal so the detached port keeps no
            // stale references.
            Port.SetParent(null);
            Port.ParentProcess = null;
        }

        protected override void InternalUndo()
        {
            ((PortContainer)this.AffectedContainer).AddPort(this.AffectedObject);
            // Undo reattaches the port and takes the process from the container as it is now, not
            // as it was when the port was removed.
            Port.SetParent((PortContainer)this.AffectedContainer);
            Port.ParentProcess = ((PortContainer)this.AffectedContainer).ParentProcess;
        }

        #endregion // For internal use
    }
}
