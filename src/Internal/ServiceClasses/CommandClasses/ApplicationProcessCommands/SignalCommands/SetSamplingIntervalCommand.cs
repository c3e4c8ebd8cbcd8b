using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands
{
    /// <summary>
    /// Internal command to set sampling interval of a <see cref="Signal"/>.
    /// </summary>
    internal class SetSamplingIntervalCommand : AbstractCommand
    {
        #region Properties

        private readonly double? newSamplingInterval;
        /// <summary>
        /// Nullable, so both the new and the restored interval may be null, and undo restores null
        /// if the signal had no interval when the command was created.
        /// </summary>
        private readonly double? oldSamplingInterval;

        private Signal Signal
        {
            get { return (Signal)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetSamplingIntervalCommand"/> class.
        /// </summary>
        /// <param name="affectedSignal">
        /// The affected <see cref="Signal"/> entity.
        /// </param>
        /// <param name="samplingInterval">
        /// The new sampling interval of the affected entity.
        /// </param>
        public SetSamplingIntervalCommand(Signal affectedSignal, double? samplingInterval)
            : base(affectedSignal)
        {
            this.newSamplingInterval = samplingInterval;
            // The old value must be read here, before execution; read afterwards it would equal
            // the new value and undo would change nothing.
            this.oldSamplingInterval = Signal.SamplingInterval;
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            // Undo assumes no other change to this property happened between construction and
            // execution.
            Signal.SamplingInterval = newSamplingInterval;
        }

        protected override void InternalUndo()
        {
            Signal.SamplingInterval = oldSamplingInterval;
        }

        #endregion // For internal use
    }
}
