/*
 * XCP smart service that carries a TCP port, an optional UDP port, an address for each, two flags
 * and a collection of memory segments. The collection is created once and exposed read-only; only
 * the internal Add and Remove methods change its contents.
 */
using System.Net;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal class XcpService : SmartService, IXcpService
{
  #region Public Properties

  public virtual ushort TcpPort { get; set; }
  public virtual ushort? UdpPort { get; set; }
  public virtual bool BackendTcpEnabled { get; set; }
  public virtual bool ServiceIsExternal { get; set; }
  public virtual IPAddress TcpIpAddress { get; set; }
  public virtual IPAddress UdpIpAddress { get; set; }

  #endregion

  #region Fields

  private readonly ReadOnlyObjectCollection<IMemorySegment> memorySegments;

  #endregion

  #region Constructors

  public XcpService()
  {
    memorySegments = new ReadOnlyObjectCollection<IMemorySegment>();
  }

  #endregion

  /// <summary>
  /// Runs the base initialization first, then sets both addresses to IPAddress.None and both flags
  /// to true; TcpPort and UdpPort are not set here.
  /// </summary>
  internal override void Initialize()
  {
    base.Initialize();
    BackendTcpEnabled = true;
    ServiceIsExternal = true;
    TcpIpAddress = IPAddress.None;
    UdpIpAddress = IPAddress.None;
  }

  #region Public Properties

  public virtual IReadOnlyObjectCollection<IMemorySegment> MemorySegments => memorySegments;

  /// <summary>
  /// The added segment's SetParent is not called.
  /// </summary>
  internal void AddMemorySegment(IMemorySegment memorySegment)
  {
    memorySegments.Add(memorySegment);
  }

  internal void RemoveMemorySegment(IMemorySegment memorySegment)
  {
    memorySegments.Remove(memorySegment);
  }

  #endregion
}
