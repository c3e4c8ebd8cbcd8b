using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
{
    /// <summary>
    /// Replaces a connector's metadata object and moves the parent link between the new and the old
    /// object.
    /// </summary>
    internal class SetBusConnectorMetaDataCommand : AbstractCommand
    {
        #region Constructors

        public SetBusConnectorMetaDataCommand(
            BusConnector busConnector,
            BusConnectorMetaData metaData
        ) : base(busConnector)
        {
            // Either value may be null; the null-conditional calls below skip parenting for a
            // missing object.
            oldMetaData = (BusConnectorMetaData)busConnector.MetaData;
            newMetaData = metaData;
        }

        #endregion

        #region Properties

        private BusConnector BusConnector => (BusConnector)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            BusConnector.MetaData = newMetaData;

            // The old object is detached before the new one is parented, so the connector is never
            // left with an unparented current object.
            oldMetaData?.SetParent(null);
            newMetaData?.SetParent(BusConnector);
        }

        protected override void InternalUndo()
        {
            BusConnector.MetaData = oldMetaData;

            // Undo mirrors execute: the replaced object is detached and the old object gets the
            // parent back.
            newMetaData?.SetParent(null);
            oldMetaData?.SetParent(BusConnector);
        }

        #endregion

        #region Fields

        private readonly BusConnectorMetaData oldMetaData;
        private readonly BusConnectorMetaData newMetaData;

        #endregion
    } // class SetBusConnectorMetaDataCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands
