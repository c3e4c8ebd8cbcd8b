/*
 * Changes a bus connector's handle id as an undoable command. It keeps the requested id and the id
 * current at construction, so execute and undo each write one of them.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    internal class SetBusConnectorHandleIdCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorHandleIdCommand(
            BusConnector busConnector,
            uint handleId
        ) : base(busConnector)
        {
            newHandleId = handleId;
            // Read at construction, so undo restores this value rather than whatever the handle id
            // is when undo runs.
            oldHandleId = busConnector.HandleId;
        }

        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // Written as given, with no range or uniqueness check in this command; any unsigned
            // value, including 0, is accepted.
            BusConnector.HandleId = newHandleId;
        }

        protected override void InternalUndo()
        {
            BusConnector.HandleId = oldHandleId;
        }

        #endregion

        #region Fields

        private readonly uint newHandleId;
        private readonly uint oldHandleId;

        #endregion
    } // class SetBusConnectorHandleIdCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
