using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands
{
    /// <summary>
    /// Internal command used to add a <see cref="PortGroup"/> to a <see cref="PortContainer"/>.
    /// </summary>
    internal class AddPortGroupCommand : AbstractAddCommand
    {
        #region Properties

       private PortGroup PortGroupp
        {
            // Cast of AffectedObject; the constructor only accepts a PortGroup, so the cast
            // matches.
            get { return (PortGroup)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPortGroupCommand"/> class.
        /// </summary>
        /// <param name="affectedContainer">
        /// The affected <see cref="PortContainer"/> object.
        /// </param>
        /// <param name="toBeAddedObject">
        /// The object of type <see cref="PortGroup"/> to be added.
        /// </param>
        public AddPortGroupCommand(PortContainer affectedContainer, PortGroup toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            ((PortContainer)this.AffectedContainer).AddPortGroup(this.PortGroupp);
            // Links the group to its container after insertion so the container's collection and
            // the group's parent link agree.
            PortGroupp.SetParent((PortContainer)this.AffectedContainer);
            // Takes ParentProcess from the container at execution time, so a container without a
            // process leaves the group without one too.
            PortGroupp.ParentProcess = ((PortContainer)this.AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
        {
            ((PortContainer)this.AffectedContainer).RemovePortGroup(this.PortGroupp);
            // Undo detaches both references, mirroring execute in reverse order: collection first,
            // then parent and process.
            PortGroupp.SetParent(null);
            PortGroupp.ParentProcess = null;
        }

        #endregion // For internal use
    }
}
