using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands
{
    /// <summary>
    /// Internal command used to set the unit of a <see cref="Signal"/> entity.
    /// </summary>
    internal class SetUnitCommand : AbstractCommand
    {
        #region Properties

        private readonly string newUnit;
        /// <summary>
        /// A null unit is stored and restored as it is; undo puts back whatever the port held at
        /// construction.
        /// </summary>
        private readonly string oldUnit;

        private Signal Signal
        {
            get { return (Signal)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetUnitCommand"/> class.
        /// </summary>
        /// <param name="port">
        /// The affected <see cref="Signal"/> entity.
        /// </param>
        /// <param name="unit">
        /// The new unit of the affected <see cref="Signal"/> entity.
        /// </param>
        public SetUnitCommand(Signal port, string unit)
            : base(port)
        {
            this.newUnit = unit;
            // Captured before execution so that undo can restore it; reading it later would lose
            // the original unit.
            this.oldUnit = port.Unit;
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            // Execute and undo only assign stored values, so repeating either one leaves the same
            // result.
            Signal.Unit = newUnit;
        }

        protected override void InternalUndo()
        {
            Signal.Unit = oldUnit;
        }

        #endregion // For internal use
    }
}
