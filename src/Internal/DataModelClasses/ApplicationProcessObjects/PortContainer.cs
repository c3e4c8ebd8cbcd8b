/*
 * An abstract base for named entities that own ports and port groups. Both collections are created
 * once, and they change only through the internal add and remove methods. The recursive methods
 * are lazy iterators that walk the group tree on each enumeration. The ports owned directly come
 * first, then the ports of every nested group. Signals are gathered by asking each of those ports
 * for its own recursive signal list. Unlike the parent links elsewhere, ParentProcess is a plain
 * settable property.
 */
using System.Collections.Generic;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
  internal abstract class PortContainer :
    NamedSimulationEntity, IPortContainer
  {
    #region Fields

    private readonly ReadOnlyNamedEntityCollection<IPort> ports;

    private readonly ReadOnlyNamedEntityCollection<IPortGroup> portGroups;

    #endregion Fields

    #region Constructors

    public PortContainer()
    {
      ports = new ReadOnlyNamedEntityCollection<IPort>();

      portGroups = new ReadOnlyNamedEntityCollection<IPortGroup>();
    }

    #endregion Constructors

    #region Properties

    public IApplicationProcess ParentProcess { get; set; }

    public IReadOnlyNamedEntityCollection<IPort> Ports { get { return ports; } }

    public IReadOnlyNamedEntityCollection<IPortGroup>
      PortGroups
    { get { return portGroups; } }

    #endregion Properties

    #region Methods

    internal void AddPort(IPort port)
    {
      ports.Add(port);
    }
    internal void RemovePort(IPort port)
    {
      ports.Remove(port);
    }
    internal void AddPortGroup(IPortGroup portGroup)
    {
      portGroups.Add(portGroup);
    }
    internal void RemovePortGroup(IPortGroup portGroup)
    {
      portGroups.Remove(portGroup);
    }

    /// <summary>
    /// Own ports come first. Then, for each group that GetPortGroupsRecursively returns, that
    /// group's direct Ports follow. Nested groups are listed before their parents, so their ports
    /// come first too.
    /// </summary>
    public IEnumerable<IPort> GetPortsRecursively()
    {
      foreach (IPort port in Ports)
      {
        yield return port;
      }

      foreach (IPortGroup portGroup in GetPortGroupsRecursively())
      {
        foreach (IPort port in portGroup.Ports)
        {
          yield return port;
        }
      }
    }

    /// <summary>
    /// A post-order walk. With top-level groups A and C, where A holds B, it yields B, A, C.
    /// </summary>
    public IEnumerable<IPortGroup> GetPortGroupsRecursively()
    {
      foreach (IPortGroup portGroup in PortGroups)
      {
        foreach (IPortGroup portGroupChild in
          portGroup.GetPortGroupsRecursively())
        {
          yield return portGroupChild;
        }

        yield return portGroup;
      }
    }

    /// <summary>
    /// Follows the port order of GetPortsRecursively and appends each port's own recursive
    /// in-signals.
    /// </summary>
    public IEnumerable<IInSignal> GetInSignalsRecursively()
    {
      foreach (IPort port in GetPortsRecursively())
      {
        foreach (IInSignal inSignal in port.GetInSignalsRecursively())
        {
          yield return inSignal;
        }
      }
    }

    public IEnumerable<IOutSignal> GetOutSignalsRecursively()
    {
      foreach (IPort port in GetPortsRecursively())
      {
        foreach (IOutSignal outSignal in port.GetOutSignalsRecursively())
        {
          yield return outSignal;
        }
      }
    }

    #endregion Methods
  }
}
