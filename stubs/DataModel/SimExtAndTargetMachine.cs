// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.

namespace torneTec.Veos.Libraries.DataModel
{
    public interface ISimulatorExtension : IVpu, IPortContainer, IBusConnectorContainer, IExtensionDataProvider
    {
        double? StepSize { get; }
        string ExtensionType { get; }
        ISimulatorExtensionFileReferences FileReferences { get; }
    }

    public interface ISimulatorExtensionFileReferences : IImmutableObject, IChildSimulationObject<ISimulatorExtension>
    {
        ISimulationObjectNullable<IFileReference> DescriptionFile { get; }
        IReadOnlyObjectCollection<IFileReference> ResourceFiles { get; }
    }

    public interface ITargetMachine : IVpu, IBusConnectorContainer
    {
        uint MemorySize { get; }
        ushort NumberOfCpuCores { get; }
        IHypervisorConnectionSettings HypervisorConnectionSettings { get; }
        ITargetMachineFileReferences FileReferences { get; }
        double StepSize { get; }
    }

    public interface IHypervisorConnectionSettings : IImmutableObject, IChildSimulationObject<ITargetMachine>
    {
        ConnectionType ConnectionType { get; }
        byte[] MacRange { get; }
    }

    public interface ITargetMachineFileReferences : IImmutableObject, IChildSimulationObject<ITargetMachine>
    {
        ISimulationObjectNullable<IFileReference> DescriptionFile { get; }
        IReadOnlyObjectCollection<IFileReference> MachineApplicationFiles { get; }
    }
}
