using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalCommands
{
    /// <summary>
    /// Internal command to set port data type of a <see cref="ISignal"/>.
    /// </summary>
    internal class SetPortDataTypeCommand : AbstractCommand
    {
        #region Properties

        private readonly SignalDataType portDataType;
        /// <summary>
        /// Captured in the constructor through the interface, so undo returns the data type the
        /// signal had when this command was created.
        /// </summary>
        private readonly SignalDataType oldPortDataType;

        private Signal Signal
        {
            // The cast throws InvalidCastException when the affected ISignal is not a Signal.
            get { return (Signal)this.AffectedObject; }
        }

        #endregion // Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPortDataTypeCommand"/> class.
        /// </summary>
        /// <param name="affectedObject">
        /// The affected <see cref="ISignal"/> entity.
        /// </param>
        /// <param name="portDataType">
        /// The new <see cref="SignalDataType"/> value of the affected entity.
        /// </param>
        public SetPortDataTypeCommand(ISignal affectedObject, SignalDataType portDataType)
            : base(affectedObject)
        {
            this.portDataType = portDataType;
            // Reading before execution is required; reading later would capture the new value and
            // make undo a no-op.
            this.oldPortDataType = affectedObject.DataType;
        }

        #endregion // Constructors

        #region For internal use

        protected override void InternalExecute()
        {
            Signal.DataType = portDataType;
        }

        protected override void InternalUndo()
        {
            Signal.DataType = oldPortDataType;
        }

        #endregion // For internal use
    }
}
