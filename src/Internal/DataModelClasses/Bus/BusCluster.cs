/*
 * A bus cluster owned by an executable application. It holds a named collection of channels and
 * its own protocol value. Channels are added and removed only through the internal methods.
 * SetParent overwrites the application link, and null detaches it.
 */
using System.Collections.Generic;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus
{
  internal class BusCluster :
    NamedSimulationEntity, IBusCluster
  {
    #region Fields

    private readonly ReadOnlyNamedEntityCollection<IBusChannel> channels;

    private IExecutableApplication parent;

    #endregion Fields

    #region Constructors

    public BusCluster()
    {
      channels =
        new ReadOnlyNamedEntityCollection<IBusChannel>();
    }

    #endregion Constructors

    #region Properties

    public BusProtocol Protocol { get; set; }

    /// <summary>
    /// Returns the same collection for the cluster's whole life. AddChannel and RemoveChannel
    /// mutate it, and they do not set or clear the channel's own Parent.
    /// </summary>
    public IReadOnlyNamedEntityCollection<IBusChannel> Channels
    { get { return channels; } }

    public IExecutableApplication Parent { get { return parent; } }

    #endregion Properties

    #region Methods

    internal void AddChannel(IBusChannel channel)
    {
      channels.Add(channel);
    }
    internal void RemoveChannel(IBusChannel channel)
    {
      channels.Remove(channel);
    }
    internal void SetParent(IExecutableApplication newParent)
    {
      parent = newParent;
    }


    #endregion Methods
  }
}
