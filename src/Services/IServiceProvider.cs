/*
 * Hands out, within one transaction, a services object for each kind of entity, chosen by the
 * entity it will change. The executable application services need no argument. Connection services
 * take a pair instead: an out-signal and an in-signal, a bus connector and a bus channel, or two
 * containers. The example makes one call per change and keeps no services object between calls.
 */
using System;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services
{
    /// <summary>
    /// Returns the services objects that change the entities of an executable application within the current transaction.
    /// </summary>
    public interface IServiceProvider
    {
        /// <summary>
        /// No argument is needed because the transaction is opened for one executable application
        /// by IServiceFactory.GetTransaction.
        /// </summary>
        IExecutableApplicationServices GetExecutableApplicationServices();

        IApplicationProcessServices GetApplicationProcessServices(IApplicationProcess applicationProcess);

        ITargetMachineServices GetTargetMachineServices(ITargetMachine targetMachine);

        ISimExtServices GetSimExtServices(ISimulatorExtension coSimulationServer);

        ISmartServiceConfigurationServices GetSmartServiceConfigurationServices(IApplicationProcess applicationProcess);

        /// <summary>
        /// Runtime configuration is chosen by any IVpu rather than by a concrete entity kind.
        /// </summary>
        IRuntimeConfigurationServices GetRuntimeConfigurationServices(IVpu vpu);

        IBusClusterServices GetBusClusterServices(IBusCluster busCluster);

        IBusConnectorServices GetBusConnectorServices(IBusConnector busConnector);

        IBusChannelServices GetBusChannelServices(IBusChannel busChannel);

        /// <summary>
        /// Bus connections are addressed by the connector and channel pair, not by a connection
        /// entity.
        /// </summary>
        IBusConnectorChannelServices GetBusConnectorChannelServices(IBusConnector busConnector, IBusChannel busChannel);

        ICommunicationPackageServices GetCommunicationPackageServices(ICommunicationPackage communicationPackage);

        /// <summary>
        /// The type parameter is inferred from the signal, so an IInSignal&lt;double&gt; gives
        /// services whose SetInitialValues takes a double array.
        /// </summary>
        IInSignalServices<TSignalDataType> GetInSignalServices<TSignalDataType>(IInSignal<TSignalDataType> inSignal) where TSignalDataType : struct, IConvertible;

        IOutSignalServices GetOutSignalServices(IOutSignal outPort);

        IBinaryInSignalServices GetBinaryInSignalServices(IBinaryInSignal binarySignal);

        IBinaryOutSignalServices GetBinaryOutSignalServices(IBinaryOutSignal binarySignal);

        /// <summary>
        /// A port group returns port container services, while a port returns the same signal
        /// container services as a signal group. So a port holds signals and signal groups, and a
        /// port group holds ports and port groups.
        /// </summary>
        IPortContainerServices GetPortGroupServices(IPortGroup portGroup);

        ISignalContainerServices GetSignalGroupServices(ISignalGroup signalGroup);

        ISignalContainerServices GetPortServices(IPort port);

        /// <summary>
        /// The pair is ordered from the out-signal to the in-signal, and Connect on the result
        /// returns the new connection.
        /// </summary>
        ISignalConnectionServices GetSignalConnectionServices(IOutSignal sourcePort, IInSignal destinationPort);

        /// <summary>
        /// The four overloads cover every mix of port container and signal container as source and
        /// destination.
        /// </summary>
        ISignalContainerConnectionServices GetSignalContainerConnectionServices(IPortContainer sourceGroup, IPortContainer destinationGroup);

        ISignalContainerConnectionServices GetSignalContainerConnectionServices(ISignalContainer sourceGroup, ISignalContainer destinationGroup);

        ISignalContainerConnectionServices GetSignalContainerConnectionServices(ISignalContainer sourceGroup, IPortContainer destinationGroup);

        ISignalContainerConnectionServices GetSignalContainerConnectionServices(IPortContainer sourceGroup, ISignalContainer destinationGroup);

        IExtensionDataDictionaryServices GetExtensionDataDictionaryServices(IExtensionDataDictionary dataDictionary);

        IExtensionDataListServices GetExtensionDataListServices(IExtensionDataList dataList);
    }
}
