// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace torneTec.Veos.Libraries.DataModel
{
    public interface IExecutableApplication : INamedSimulationEntity
    {
        IReadOnlyNamedEntityCollection<IVpu> Vpus { get; }
        IReadOnlyNamedEntityCollection<IPortContainer> PortContainers { get; }
        IReadOnlyNamedEntityCollection<IBusConnectorContainer> BusConnectorContainers { get; }
        IExecutableApplicationMetaData MetaData { get; }
        ISimulationObjectNullable<ISourceContainer> SourceContainer { get; }
        ISimulationObjectReference<ICommunicationPackage> StandardCommunicationPackage { get; }
        IReadOnlyNamedEntityCollection<IApplicationProcess> ApplicationProcesses { get; }
        IReadOnlyNamedEntityCollection<ITargetMachine> TargetMachines { get; }
        IReadOnlyNamedEntityCollection<ISimulatorExtension> SimulatorExtensions { get; }
        IReadOnlyNamedEntityCollection<ICommunicationPackage> CommunicationPackages { get; }
        IReadOnlyNamedEntityCollection<IBusCluster> BusClusters { get; }
        string FileSystemIdentifier { get; }
    }

    public interface IExecutableApplicationMetaData : IMetaDataInfo, IChildSimulationObject<IExecutableApplication>
    {
    }

    public interface IVpu : INamedSimulationEntity, IChildSimulationObject<IExecutableApplication>
    {
        bool IsReadOnly { get; }
        IProcessMetaData MetaData { get; }
        string Version { get; }
        ISimulationObjectNullable<IRuntimeConfiguration> RuntimeConfiguration { get; }
        ISimulationObjectNullable<ISourceContainer> SourceContainer { get; }
        string FileSystemIdentifier { get; }
    }

    public interface IProcessMetaData : IMetaDataInfo, IChildSimulationObject<IVpu>
    {
        string ExportingTool { get; }
        DateTime ModelCreationDateTimeUtc { get; }
        string SourceType { get; }
        string SourceVersion { get; }
        string[] ContentInfo { get; }
        string[] PreCompilationInfo { get; }
    }

    public interface IRuntimeConfiguration : IImmutableObject, IChildSimulationObject<IVpu>
    {
        double Offset { get; }
        double Drift { get; }
        bool UseInitialValuesConfiguredInVeos { get; }
    }

    public interface IChecksum : IImmutableObject, IChildSimulationObject<INamedSimulationEntity>
    {
        string Value { get; }
        ChecksumAlgorithm Algorithm { get; }
    }

    public interface IFileReference : IImmutableObject, IChildSimulationObject<INamedSimulationEntity>
    {
        FileType FileType { get; }
        DirectoryInfo Directory { get; }
        string DirectoryName { get; }
        bool Exists { get; }
        long Length { get; }
        string Name { get; }
        string Path { get; }
        string FullName { get; }
        IChecksum Checksum { get; }
        string[] PreferredRelativePath { get; }
    }

    public interface IPortContainer : INamedSimulationEntity
    {
        IEnumerable<IInSignal> GetInSignalsRecursively();
        IEnumerable<IOutSignal> GetOutSignalsRecursively();
        IEnumerable<IPortGroup> GetPortGroupsRecursively();
        IVpu ParentProcess { get; }
        IReadOnlyNamedEntityCollection<IPort> Ports { get; }
        IReadOnlyNamedEntityCollection<IPortGroup> PortGroups { get; }
    }

    public interface IBusConnectorContainer : INamedSimulationEntity, IChildSimulationObject<IExecutableApplication>
    {
        IReadOnlyNamedEntityCollection<IBusConnector> BusConnectors { get; }
    }
}
