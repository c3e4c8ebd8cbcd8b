/*
 * Holds per-protocol settings for a bus connector. The abstract base has an optional default baud
 * rate and a back-link to the connector. The subclasses here add CAN operation mode and data-phase
 * rate, Ethernet checksum-offload flags and a MAC address, LIN operation mode, or nothing for the
 * idealized case. BusConnector.Initialize chooses the CAN variant by default.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus.ImmutableObjects
{
  internal abstract class BusConnectorSettings :
    ImmutableObject, IBusConnectorSettings
  {
    #region Fields

    private IBusConnector parent;

    #endregion Fields

    #region Properties

    public ulong? DefaultBaudRate { get; set; }

    public IBusConnector Parent { get { return parent; } }

    #endregion Properties

    #region Methods

    public override void Initialize()
    {
      base.Initialize();

      // Changes the nullable rate from null to 1. Code that reads the rate before Initialize must
      // handle null.
      DefaultBaudRate = 1ul;
    }
    internal void SetParent(IBusConnector newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }

  internal class CanBusConnectorSettings :
    BusConnectorSettings, ICanBusConnectorSettings
  {
	#region Properties

	public CanBusOperationMode OperationMode { get; set; }

    /// <summary>
    /// Nullable and never assigned in this class, so it stays null until a caller sets it.
    /// </summary>
    public ulong? DataPhaseBaudRate { get; set; }


	#endregion Properties
  }

  internal class EthBusConnectorSettings :
    BusConnectorSettings, IEthBusConnectorSettings
  {
    #region Constructors

    public EthBusConnectorSettings()
    {
      // Starts as an empty array rather than null, so readers can take Length before an address is
      // assigned.
      MacAddress = new byte[0];
    }

    #endregion Constructors

    #region Properties

    public bool EnableOffloadChecksumIPv4 { get; set; }

    public bool EnableOffloadChecksumICMP { get; set; }

    public bool EnableOffloadChecksumTCP { get; set; }

    public bool EnableOffloadChecksumUDP { get; set; }

    public byte[] MacAddress { get; set; }

    #endregion Properties
  }

  internal class IdealizedBusConnectorSettings :
    BusConnectorSettings, IIdealizedBusConnectorSettings
  {
  }

  internal class LinBusConnectorSettings :
    BusConnectorSettings, ILinBusConnectorSettings
  {
	#region Properties

	public LinBusOperationMode OperationMode { get; set; }


	#endregion Properties
  }
}
