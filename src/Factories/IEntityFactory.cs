/*
 * Declares how each kind of data-model entity is made. Most kinds have a parameterless overload
 * and a matching one that takes a Guid id. The exceptions are the extension data dictionary and
 * list, which have only parameterless creators, and executable applications, which are the only
 * kind this factory can also destroy. Entities made here are linked and configured afterwards
 * through the services of a transaction.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Factories
{
    /// <summary>
    /// Creates the entities of the data model.
    /// </summary>
    public interface IEntityFactory
    {
        IExecutableApplication CreateExecutableApplication();

        /// <summary>
        /// This overload lets the caller supply the entity's id instead of leaving the choice to
        /// the factory.
        /// </summary>
        IExecutableApplication CreateExecutableApplication(Guid id);

        IApplicationProcess CreateApplicationProcess(Guid id);

        IApplicationProcess CreateApplicationProcess();

        ISimulatorExtension CreateSimulatorExtension(Guid id);

        ISimulatorExtension CreateSimulatorExtension();

        IBusConnector CreateBusConnector();

        IBusConnector CreateBusConnector(Guid id);

        /// <summary>
        /// Signal creators are generic over a value type that implements IConvertible, such as
        /// double, and in-signals and out-signals of the same type are paired when connecting.
        /// </summary>
        IInSignal<TSignalDataType> CreateInSignal<TSignalDataType>() where TSignalDataType : struct, IConvertible;

        IInSignal<TSignalDataType> CreateInSignal<TSignalDataType>(Guid id) where TSignalDataType : struct, IConvertible;

        IOutSignal<TSignalDataType> CreateOutSignal<TSignalDataType>() where TSignalDataType : struct, IConvertible;

        IOutSignal<TSignalDataType> CreateOutSignal<TSignalDataType>(Guid id) where TSignalDataType : struct, IConvertible;

        /// <summary>
        /// Binary signals are not generic; their in-signal services derive from
        /// IInSignalServices&lt;byte&gt;.
        /// </summary>
        IBinaryInSignal CreateBinaryInSignal();

        IBinaryInSignal CreateBinaryInSignal(Guid id);

        IBinaryOutSignal CreateBinaryOutSignal();

        IBinaryOutSignal CreateBinaryOutSignal(Guid id);

        IPortGroup CreatePortGroup();

        IPortGroup CreatePortGroup(Guid id);

        IPort CreatePort();

        IPort CreatePort(Guid id);

        ISignalGroup CreateSignalGroup();

        ISignalGroup CreateSignalGroup(Guid id);

        IBusCluster CreateBusCluster();

        IBusCluster CreateBusCluster(Guid id);

        IBusChannel CreateBusChannel();

        IBusChannel CreateBusChannel(Guid id);

        ICommunicationPackage CreateCommunicationPackage();

        ICommunicationPackage CreateCommunicationPackage(Guid id);

        ISignalConnection CreateSignalConnection();

        ISignalConnection CreateSignalConnection(Guid id);

        /// <summary>
        /// This is the only destroy method in the factory.
        /// </summary>
        void DestroyExecutableApplication(IExecutableApplication executableApplication);

        ITargetMachine CreateTargetMachine();

        ITargetMachine CreateTargetMachine(Guid id);

        /// <summary>
        /// Neither extension data creator takes an id.
        /// </summary>
        IExtensionDataDictionary CreateExtensionDataDictionary();

        IExtensionDataList CreateExtensionDataList();
    }
}
