/*
 * A channel inside a bus cluster. It stores a protocol and references to the connectors attached
 * to it. The connector collection changes only through the internal add and remove methods, and
 * SetParent overwrites the cluster link. BusConnector keeps its own reference back to a channel.
 * Neither side updates the other, so callers keep both directions in step.
 */
using System.Collections.Generic;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus
{
  internal class BusChannel :
    NamedSimulationEntity, IBusChannel
  {
    #region Fields

    private readonly
      ReadOnlyReferenceCollection<IBusConnector> connectorReferences;

    private IBusCluster parent;

    #endregion Fields

    #region Constructors

    public BusChannel()
    {
      connectorReferences = new ReadOnlyReferenceCollection<IBusConnector>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Stored independently of the cluster's and the connectors' Protocol values. Nothing in this
    /// class compares or syncs them.
    /// </summary>
    public BusProtocol Protocol { get; set; }

    public IReadOnlyReferenceCollection<IBusConnector> ConnectorReferences
    { get { return connectorReferences; } }

    public IBusCluster Parent { get { return parent; } }

    #endregion Properties

    #region Methods

    internal void AddConnectorReference(IBusConnector connectorReference)
    {
      connectorReferences.Add(connectorReference);
    }
    internal void RemoveConnectorReference(
      IBusConnector connectorReference)
    {
      connectorReferences.Remove(connectorReference);
    }
    internal void SetParent(IBusCluster newParent)
    {
      parent = newParent;
    }


    #endregion Methods
  }
}
