/*
 * A named endpoint that joins a bus-connected object to a bus channel. It carries a protocol, a
 * handle id, an origin string, a metadata object and a settings object. Initialize installs
 * default metadata and settings objects whose parent is already set to this connector. The channel
 * link is a fixed reference object whose Value is switched by SetChannelReference and
 * ResetChannelReference.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Properties;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus
{
  internal class BusConnector :
    NamedSimulationEntity, IBusConnector
  {
    #region Fields

    private readonly
      SimulationObjectReference<IBusChannel> channelReference;

    private IBusConnectedObject parent;

    #endregion Fields

    #region Constructors

    public BusConnector()
    {
      channelReference = new SimulationObjectReference<IBusChannel>();
    }

    #endregion Constructors

    #region Properties

    public IBusConnectorMetaData MetaData { get; set; }

    public string Origin { get; set; }

    public BusProtocol Protocol { get; set; }

    public uint HandleId { get; set; }

    public IBusConnectorSettings BusConnectorSettings { get; set; }

    public ISimulationObjectReference<IBusChannel>
      ChannelReference
    { get { return channelReference; } }

    public IBusConnectedObject Parent { get { return parent; } }      

    #endregion Properties

    #region Methods

    public override void Initialize()
    {
      base.Initialize();

      // All four metadata strings start as the shared default resource string.
      var actualMetaData = new BusConnectorMetaData
      {
        BusConfigurationName = Resources.DefaultString,
        BusConfigurationPart = Resources.DefaultString,
        CommunicationMatrixContentHash = Resources.DefaultString,
        CommunicationMatrixName = Resources.DefaultString
      };
      // The back-link is set before the object is published through MetaData, so readers never see
      // metadata without its owner.
      actualMetaData.SetParent(this);
      MetaData = actualMetaData;

      // The default protocol is Idealized, but the default settings built below are CAN settings
      // in raw mode. Assigning Protocol later does not replace BusConnectorSettings, so callers
      // must change both themselves.
      Protocol = BusProtocol.Idealized;

      var actualConnectorSettings = new CanBusConnectorSettings
      {
        OperationMode = CanBusOperationMode.Raw
      };
      actualConnectorSettings.SetParent(this);
      BusConnectorSettings = actualConnectorSettings;
    }

    /// <summary>
    /// Changes only the Value of the reference object created in the constructor. It does not add
    /// this connector to the channel's ConnectorReferences.
    /// </summary>
    internal void SetChannelReference(IBusChannel channelReference)
    {
      this.channelReference.Value = channelReference;
    }
    internal void ResetChannelReference()
    {
      channelReference.Value = null;
    }
    internal void SetParent(IBusConnectedObject newParent)
    {
      parent = newParent;
    }


    #endregion Methods
  }
}
