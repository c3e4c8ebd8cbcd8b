/*
 * Declares the changes an executable application accepts for itself and its direct children.
 * Children are attached and detached in Add and Remove pairs for application processes, target
 * machines, simulator extensions, bus clusters and communication packages. The children themselves
 * are made by the entity factory beforehand, as the example does for two application processes.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services
{
    /// <summary>
    /// Services to change an executable application and its direct children.
    /// </summary>
    public interface IExecutableApplicationServices : INamedEntityServices
    {
        void SetMetaData(IExecutableApplicationMetaData metaData);

        void SetFileSystemIdentifier(string fileName);

        void SetSourceContainer(ISourceContainer sourceContainer);

        /// <summary>
        /// The example calls this once for each process after creating it with the entity factory.
        /// </summary>
        void AddApplicationProcess(IApplicationProcess applicationProcess);

        void AddTargetMachine(ITargetMachine targetMachine);

        void AddSimulatorExtension(ISimulatorExtension coSimulationServer);

        void RemoveApplicationProcess(IApplicationProcess applicationProcess);

        void RemoveTargetMachine(ITargetMachine targetMachine);

        void RemoveSimulatorExtension(ISimulatorExtension coSimulationServer);

        /// <summary>
        /// This handles application processes, target machines and simulator extensions in one
        /// call. The optional dictionary maps Guids to Guids and may be omitted.
        /// </summary>
        void ImportOrReplaceVpus(IEnumerable<IApplicationProcess> applicationProcesses, IEnumerable<ITargetMachine> targetMachines, IEnumerable<ISimulatorExtension> coSimulationServers, IDictionary<Guid, Guid> oldNewIdDictionary = null);

        void AddBusCluster(IBusCluster busCluster);

        void RemoveBusCluster(IBusCluster busCluster);

        /// <summary>
        /// The single flag is the only input; which busses are joined is decided by the
        /// implementation.
        /// </summary>
        void AutoConnectBusses(bool sameBaudRate);

        void AddCommunicationPackage(ICommunicationPackage communicationPackage);

        /// <summary>
        /// Unlike AddCommunicationPackage, removal takes an extra boolean besides the package.
        /// </summary>
        void RemoveCommunicationPackage(ICommunicationPackage communicationPackage, bool moveConnections2Standard);
    }
}
