/*
 * Holds descriptive metadata of a bus connector: a bus configuration name and part, and the name
 * and content hash of a communication matrix, along with a back link to the owning connector.
 * BusConnector.Initialize sets that link through SetParent right after creating its default
 * metadata.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects
{
    internal class BusConnectorMetaData : ImmutableObject, IBusConnectorMetaData
    {
        private IBusConnector parent;

        #region IBusConnectorMetaData Members

        public virtual string BusConfigurationName { get; set; }

        public virtual string BusConfigurationPart { get; set; }

        public virtual string CommunicationMatrixName { get; set; }

        public virtual string CommunicationMatrixContentHash { get; set; }

        #endregion IBusConnectorMetaData Members

        #region IChildSimulationObject<IBusConnector> Members

        public IBusConnector Parent => parent;

        internal void SetParent(IBusConnector newParent)
        {
            parent = newParent;
        }

        #endregion IChildSimulationObject<IBusConnector> Members
    }
}
