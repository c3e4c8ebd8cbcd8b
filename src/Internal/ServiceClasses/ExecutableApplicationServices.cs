namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands;
    using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
    using torneTec.Veos.Components.ModelController.Services;
    using torneTec.Veos.Components.ModelController.Messages;
    using torneTec.Veos.Components.ModelController.Properties;
    using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
    using torneTec.Veos.Components.ApplicationCoreServices.Environment;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusChannelCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
    using torneTec.Veos.Libraries.DataModel;
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    using torneTec.Veos.Components.ValidationController.Enums;
    using torneTec.Veos.Components.ValidationController.Interfaces;

    /// <summary>
    /// Performs model changes within the specified<see cref="ExecutableApplication"/>
    /// </summary>
    internal class ExecutableApplicationServices : NamedEntityServices, IExecutableApplicationServices
    {
        /// <summary>
        /// A reference to the <see cref="ApplicationEnvironment"/>.
        /// </summary>
        private readonly IApplicationEnvironment applicationEnvironment;

        /// <summary>
        /// Reference to the <see cref="ValidationController"/>.
        /// </summary>
        private readonly IValidationController validationController;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutableApplicationServices"/> class.
        /// </summary>
        /// <param name="executableApplication">The <see cref="ExecutableApplication"/> to be serviced.</param>
        /// <param name="applicationEnvironment">
        /// A reference to the <see cref="IApplicationEnvironment">ApplicationEnvironment</see>
        /// </param>
        /// <param name="validationController">Reference to the <see cref="IValidationController"/>.</param>
        /// <param name="currentTransaction">
        /// The <see cref="Transaction"/> which provides the <see cref="ExecutableApplication"/>
        /// and which is used to notify about modifications.
        /// </param>
        public ExecutableApplicationServices(
            ExecutableApplication executableApplication, 
            IApplicationEnvironment applicationEnvironment,
            IValidationController validationController, 
            Transaction currentTransaction)
            : base(executableApplication, currentTransaction)
        {
            this.applicationEnvironment = applicationEnvironment;
            this.validationController = validationController;
        }

        /// <summary>
        /// Gets the <see cref="ExecutableApplication"/> to service.
        /// </summary>
        protected ExecutableApplication ExecutableApplication
        {
            get
            {
                return (ExecutableApplication)this.ServicedObject;
            }
        }

        /// <summary>
        /// Sets the meta data properties of the service object.
        /// </summary>
        /// <param name="metaData">The <see cref="IExecutableApplicationMetaData">meta data</see> to set</param>
        public void SetMetaData(IExecutableApplicationMetaData metaData)
        {
            ServiceProvider.CheckNull(metaData);

            // Unchanged metadata issues no command, so the transaction records no modification.
            if (!metaData.Equals(this.ExecutableApplication.MetaData))
            {
                var command = new SetMetaDataCommand(this.ExecutableApplication, (ExecutableApplicationMetaData)metaData);
                command.Execute(this.CurrentTransaction);
            }
        }

        /// <summary>
        /// Sets the file name of the service object.
        /// </summary>
        /// <param name="fileName">The new file name.</param>
        public void SetFileSystemIdentifier(string fileName)
        {
            // An unchanged name skips validation entirely. A warning, error or critical result
            // only submits a message and leaves the name unchanged, and only Success applies it.
            if (this.ExecutableApplication.FileSystemIdentifier != fileName)
            {
                var validationResult = this.validationController.GetExecutableApplicationValidator().ValidateNewFileSystemIdentifier(this.ExecutableApplication, fileName);

                switch (validationResult.Level)
                {
                    case ValidationResultLevelsEnum.Success:
                        var command = new SetExecutableApplicationFileSystemIdentifierCommand(this.ExecutableApplication, fileName);
                        command.Execute(this.CurrentTransaction);
                        break;
                    case ValidationResultLevelsEnum.Warning:
                        VeosMessageForwarder.Default.Submit(new ValidationWarning(validationResult.Reason));
                        break;
                    case ValidationResultLevelsEnum.Error:
                        VeosMessageForwarder.Default.Submit(new ValidationError(validationResult.Reason));
                        break;
                    case ValidationResultLevelsEnum.Critical:
                        VeosMessageForwarder.Default.Submit(new ValidationCritical(validationResult.Reason));
                        break;
                    default:
                        // Throws for any validation level outside the four handled above.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Sets the source container reference to an other container. 
        /// </summary>
        /// <param name="sourceContainer">The new source container reference.</param>
        public void SetSourceContainer(ISourceContainer sourceContainer)
        {
            ServiceProvider.CheckNull(sourceContainer);

            var command = new SetExecutableApplicationSourceContainerCommand(this.ExecutableApplication, (SourceContainer)sourceContainer);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Adds a new <see cref="ApplicationProcess"/> to the service object.
        /// </summary>
        /// <param name="applicationProcess">The <see cref="ApplicationProcess"/> to add.</param>
        public void AddApplicationProcess(IApplicationProcess applicationProcess)
        {
            ServiceProvider.CheckNull(applicationProcess);
            // A duplicate id is reported as a message rather than thrown, and nothing is added.
            // The add methods below behave the same way.
            if (ExecutableApplication.ApplicationProcesses.Contains(applicationProcess.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(applicationProcess.Id.ToString(), "ApplicationProcesses"));
                return;
            }
            
            var command = new AddApplicationProcessCommand((ApplicationProcess)applicationProcess, this.ExecutableApplication);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Adds a new <see cref="TargetMachineObjects.TargetMachine"/> to the service object.
        /// </summary>
        /// <param name="targetMachine">The <see cref="TargetMachineObjects.TargetMachine"/> to add.</param>
        public void AddTargetMachine(ITargetMachine targetMachine)
        {
            ServiceProvider.CheckNull(targetMachine);
            if (ExecutableApplication.TargetMachines.Contains(targetMachine.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(targetMachine.Id.ToString(), "TargetMachines"));
                return;
            }

            var command = new AddTargetMachineCommand(this.ExecutableApplication, (TargetMachine)targetMachine);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Adds a new <see cref="SimulatorExtension"/> to the service object.
        /// </summary>
        /// <param name="coSimulationServer">The <see cref="SimulatorExtension"/> to add.</param>
        public void AddSimulatorExtension(ISimulatorExtension coSimulationServer)
        {
            ServiceProvider.CheckNull(coSimulationServer);
            if (ExecutableApplication.SimulatorExtensions.Contains(coSimulationServer.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(coSimulationServer.Id.ToString(), "SimulatorExtensions"));
                return;
            }
            
            var command = new AddSimulatorExtensionCommand(this.ExecutableApplication, (SimulatorExtension)coSimulationServer);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Removes a <see cref="ApplicationProcess"/> from the service object.
        /// </summary>
        /// <param name="applicationProcess">
        /// The <see cref="ApplicationProcess"/> to remove. The <see cref="ApplicationProcess"/>
        /// will be released.
        /// </param>
        public void RemoveApplicationProcess(IApplicationProcess applicationProcess)
        {
            ServiceProvider.CheckNull(applicationProcess);
            // Removing an id that is not present is reported and ignored. The other remove methods
            // behave the same way.
            if (!ExecutableApplication.ApplicationProcesses.Contains(applicationProcess.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(applicationProcess.Id.ToString(), "ApplicationProcesses"));
                return;
            }

            var command = new RemoveApplicationProcessCommand(this.ExecutableApplication, (ApplicationProcess)applicationProcess);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Removes a <see cref="TargetMachineObjects.TargetMachine"/> from the service object.
        /// </summary>
        /// <param name="targetMachine">
        /// The <see cref="TargetMachineObjects.TargetMachine"/> to remove.
        /// </param>
        public void RemoveTargetMachine(ITargetMachine targetMachine)
        {
            ServiceProvider.CheckNull(targetMachine);
            if (!ExecutableApplication.TargetMachines.Contains(targetMachine.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(targetMachine.Id.ToString(), "TargetMachines"));
                return;
            }

            var command = new RemoveTargetMachineCommand(this.ExecutableApplication, (TargetMachine)targetMachine);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Removes a SimulatorExtension from the service object.
        /// </summary>
        /// <param name="coSimulationServer">The <see cref="SimulatorExtension"/> to remove.</param>
        public void RemoveSimulatorExtension(ISimulatorExtension coSimulationServer)
        {
            ServiceProvider.CheckNull(coSimulationServer);
            if (!ExecutableApplication.SimulatorExtensions.Contains(coSimulationServer.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(coSimulationServer.Id.ToString(), "SimulatorExtensions"));
                return;
            }

            var command = new RemoveSimulatorExtensionCommand(this.ExecutableApplication, (SimulatorExtension)coSimulationServer);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Imports the collection of <see cref="ApplicationProcess"/> and the collection of
        /// <see cref="TargetMachineObjects.TargetMachine">TargetMachines</see> to replace the existing ones.
        /// </summary>
        /// <param name="applicationProcesses">
        /// The <see cref="ApplicationProcess">VirtualProcssingUnits</see> that will be imported.
        /// </param>
        /// <param name="targetMachines">
        /// The <see cref="TargetMachineObjects.TargetMachine">TargetMachines</see> that will be imported.
        /// </param>
        /// <param name="coSimulationServers">The <see cref="SimulatorExtension">SimulationServers</see> that will be imported.</param>
        /// <param name="oldNewIdDictionary">The dictionary of <see cref="CommunicationPackage"/> Ids.</param>
        public void ImportOrReplaceVpus(
            IEnumerable<IApplicationProcess> applicationProcesses,
            IEnumerable<ITargetMachine> targetMachines,
            IEnumerable<ISimulatorExtension> coSimulationServers,
            IDictionary<Guid, Guid> oldNewIdDictionary = null)
        {
            // Materialize each input once so it can be enumerated several times below
            // (dictionaries, loops). Arrays are reused as they are. A null input stays null and is
            // rejected by the checks that follow.
            var aps = applicationProcesses as IApplicationProcess[] ?? applicationProcesses?.ToArray();
            var tms = targetMachines as ITargetMachine[] ?? targetMachines?.ToArray();
            var sims = coSimulationServers as ISimulatorExtension[] ?? coSimulationServers?.ToArray();
            
            ServiceProvider.CheckNull(aps);
            ServiceProvider.CheckNull(tms);
            ServiceProvider.CheckNull(sims);
            
            if (oldNewIdDictionary == null)
            {
                oldNewIdDictionary = new Dictionary<Guid, Guid>();
            }

            // The connector-to-channel map and the port connection instructions must be captured
            // before any old process, machine or extension is removed. The removals below drop the
            // existing connections that these snapshots record.
            var connectorDictionary = BusConnectorContainerDeepCopyHelper.BuildConnectorChannelDictionary(
                aps.Cast<IBusConnectorContainer>()
                    .Concat<IBusConnectorContainer>(tms)
                    .Concat<IBusConnectorContainer>(sims),
                this.ExecutableApplication);

            var requiredConnections = PortContainerDeepCopyHelper.BuildRequiredConnectionInstructions(
                aps.Cast<IPortContainer>()
                    .Concat<IPortContainer>(sims),
                this.ExecutableApplication);

            var targetToSource = new Dictionary<Guid, Guid>();

            // Rewrites the snapshot keys from source ids to the new ids in oldNewIdDictionary, so
            // the copy helpers can look up channels by the ids of the copied objects.
            connectorDictionary = BusConnectorContainerDeepCopyHelper.UpdateBusConnectionDictionary(connectorDictionary, oldNewIdDictionary);

            // Inverts oldNewIdDictionary into new id to source id. For example, the entry {A -> B}
            // becomes {B -> A}, so an imported item with id B replaces the existing item A. A
            // duplicate value in oldNewIdDictionary makes Add throw.
            foreach (var entry in oldNewIdDictionary)
            {
                targetToSource.Add(entry.Value, entry.Key);
            }

            foreach (var applicationProcess in aps)
            {
                // With no mapping entry, the imported item replaces an existing item with the same
                // id, if one exists. Otherwise it is simply added.
                if (!targetToSource.TryGetValue(applicationProcess.Id, out var sourceId))
                {
                    sourceId = applicationProcess.Id;
                }

                // The defaults, a null configuration and no initial values, apply when nothing is
                // being replaced.
                IRuntimeConfiguration runtimeConfiguration = null;
                IReadOnlyDictionary<Guid, IInSignal> valueDictionary = new Dictionary<Guid, IInSignal>();
                // The old process's runtime settings and in-signal initial values are read before
                // it is removed, because the remove command detaches it from the application.
                if (this.ExecutableApplication.ApplicationProcesses.Contains(sourceId))
                {
                    var old = (ApplicationProcess)this.ExecutableApplication.ApplicationProcesses[sourceId];
                    runtimeConfiguration = GetInitialValuesConfigurationForVpu(old, applicationProcess);
                    valueDictionary = GetInitialValuesFromInSignals(old);

                    var removeCommand = new RemoveApplicationProcessCommand(this.ExecutableApplication, old);
                    removeCommand.Execute(this.CurrentTransaction);
                }

                ApplicationProcessDeepCopyHelper.CopyApplicationProcess(
                    this.ExecutableApplication,
                    (ApplicationProcess)applicationProcess,
                    Path.Combine(this.applicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName),
                    connectorDictionary,
                    this.CurrentTransaction,
                    runtimeConfiguration,
                    valueDictionary);
            }
            
            // Only the runtime configuration carries over for target machines. No in-signal values
            // are collected here, unlike processes and extensions.
            foreach (var tm in tms)
            {
                if (!targetToSource.TryGetValue(tm.Id, out var sourceId))
                {
                    sourceId = tm.Id;
                }

                IRuntimeConfiguration runtimeConfiguration = null;
                if (this.ExecutableApplication.TargetMachines.Contains(sourceId))
                {
                    var old = (TargetMachine)this.ExecutableApplication.TargetMachines[sourceId];
                    // Reads .Value without checking HasValue, so the old machine must carry a
                    // runtime configuration.
                    runtimeConfiguration = old.RuntimeConfiguration.Value;
                    var removeCommand = new RemoveTargetMachineCommand(this.ExecutableApplication, old);
                    removeCommand.Execute(this.CurrentTransaction);
                }

                TargetMachineDeepCopyHelper.CopyTargetMachine(
                    this.ExecutableApplication,
                    (TargetMachine)tm,
                    Path.Combine(this.applicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName),
                    connectorDictionary,
                    this.CurrentTransaction,
                    runtimeConfiguration);
            }

            foreach (var simulatorExtension in sims)
            {
                if (!targetToSource.TryGetValue(simulatorExtension.Id, out var sourceId))
                {
                    sourceId = simulatorExtension.Id;
                }

                IRuntimeConfiguration runtimeConfiguration = null;
                IReadOnlyDictionary<Guid, IInSignal> valueDictionary = new Dictionary<Guid, IInSignal>();
                if (this.ExecutableApplication.SimulatorExtensions.Contains(sourceId))
                {
                    var old = (SimulatorExtension)this.ExecutableApplication.SimulatorExtensions[sourceId];
                    runtimeConfiguration = old.RuntimeConfiguration.Value;
                    valueDictionary = GetInitialValuesFromInSignals(old);

                    var removeCommand = new RemoveSimulatorExtensionCommand(this.ExecutableApplication, old);
                    removeCommand.Execute(this.CurrentTransaction);
                }

                SimExtDeepCopyHelper.CopyCoSimulationServer(
                    this.ExecutableApplication,
                     (SimulatorExtension)simulatorExtension, 
                    Path.Combine(this.applicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName),
                    connectorDictionary,
                    this.CurrentTransaction,
                    runtimeConfiguration,
                    valueDictionary);
            }

            // Port reconnection runs last, after all processes and extensions exist again. It uses
            // the instructions captured before any removal, translated through oldNewIdDictionary.
            PortContainerDeepCopyHelper.ReconnectPorts(
                this.ExecutableApplication,
                requiredConnections,
                oldNewIdDictionary,
                this.validationController,
                this.CurrentTransaction);
        }

        /// <summary>
        /// Maps each in-signal id to its signal across the whole container hierarchy. If the same
        /// id occurs twice, the later signal wins instead of throwing.
        /// </summary>
        private IReadOnlyDictionary<Guid, IInSignal> GetInitialValuesFromInSignals(IPortContainer process)
        {
            var inSignals = process.GetInSignalsRecursively().ToArray();
            var dictionary = new Dictionary<Guid, IInSignal>();
            foreach (var inSignal in inSignals)
            {
                dictionary[inSignal.Id] = inSignal;
            }

            return dictionary;
        }

        /// <summary>
        /// Builds the runtime configuration for a replaced process. Drift and offset always come
        /// from the existing process, defaulting to 0.0. The new process kind decides whether the
        /// initial values configured here are used.
        /// </summary>
        private IRuntimeConfiguration GetInitialValuesConfigurationForVpu(
            IApplicationProcess existingVpu,
            IApplicationProcess newVpuConfiguration)
        {
            // When the existing process has no configuration, the result is whatever Value holds
            // in that state, and the defaulting below is skipped.
            if (!existingVpu.RuntimeConfiguration.HasValue)
            {
                return existingVpu.RuntimeConfiguration.Value;
            }

            var configuration = new RuntimeConfiguration()
            {
                Drift = existingVpu?.RuntimeConfiguration?.Value?.Drift ?? 0.0,
                Offset = existingVpu?.RuntimeConfiguration?.Value?.Offset ?? 0.0,
            };

            // For new processes of kind C or Rtap, the initial values configured here are always
            // forced on. For other kinds, the existing flag is kept, falling back to false.
            if (newVpuConfiguration?.ApplicationProcessKind == ApplicationProcessKind.C
                || newVpuConfiguration?.ApplicationProcessKind == ApplicationProcessKind.Rtap)
            {
                configuration.UseInitialValuesConfiguredInVeos = true;
            }
            else if (existingVpu?.RuntimeConfiguration?.Value?.UseInitialValuesConfiguredInVeos is bool useInitialValues)
            {
                configuration.UseInitialValuesConfiguredInVeos = useInitialValues;
            }
            else
            {
                configuration.UseInitialValuesConfiguredInVeos = false;
            }

            return configuration;
        }

        /// <summary>
        /// Adds the <see cref="BusCluster"/> to the <see cref="ExecutableApplication"/>.
        /// </summary>
        /// <param name="busCluster">The <see cref="BusCluster"/> to add.</param>
        public void AddBusCluster(IBusCluster busCluster)
        {
            ServiceProvider.CheckNull(busCluster);
            if (ExecutableApplication.BusClusters.Contains(busCluster.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(busCluster.Id.ToString(), "BusClusters"));
                return;
            }

            var command = new AddBusClusterCommand(ExecutableApplication, (BusCluster)busCluster);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Removes the cluster after checking it is present. An unknown id is reported and the
        /// cluster is left alone.
        /// </summary>
        public void RemoveBusCluster(IBusCluster busCluster)
        {
            ServiceProvider.CheckNull(busCluster);
            if (!ExecutableApplication.BusClusters.Contains(busCluster.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(busCluster.Id.ToString(), "BusClusters"));
                return;
            }

            var command = new RemoveBusClusterCommand(ExecutableApplication, (BusCluster)busCluster);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Auto connects all busses. A new bus will be created if no cluster can be found system wide
        /// with same protocol.
        /// A new channel will be created if <see cref="BusCluster"/> does not offer a compatible <see cref="BusChannel"/>.
        /// If sameBaudrate is set to true, then only Busses with the same protocol and same baud rate
        /// will be connected.
        /// </summary>
        /// <param name="sameBaudRate">Indicates whether to only connect the busses with same Baud Rate</param>
        public void AutoConnectBusses(bool sameBaudRate)
        {
            // Only connectors without a channel are handled, grouped by protocol. Connectors that
            // are already connected are never moved.
            var unconnectedConnectors = ExecutableApplication.BusConnectorContainers
                                            .SelectMany(bcc => bcc.BusConnectors)
                                            .Where(c => !c.ChannelReference.HasValue)
                                            .GroupBy(c => c.Protocol);

            foreach (var connectorGroup in unconnectedConnectors)
            {
                if (sameBaudRate)
                {
                    // Splits further by default baud rate, so each protocol and rate pair gets its
                    // own cluster and channel lookup.
                    var connectorsByBaudRate = connectorGroup.GroupBy(g1 => g1.BusConnectorSettings.DefaultBaudRate);
                    foreach (var grp in connectorsByBaudRate)
                    {   
                        ConnectAllBusConnectors(grp, connectorGroup.Key, grp.Key);
                    }
                }
                else
                {
                    // A null baud rate means the first cluster and channel with a matching
                    // protocol are taken, whatever their rate.
                    ConnectAllBusConnectors(connectorGroup, connectorGroup.Key, null);
                }
            }
        }

        /// <summary>
        /// Either gets an existing compatible cluster (BaudRate is optional) or creates a new one.
        /// </summary>
        /// <param name="protocol">Protocol of the cluster</param>
        /// <param name="baudRate">Optional - BaudRate of the cluster</param>
        private IBusCluster FindOrCreateBusCluster(BusProtocol protocol, ulong? baudRate)
        {
            IBusCluster cluster;

            if (baudRate == null)
            {
                cluster = ExecutableApplication.BusClusters.FirstOrDefault(c => c.Protocol == protocol);
            }
            else
            {
                cluster = FindSuitableCluster(ExecutableApplication.BusClusters, protocol, baudRate.Value);
            }

            if (cluster == null)
            {
                // The cluster is added to the application before it is named, so the auto-name
                // generator sees it in the application. Then the protocol is set, so later lookups
                // in this same pass find and reuse it.
                cluster = new BusCluster();
                
                var command = new AddBusClusterCommand(ExecutableApplication, (BusCluster)cluster);
                command.Execute(CurrentTransaction);

                var generatedName = this.validationController.GetExecutableApplicationValidator().GetNextAutoClusterName(ExecutableApplication, protocol);
                var nameCommand = new SetNamedEnitityNameCommand((BusCluster)cluster, generatedName);
                nameCommand.Execute(CurrentTransaction);

                var protocolCommand = new SetBusClusterProtocolCommand((BusCluster)cluster, protocol);
                protocolCommand.Execute(CurrentTransaction);
            }

            return cluster;
        }

        /// <summary>
        /// Either gets an existing channel or creates a new one.
        /// Channel kind is optional, if baudRate is not specified, then the first channel will be taken.
        /// </summary>
        /// <param name="cluster">The bus cluster.</param>
        /// <param name="protocol">The bus protocol.</param>
        /// <param name="baudRate">Optional - The baud rate</param>
        private IBusChannel FindOrCreateChannel(IBusCluster cluster, BusProtocol protocol, ulong? baudRate)
        {
            var channel = baudRate != null ?
                            FindSuitableChannel(cluster, baudRate.Value) :
                            cluster.Channels.FirstOrDefault(c => c.Protocol == protocol);

            if (channel == null)
            {
                // Same order as for clusters: add the channel, then name it, then set its
                // protocol.
                channel = new BusChannel();

                var addChannelCmd = new AddBusChannelCommand((BusCluster)cluster, (BusChannel)channel);
                addChannelCmd.Execute(CurrentTransaction);

                var generatedName = this.validationController.GetBusClusterValidator().GetNextAutoChannelName(cluster);
                var nameCommand = new SetNamedEnitityNameCommand((BusChannel)channel, generatedName);
                nameCommand.Execute(CurrentTransaction);

                var protocolCommand = new SetBusChannelProtocolCommand((BusChannel)channel, protocol);
                protocolCommand.Execute(CurrentTransaction);
            }

            return channel;
        }
        
        /// <summary>
        /// Does the actual work of connecting the busConnectors.
        /// </summary>
        /// <param name="connectors">The list of bus connectors to connect.</param>
        /// <param name="protocol">The bus protocol.</param>
        /// <param name="baudRate">The baud rate.</param>
        private void ConnectAllBusConnectors(IEnumerable<IBusConnector> connectors, BusProtocol protocol, ulong? baudRate)
        {
            // Every connector in the group ends up on the same channel, which may be newly
            // created.
            var cluster = FindOrCreateBusCluster(protocol, baudRate);
            var channel = FindOrCreateChannel(cluster, protocol, baudRate);

            foreach (var connector in connectors)
            {
                var connectorCommand = new SetBusConnectorReferenceCommand((BusConnector)connector, (BusChannel)channel);
                connectorCommand.Execute(CurrentTransaction);
            }
        }

        /// <summary>
        /// Tries to find an existing compatible bus cluster.
        /// The criteria leads from 1 (the best) to 2 (slightly unsatisfying).
        /// </summary>
        /// <param name="clusters">The list of clusters to chose from.</param>
        /// <param name="protocol">The protocol.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <returns>The bus cluster.</returns>
        private IBusCluster FindSuitableCluster(IReadOnlyNamedEntityCollection<IBusCluster> clusters, BusProtocol protocol, ulong baudRate)
        {
            var matchingCluster = clusters.Where(c => c.Protocol == protocol).ToList();

            // 1. Find cluster with matching protocol and channel with matching baud rate
            var cluster = matchingCluster.FirstOrDefault(c => c.Channels.Any(ch => ch.ConnectorReferences.All(cn => cn.BusConnectorSettings.DefaultBaudRate == baudRate)));
            if (cluster != null)
            {
                return cluster;
            }

            // 2. Find cluster with matching protocol and channel with no connected bus connectors
            cluster = matchingCluster.FirstOrDefault(c => c.Channels.Any(ch => !ch.ConnectorReferences.Any()) || !c.Channels.Any());
            if (cluster != null)
            {
                return cluster;
            }
            
            return null;
        }

        /// <summary>
        /// Find a channel in a cluster to connect to
        /// The criteria leads from 1 (the best) to 2 (slightly unsatisfying)
        /// </summary>
        /// <param name="cluster">The <see cref="IBusCluster"/> containing the channel.</param>
        /// <param name="baudRate">The baud rate.</param>
        /// <returns>The suitable <see cref="IBusChannel"/></returns>
        private IBusChannel FindSuitableChannel(IBusCluster cluster, ulong baudRate)
        {
            // 1. Find channel with matching baud rate 
            var channel = cluster.Channels.FirstOrDefault(c => c.ConnectorReferences.All(cn => cn.BusConnectorSettings.DefaultBaudRate == baudRate));
            if (channel != null)
            {
                return channel;
            }

            // 2. Find channel with no connection at all
            channel = cluster.Channels.FirstOrDefault(c => !c.ConnectorReferences.Any());

            return channel;
        }

        /// <summary>
        /// Adds a <see cref="CommunicationPackage"/> to the service object.
        /// </summary>
        /// <param name="communicationPackage">The <see cref="CommunicationPackage"/> to add.</param>
        public void AddCommunicationPackage(ICommunicationPackage communicationPackage)
        {
            ServiceProvider.CheckNull(communicationPackage);
            if (ExecutableApplication.CommunicationPackages.Contains(communicationPackage.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(
                        communicationPackage.Id.ToString(),
                        "CommunicationPackages"));
                return;
            }

            var command = new AddCommunicationPackageCommand((CommunicationPackage)communicationPackage, ExecutableApplication);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Removes the given <see cref="CommunicationPackage"/> from the <see cref="ExecutableApplication"/>.
        /// </summary>
        /// <param name="communicationPackage">
        /// The <see cref="CommunicationPackage"/> that has to be removed.
        /// </param>
        /// <param name="moveConnections2Standard">Determines whether standard connections should be created for bidirectional ports or not.</param>
        public void RemoveCommunicationPackage(ICommunicationPackage communicationPackage, bool moveConnections2Standard)
        {
            ServiceProvider.CheckNull(communicationPackage);
            if (!ExecutableApplication.CommunicationPackages.Contains(communicationPackage.Id))
            {
                VeosMessageForwarder.Default.Submit(
                    new InvalidItemIdInCollection(
                        communicationPackage.Id.ToString(),
                        "CommunicationPackages"));
                return;
            }

            // Only packages of type StandardLegacy may be removed. Any other type is reported and
            // then throws.
            if (communicationPackage.PackageType != CommunicationPackageType.StandardLegacy)
            {
                VeosMessageForwarder.Default.Submit(
                    new FailedToGetService(Resources.AddRemoveStandardLegacyServiceErrorMessage));
                throw new NoServiceAvailableException(Resources.AddRemoveStandardLegacyServiceErrorMessage);
            }
            else
            {
                // moveConnections2Standard controls whether standard connections are created for
                // bidirectional ports when the package's connections are deleted.
                var command = new DeleteCommunicationPackageWithConnectionsCommand((CommunicationPackage)communicationPackage, ExecutableApplication, moveConnections2Standard);
                command.Execute(this.CurrentTransaction);
            }
        }
    }
}
