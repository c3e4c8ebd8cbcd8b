// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
namespace torneTec.Veos.Libraries.DataModel
{
    public interface IBusCluster : INamedSimulationEntity, IChildSimulationObject<IExecutableApplication>
    {
        BusProtocol Protocol { get; }

        IReadOnlyNamedEntityCollection<IBusChannel> Channels { get; }
    }

    public interface IBusChannel : INamedSimulationEntity, IChildSimulationObject<IBusCluster>
    {
        BusProtocol Protocol { get; }

        IReadOnlyReferenceCollection<IBusConnector> ConnectorReferences { get; }
    }

    public interface IBusConnector : INamedSimulationEntity, IChildSimulationObject<IBusConnectorContainer>, IExtensionDataProvider
    {
        IBusConnectorMetaData MetaData { get; }

        string Origin { get; }

        BusProtocol Protocol { get; }

        uint HandleId { get; }

        IBusConnectorSettings BusConnectorSettings { get; }

        bool DataReplayEnabled { get; }

        ISimulationObjectReference<IBusChannel> ChannelReference { get; }
    }

    public interface IBusConnectorMetaData : IImmutableObject, IChildSimulationObject<IBusConnector>
    {
        string BusConfigurationName { get; }

        string BusConfigurationPart { get; }

        string CommunicationMatrixName { get; }

        string CommunicationMatrixContentHash { get; }
    }

    public interface IBusConnectorSettings : IImmutableObject, IChildSimulationObject<IBusConnector>
    {
        ulong DefaultBaudRate { get; }
    }

    public interface ICanBusConnectorSettings : IBusConnectorSettings
    {
        CanBusOperationMode OperationMode { get; }

        ulong DataPhaseBaudRate { get; }
    }

    public interface IEthBusConnectorSettings : IBusConnectorSettings
    {
        EthOperationMode OperationMode { get; }
    }

    public interface IEthRawConnectorSettings : IEthBusConnectorSettings
    {
        bool EnableOffloadChecksumIPv4 { get; }

        bool EnableOffloadChecksumICMP { get; }

        bool EnableOffloadChecksumTCP { get; }

        bool EnableOffloadChecksumUDP { get; }

        byte[] MacAddress { get; }
    }

    public interface IEthStackConnectorSettings : IEthBusConnectorSettings
    {
        IReadOnlyObjectCollection<IEthNetworkInterface> NetworkInterfaces { get; }
    }

    public interface IFlexRayBusConnectorSettings : IBusConnectorSettings
    {
    }

    public interface IIdealizedBusConnectorSettings : IBusConnectorSettings
    {
    }

    public interface ILinBusConnectorSettings : IBusConnectorSettings
    {
        LinBusOperationMode OperationMode { get; }
    }

    public interface IEthIPConfiguration : IImmutableObject, IChildSimulationObject<IBusConnector>
    {
        EthIpConfigurationType Type { get; }

        byte NetMask { get; }

        byte[] Address { get; }

        byte[] Router { get; }
    }

    public interface IEthNetworkInterface : IImmutableObject, IChildSimulationObject<IBusConnector>
    {
        string Name { get; }

        uint HandleId { get; }

        byte[] MacAddress { get; }

        IReadOnlyObjectCollection<IEthVLanInterface> VLanInterfaces { get; }

        IReadOnlyObjectCollection<IEthIPConfiguration> IPConfigurations { get; }
    }

    public interface IEthVLanInterface : IImmutableObject, IChildSimulationObject<IBusConnector>
    {
        string Name { get; }

        bool DropEligibleIndicator { get; }

        byte PriorityCodePoint { get; }

        ushort Identifier { get; }

        uint HandleId { get; }

        IReadOnlyObjectCollection<IEthIPConfiguration> IPConfigurations { get; }
    }
}
