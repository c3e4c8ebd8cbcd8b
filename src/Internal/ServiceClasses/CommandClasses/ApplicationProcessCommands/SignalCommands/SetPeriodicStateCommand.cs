using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands
{
    /// <summary>
    /// Internal command used to set the periodic state of a <see cref="IPeriodic"/> entity to
    /// a new <see cref="PeriodicState"/> value.
    /// </summary>
    internal class SetPeriodicStateCommand : AbstractCommand
    {
        #region Properties

        private readonly PeriodicState newPeriodicState;
        /// <summary>
        /// The old value is captured once at construction, so undo restores the state as it was
        /// when the command was created, not when it was executed.
        /// </summary>
        private readonly PeriodicState oldPeriodicState;

        private Signal Signal
        {
            // The cast throws InvalidCastException if the affected object is an ISignal that is
            // not a Signal.
            get { return (Signal)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPeriodicStateCommand"/> class.
        /// </summary>
        /// <param name="affectedSignal">
        /// The affected <see cref="ISignal"/> entity.
        /// </param>
        /// <param name="periodicState">
        /// The new <see cref="PeriodicState"/> value of the affected entity.
        /// </param>
        public SetPeriodicStateCommand(ISignal affectedSignal, PeriodicState periodicState)
            : base(affectedSignal)
        {
            this.newPeriodicState = periodicState;
            // Reads through the cast property, so the affected object must already be a Signal
            // here or construction fails.
            this.oldPeriodicState = Signal.PeriodicState;
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            // Execute and undo only assign stored values, so repeating either one leaves the same
            // result.
            Signal.PeriodicState = newPeriodicState;
        }

        protected override void InternalUndo()
        {
            Signal.PeriodicState = oldPeriodicState;
        }

        #endregion // For internal use
    }
}
