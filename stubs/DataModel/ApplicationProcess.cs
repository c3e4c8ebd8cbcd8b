// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
using System.Net;

namespace torneTec.Veos.Libraries.DataModel
{
    public interface IApplicationProcess : IVpu, IPortContainer, IBusConnectorContainer
    {
        bool CodeCoverageSupported { get; }
        IApplicationProcessFileReferences FileReferences { get; }
        ApplicationProcessKind ApplicationProcessKind { get; }
        string ApplicationProcessSimulationDenialReason { get; }
        IExperimentationConfiguration ExperimentConfiguration { get; }
        uint ModelConfigurationId { get; }
        ITargetSimulationModule TargetSimulationModule { get; }
        ITargetSoftware TargetSoftware { get; }
        ISimulationObjectNullable<IImportOptions> ImportOptions { get; }
    }

    public interface IApplicationProcessFileReferences : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        IFileReference DownloadFile { get; }
        ISimulationObjectNullable<IFileReference> SymbolTableFile { get; }
        ISimulationObjectNullable<IFileReference> DescriptionFile { get; }
        ISimulationObjectNullable<IFileReference> CodeCoverageFile { get; }
        ISimulationObjectNullable<IFileReference> DebugSymbolFile { get; }
        IReadOnlyObjectCollection<IFileReference> VariableDescriptions { get; }
        IReadOnlyObjectCollection<IFileReference> CustomFiles { get; }
        IReadOnlyObjectCollection<IFileReference> ExperimentationFiles { get; }
        IReadOnlyObjectCollection<IFileReference> CustomDownloadFiles { get; }
        IReadOnlyObjectCollection<IFileReference> XilApiMappingFiles { get; }
    }

    public interface IImportOptions : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        string CCompilerOptions { get; }
        string CppCompilerOptions { get; }
    }

    public interface IExperimentationConfiguration : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        ISimulationObjectNullable<IRttService> RttService { get; }
        ISimulationObjectNullable<IBypassService> BypassService { get; }
        ISimulationObjectNullable<IMotionService> MotionService { get; }
        ISimulationObjectNullable<IDsDaqService> DsDaqService { get; }
        ISimulationObjectNullable<IBusAccessService> BusAccessService { get; }
        ISimulationObjectNullable<IXcpService> XcpService { get; }
        ISimulationObjectNullable<IDsModelAccessService> DsModelAccessService { get; }
        ISimulationObjectNullable<IDsAnimationService> DsAnimationService { get; }
    }

    public interface ISmartService : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        bool Enabled { get; }
    }

    public interface IBusAccessService : ISmartService
    {
    }

    public interface IBypassService : ISmartService
    {
        ushort BypassServicePort { get; }
        byte BypassAddressExtension { get; }
    }

    public interface IDsAnimationService : ISmartService
    {
    }

    public interface IDsDaqService : ISmartService
    {
        bool HasAddressInformationInTrc { get; }
    }

    public interface IDsModelAccessService : ISmartService
    {
        byte NumberOfCosimulationParticipants { get; }
    }

    public interface IMotionService : ISmartService
    {
    }

    public interface IRttService : ISmartService
    {
        double RttBaseStepSize { get; }
        bool EnableTensorFlow { get; }
    }

    public interface IXcpService : ISmartService
    {
        ushort TcpPort { get; }
        ushort? UdpPort { get; }
        bool BackendTcpEnabled { get; }
        bool ServiceIsExternal { get; }
        IPAddress TcpIpAddress { get; }
        IPAddress UdpIpAddress { get; }
        IReadOnlyObjectCollection<IMemorySegment> MemorySegments { get; }
    }

    public interface IMemorySegment : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        string SegmentName { get; }
        byte ContinuousNumber { get; }
        uint StartAddress { get; }
        uint SizeInBytes { get; }
    }

    public interface ITargetSimulationFileSettings : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        string MapFileExtension { get; }
        string DebugFileExtension { get; }
        string CustomDownloadFileExtension { get; }
    }

    public interface ITargetSimulationModule : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        string Name { get; }
        string CompilerName { get; }
        bool ModifiedAgainstInstallation { get; }
        string TargetBoard { get; }
        ITargetSimulationFileSettings TargetSimulationFileSettings { get; }
        InstructionSetArchitecture InstructionSetArchitecture { get; }
        OsType OsType { get; }
    }

    public interface ITargetSoftware : IImmutableObject, IChildSimulationObject<IApplicationProcess>
    {
        double BaseStepSize { get; }
    }
}
