using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands
{
    /// <summary>
    /// Internal command to set transmission type of a given <see cref="Signal"/>.
    /// </summary>
    internal class SetTransmissionTypeCommand : AbstractCommand
    {
        #region Properties

        private readonly ApplicationPortTransmissionType newTransmissionType;
        /// <summary>
        /// Holds the transmission type the port had at construction; undo writes it back regardless
        /// of changes made after construction.
        /// </summary>
        private readonly ApplicationPortTransmissionType oldTransmissionType;

        private Signal Signal
        {
            // The constructor only accepts Signal, so this cast matches the type that was passed
            // in.
            get { return (Signal)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTransmissionTypeCommand"/> class.
        /// </summary>
        /// <param name="port">
        /// The affected <see cref="Signal"/> entity.
        /// </param>
        /// <param name="transmissionType">
        /// The new <see cref="ApplicationPortTransmissionType"/> value of the affected entity.
        /// </param>
        public SetTransmissionTypeCommand(Signal port, ApplicationPortTransmissionType transmissionType)
            : base(port)
        {
            this.newTransmissionType = transmissionType;
            // Must be read before InternalExecute runs; otherwise undo would restore the new type
            // instead of the old one.
            this.oldTransmissionType = port.TransmissionType;
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            // Execute and undo only assign stored values, so running either twice gives the same
            // state.
            Signal.TransmissionType = newTransmissionType;
        }

        protected override void InternalUndo()
        {
            Signal.TransmissionType = oldTransmissionType;
        }

        #endregion // For internal use
    }
}
