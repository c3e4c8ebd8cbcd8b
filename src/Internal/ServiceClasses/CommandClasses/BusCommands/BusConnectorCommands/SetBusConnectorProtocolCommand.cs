/*
 * Sets a bus connector's protocol as an undoable command. It keeps the requested protocol and the
 * one current at construction; execute writes the first and undo the second.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    /// <summary>
    /// Set the protocol of the <see cref="BusConnector"/>
    /// </summary>
    internal class SetBusConnectorProtocolCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorProtocolCommand(
            BusConnector busConnector,
            BusProtocol protocol
        ) : base(busConnector)
        {
            newProtocol = protocol;
            // Captured at construction, so undo restores this value even if the protocol changed
            // before the command was executed.
            oldProtocol = busConnector.Protocol;
        }

        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // Only the connector's own value is written; no referenced channel or parent is read
            // or changed.
            BusConnector.Protocol = newProtocol;
        }

        protected override void InternalUndo()
        {
            // Writes the construction-time value back unconditionally.
            BusConnector.Protocol = oldProtocol;
        }

        #endregion

        #region Fields

        private readonly BusProtocol newProtocol;
        private readonly BusProtocol oldProtocol;

        #endregion
    } // class SetBusConnectorProtocolCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
