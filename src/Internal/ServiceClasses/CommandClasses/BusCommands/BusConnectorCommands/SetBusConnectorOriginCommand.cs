/*
 * Sets a bus connector's origin string as an undoable command, storing the requested origin and
 * the origin current at construction.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    /// <summary>
    /// Set the origin of the <see cref="BusConnector"/>
    /// </summary>
    internal class SetBusConnectorOriginCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorOriginCommand(
            IBusConnector connector,
            string origin
        ) : base(connector)
        {
            // Null is stored as given, unlike the foreign-reference command, which turns null into
            // an empty string.
            newOrigin = origin;
            // Read through the interface parameter here, while execute and undo write through a
            // cast to the concrete BusConnector. That cast throws if the object passed in is
            // another IBusConnector implementation.
            oldOrigin = connector.Origin;
        }

        #endregion

        #region Properties

        private BusConnector Connector => (BusConnector)AffectedObject;

        #endregion

        #region Implementation

        protected override void InternalExecute()
        {
            Connector.Origin = newOrigin;
        }

        protected override void InternalUndo()
        {
            Connector.Origin = oldOrigin;
        }

        #endregion

        #region Fields

        /// <summary>
        /// The new origin.
        /// </summary>
        private readonly string newOrigin;

        /// <summary>
        /// The old origin.
        /// </summary>
        private readonly string oldOrigin;

        #endregion
    }
}
