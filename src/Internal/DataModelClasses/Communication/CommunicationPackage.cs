/*
 * A named package, owned by an executable application, that groups signal connections under a
 * communication protocol and a package type. The connection collection is not keyed by name,
 * because a signal connection is a plain simulation entity. It changes only through the internal
 * add and remove methods. Initialize chooses UDP as the protocol.
 */
using System.Collections.Generic;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication
{
  internal class CommunicationPackage :
    NamedSimulationEntity, ICommunicationPackage
  {
    #region Fields

    /// <summary>
    /// A static field shared by every package instance rather than kept per package. Any write to
    /// it is seen by all packages.
    /// </summary>
    internal static int UserCounter = 0;

    private readonly ReadOnlyEntityCollection<ISignalConnection>
      signalConnections;

    private IExecutableApplication parent;

    #endregion Fields

    #region Constructors

    public CommunicationPackage()
    {
      signalConnections = new ReadOnlyEntityCollection<ISignalConnection>();
    }

    #endregion Constructors

    #region Properties

    public CommunicationProtocol Protocol { get; set; }

    public CommunicationPackageType PackageType { get; set; }

    public IReadOnlyEntityCollection<ISignalConnection> SignalConnections
    { get { return signalConnections; } }

    public IExecutableApplication Parent { get { return parent; } }

    #endregion Properties

    #region Methods

    public override void Initialize()
    {
      base.Initialize();

      // PackageType is not set here, so it keeps its enum's zero value.
      Protocol = CommunicationProtocol.UserDatagramProtocol;
    }

    /// <summary>
    /// Does not set the connection's Parent. Callers use SignalConnection.SetParent separately.
    /// </summary>
    internal void AddSignalConnection(ISignalConnection signalConnection)
    {
      signalConnections.Add(signalConnection);
    }
    internal void RemoveSignalConnection(
      ISignalConnection signalConnection)
    {
      signalConnections.Remove(signalConnection);
    }
    internal void SetParent(IExecutableApplication newParent)
    {
      parent = newParent;
    }


    #endregion Methods
  }
}
