/*
 * Models a bus channel as a named simulation entity that belongs to a bus cluster and holds
 * references to the bus connectors attached to it. The internal add, remove and parent setters
 * change these links, and the public members expose them through the data model interfaces.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication
{
    internal class BusChannel : NamedSimulationEntity, IBusChannel
    {
        /// <summary>
        /// Holds connectors keyed by their entity Id, so adding a null connector or one whose Id is
        /// already held leaves the collection unchanged.
        /// </summary>
        private readonly ReadOnlyReferenceCollection<IBusConnector> connectorReferences;
        private IBusCluster parent;

        public virtual BusProtocol Protocol { get; set; }


        #region IBusChannel Members
        public virtual IReadOnlyReferenceCollection<IBusConnector> ConnectorReferences => connectorReferences;

        internal void AddConnectorReference(IBusConnector connectorReference)
        {
            connectorReferences.Add(connectorReference);
        }

        internal void RemoveConnectorReference(IBusConnector connectorReference)
        {
            connectorReferences.Remove(connectorReference);
        }

        #endregion IBusChannel Members

        #region IChildSimulationObject<IBusCluster> Members

        public IBusCluster Parent => parent;

        /// <summary>
        /// Stores the link only; it does not add this channel to the cluster's Channels, which is a
        /// separate BusCluster.AddChannel call.
        /// </summary>
        internal void SetParent(IBusCluster newParent)
        {
            parent = newParent;
        }

        #endregion IChildSimulationObject<IBusCluster> Members

        public BusChannel()
        {
            connectorReferences = new ReadOnlyReferenceCollection<IBusConnector>();
        }
    }
}
