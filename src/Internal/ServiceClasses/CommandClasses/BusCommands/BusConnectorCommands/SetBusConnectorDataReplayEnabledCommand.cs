/*
 * Turns data replay on or off for a bus connector as an undoable command, recording the requested
 * flag and the flag current at construction.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    internal class SetBusConnectorDataReplayEnabledCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorDataReplayEnabledCommand(
            BusConnector busConnector,
            bool enabled
        ) : base(busConnector)
        {
            newEnabled = enabled;
            // Captured now, not at execute. Example: if the flag is false here and the command is
            // built with true, execute sets true and undo sets false, even if the flag was set to
            // true in between.
            oldEnabled = busConnector.DataReplayEnabled;
        }

        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // There is no check that the new value differs; executing with the same value just
            // writes it again.
            BusConnector.DataReplayEnabled = newEnabled;
        }

        protected override void InternalUndo()
        {
            BusConnector.DataReplayEnabled = oldEnabled;
        }

        #endregion

        #region Fields

        private readonly bool newEnabled;
        private readonly bool oldEnabled;

        #endregion
    } // class SetBusConnectorDataReplayEnabledCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
