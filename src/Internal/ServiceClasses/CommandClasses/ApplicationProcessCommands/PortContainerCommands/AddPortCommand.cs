using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands
{
    /// <summary>
    /// Internal command used to add a <see cref="Port"/> to a <see cref="PortContainer"/>.
    /// </summary>
    internal class AddPortCommand : AbstractAddCommand
    {
        #region Properties

        private Port Port
        {
            // Reads the added port from AffectedObject; the constructor only accepts a Port, so
            // the cast matches.
            get { return (Port)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddPortCommand"/> class.
        /// </summary>
        /// <param name="affectedContainer">
        /// The affected <see cref="PortContainer"/> object.
        /// </param>
        /// <param name="toBeAddedObject">
        /// The object of type <see cref="Port"/> to be added.
        /// </param>
        public AddPortCommand(PortContainer affectedContainer, Port toBeAddedObject)
            : base(affectedContainer, toBeAddedObject)
        {
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            ((PortContainer)this.AffectedContainer).AddPort(this.AffectedObject);
            // The parent link is set after the container holds the port, which keeps the container
            // list and the port's back-references consistent.
            Port.SetParent((PortContainer)this.AffectedContainer);
            // Copies the container's current ParentProcess, so the port gets whatever process the
            // container belongs to at execution time.
            Port.ParentProcess = ((PortContainer)this.AffectedContainer).ParentProcess;
        }

        protected override void InternalUndo()
        {
            ((PortContainer)this.AffectedContainer).RemovePort(this.AffectedObject);
            // Undo clears both back-references so a removed port never points at its former
            // container or process.
            Port.SetParent(null);
            Port.ParentProcess = null;
        }

        #endregion // For internal use
    }
}
