// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.DataModel
{
    public interface ISignalContainer : INamedSimulationEntity
    {
        IEnumerable<ISignalGroup> GetSignalGroupsRecursively();

        IEnumerable<IInSignal> GetInSignalsRecursively();

        IEnumerable<IOutSignal> GetOutSignalsRecursively();

        IVpu ParentProcess { get; }

        IReadOnlyNamedEntityCollection<IInSignal> InSignals { get; }

        IReadOnlyNamedEntityCollection<IOutSignal> OutSignals { get; }

        IReadOnlyNamedEntityCollection<ISignalGroup> SignalGroups { get; }
    }

    public interface IPort : ISignalContainer, IChildSimulationObject<IPortContainer>
    {
    }

    public interface ISignalGroup : ISignalContainer, IChildSimulationObject<ISignalContainer>
    {
    }

    public interface IPortGroup : IPortContainer, IChildSimulationObject<IPortContainer>
    {
    }

    public interface ISignal : INamedSimulationEntity, IChildSimulationObject<ISignalContainer>, IExtensionDataProvider
    {
        SignalDataType DataType { get; }

        string Origin { get; }

        ApplicationPortTransmissionType TransmissionType { get; }

        bool IsVectorial { get; }

        string Description { get; }

        string Unit { get; }

        string FunctionModuleId { get; }

        uint NumberOfElements { get; }

        uint AccessIndex { get; }

        double? SamplingInterval { get; }

        PeriodicState PeriodicState { get; }

        bool IsVariableSize { get; }

        string ShortElementPath { get; }
    }

    public interface IInSignal : ISignal
    {
        ISimulationObjectReference<ISignalConnection> SignalConnectionReference { get; }
    }

    public interface IOutSignal : ISignal
    {
        IReadOnlyReferenceCollection<ISignalConnection> SignalConnectionReferences { get; }
    }

    public interface IInSignal<TSignalDataType> : IInSignal
    {
        TSignalDataType[] InitialValues { get; }
    }

    public interface IOutSignal<TSignalDataType> : IOutSignal
    {
    }

    public interface IBinarySignal : ISignal
    {
        string MimeType { get; }
    }

    public interface IBinaryInSignal : IInSignal<byte>, IBinarySignal
    {
    }

    public interface IBinaryOutSignal : IOutSignal<byte>, IBinarySignal
    {
    }

    public interface ISignalConnection : ISimulationEntity, IChildSimulationObject<ICommunicationPackage>
    {
        ISimulationObjectReference<IInSignal> InSignalReference { get; }

        ISimulationObjectReference<IOutSignal> OutSignalReference { get; }
    }

    public interface ICommunicationPackage : INamedSimulationEntity, IChildSimulationObject<IExecutableApplication>
    {
        CommunicationProtocol Protocol { get; }

        CommunicationPackageType PackageType { get; }

        IReadOnlyEntityCollection<ISignalConnection> SignalConnections { get; }
    }
}
