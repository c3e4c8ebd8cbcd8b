/*
 * Models a bus connector, a named entity inside a connector container that may point at one bus
 * channel and may carry extension data. Initialize fills in defaults: metadata whose four text
 * fields hold the default resource string, an undefined protocol, and CAN settings in CAN 2.0
 * mode, with both child objects linked back to this connector. The channel link and the extension
 * data live in wrapper objects created once in the constructor, so readers keep the same wrapper
 * while only its Value changes.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication
{
    internal class BusConnector : NamedSimulationEntity, IBusConnector
    {
        /// <summary>
        /// Created once and never replaced; the set and reset methods below change only its Value.
        /// </summary>
        private readonly SimulationObjectReference<IBusChannel> channelReference;
        private readonly SimulationObjectNullable<IExtensionDataDictionary> extensionData;
        private IBusConnectorContainer parent;

        /// <summary>
        /// Runs the base initialization first, then assigns fresh MetaData, Protocol and
        /// BusConnectorSettings, overwriting any values these had before the call.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();

            var metaData = new BusConnectorMetaData
            {
                BusConfigurationName = Resources.DefaultString,
                BusConfigurationPart = Resources.DefaultString,
                CommunicationMatrixContentHash = Resources.DefaultString,
                CommunicationMatrixName = Resources.DefaultString
            };
            // Links the metadata back to this connector before it is assigned to MetaData, so its
            // Parent is already set when it becomes reachable.
            metaData.SetParent(this);
            MetaData = metaData;

            // Protocol and the settings type are set independently here: Protocol is Undefined
            // while the settings object is CAN-specific.
            Protocol = BusProtocol.Undefined;

            // Only OperationMode is set here; DefaultBaudRate is set by the settings' own
            // Initialize, which this method does not call.
            var settings = new CanBusConnectorSettings()
            {
                OperationMode = CanBusOperationMode.CAN20
            };
            settings.SetParent(this);
            BusConnectorSettings = settings;
        }

        #region IBusConnector Members

        public virtual IBusConnectorMetaData MetaData { get; set; }

        public virtual string Origin { get; set; }

        public virtual BusProtocol Protocol { get; set; }

        public virtual uint HandleId { get; set; }

        public virtual IBusConnectorSettings BusConnectorSettings { get; set; }

        public virtual bool DataReplayEnabled { get; set; }

        public virtual ISimulationObjectReference<IBusChannel> ChannelReference => channelReference;

        internal void SetChannelReference(IBusChannel channelReference)
        {
            this.channelReference.Value = channelReference;
        }

        internal void ResetChannelReference()
        {
            // Stores null in the wrapper instead of replacing it, so ChannelReference keeps
            // returning the same object.
            channelReference.Value = default;
        }

        public virtual ISimulationObjectNullable<IExtensionDataDictionary> ExtensionData => extensionData;

        internal void SetExtensionData(IExtensionDataDictionary extensionData)
        {
            this.extensionData.Value = extensionData;
        }

        internal void ResetExtensionData()
        {
            extensionData.Value = default;
        }

        #endregion IBusConnector Members

        #region IChildSimulationObject<IBusConnectorContainer> Members

        public IBusConnectorContainer Parent => parent;

        /// <summary>
        /// Stores the owning container only; it does not add this connector to that container.
        /// </summary>
        internal void SetParent(IBusConnectorContainer newParent)
        {
            parent = newParent;
        }

        #endregion IChildSimulationObject<IBusConnectorContainer> Members

        public BusConnector()
        {
            channelReference = new SimulationObjectReference<IBusChannel>();
            extensionData = new SimulationObjectNullable<IExtensionDataDictionary>();
        }
    }
}
