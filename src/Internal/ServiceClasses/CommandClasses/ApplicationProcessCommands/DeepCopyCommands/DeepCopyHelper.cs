/*
 * Deep-copies target machines and application processes into another executable application. The
 * copy includes ports, signal groups, signals, bus connectors, settings, metadata and file
 * references, and every change is applied through model commands executed on one caller-supplied
 * transaction. Copies keep the source Ids, which is what lets later lookups find a copied object's
 * counterpart by id alone. BuildConnectorChannelDictionary and BuildRequiredConnectionInstructions
 * read the source model into connector-to-channel and signal-connection maps. The Copy methods
 * consume the channel map, and ReconnectPorts replays the connection map once the copied processes
 * exist under the new parent, reusing or creating communication packages as needed. One static
 * port map and one static lock are shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using torneTec.Veos.Components.ApplicationCoreServices.ET;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ValidationController.ET;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.SignalContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.PortContainerCommands;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusChannelCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.TargetMachineCommands;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.ApplicationProcessObjectCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusConnectedObjectCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.DeepCopyCommands
{
    /// <summary>
    /// Has only static members, so the port map and directory lock below are process-wide and
    /// shared by every concurrent use of the helper.
    /// </summary>
    internal class DeepCopyHelper
    {
        #region Fields

        /// <summary>
        /// Message for the ModelControllerException that each copy method throws when the source
        /// object it receives is detached (its Parent is null).
        /// </summary>
        private static readonly string nullParent = Resources.NullParentMessage;

        /// <summary>
        /// Serialises GetUniqueDirectoryName so two threads cannot both pick the same free name
        /// between the existence check and returning it.
        /// </summary>
        private static readonly object directoryLocker = new object();

        /// <summary>
        /// Maps each in-signal of the processes being imported onto the in-signal with the same Id
        /// that already exists in the target application. It is cleared and refilled by every
        /// BuildRequiredConnectionInstructions call and read only through
        /// GetCorrespondingPortInExistingSystem, so its contents reflect the most recent build.
        /// </summary>
        private static readonly Dictionary<IInSignal, IInSignal> importedExistingPortDictionary = new Dictionary<IInSignal, IInSignal>();

        #endregion
        #region Methods
        /// <summary>
        /// Creates a copy of the machine under newParent with the same Id and scalar settings, then
        /// copies its bus connectors, file references, runtime configuration and source container.
        /// The new machine is added before its connectors are copied because CopyBusConnector
        /// resolves channels through the connector parent's Parent, which must already be
        /// newParent.
        /// </summary>
        public static void CopyTargetMachine(ExecutableApplication newParent, TargetMachine targetMachine, string temporaryDirectoryFullPath, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction, IRuntimeConfiguration rc)
        {
            // A detached source machine is rejected before any command runs, so nothing is written
            // to the transaction in that case.
            if (targetMachine.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            TargetMachine newTargetMachine = new TargetMachine
                                         {
                                             Id = targetMachine.Id,
                                             IsReadOnly = targetMachine.IsReadOnly,
                                             Name = targetMachine.Name,
                                             FileSystemIdentifier = targetMachine.FileSystemIdentifier,
                                             ForeignReference = targetMachine.ForeignReference,
                                             StepSize = targetMachine.StepSize,
                                             MemorySize = targetMachine.MemorySize,
                                             NumberOfCpuCores = targetMachine.NumberOfCpuCores
                                         };

            // Only MacRange and ConnectionType are carried into the new hypervisor settings; they
            // are set on the new machine before it is attached to newParent.
            HypervisorConnectionSettings newHarddiskSettings = new HypervisorConnectionSettings
            {
                MacRange = targetMachine.HypervisorConnectionSettings.MacRange,
                ConnectionType = targetMachine.HypervisorConnectionSettings.ConnectionType
            };

            SetHypervisorConnectionSettingsCommand setHypervisorConnectionSettingsCommand = new SetHypervisorConnectionSettingsCommand(newTargetMachine, newHarddiskSettings);
            setHypervisorConnectionSettingsCommand.Execute(currentTransaction);

            AddTargetMachineCommand addTargetMachineCommand = new AddTargetMachineCommand(newParent, newTargetMachine);
            addTargetMachineCommand.Execute(currentTransaction);

            // Cast throws InvalidCastException if an element is not a concrete BusConnector.
            IEnumerable<BusConnector> busConnectors = targetMachine.BusConnectors.Cast<BusConnector>();
            foreach (var busConnector in busConnectors)
            {
                CopyBusConnector(newTargetMachine, busConnector, connectorChannelDictionary, currentTransaction);
            }

            // File references are optional; when present they get a fresh working directory under
            // temporaryDirectoryFullPath.
            if (targetMachine.FileReferences != null)
            {
                CopyFileReferences(newTargetMachine, (TargetMachineFileReferences)targetMachine.FileReferences, temporaryDirectoryFullPath, currentTransaction);
            }

            // An explicit rc takes precedence over the source machine's own runtime configuration.
            // Only Drift and Offset are carried either way; with neither present, no runtime
            // configuration is set on the copy.
            if (rc != null)
            {
                RuntimeConfiguration newRuntimeConfiguration = new RuntimeConfiguration()
                                                               {
                                                                   Drift = rc.Drift,
                                                                   Offset = rc.Offset
                                                               };

                SetRuntimeConfigurtionCommand cmd = new SetRuntimeConfigurtionCommand(newTargetMachine, newRuntimeConfiguration);
                cmd.Execute(currentTransaction);
            }
            else if (targetMachine.RuntimeConfiguration.HasValue)
            {
                RuntimeConfiguration newRuntimeConfiguration = new RuntimeConfiguration()
                                                               {
                                                                   Drift = targetMachine.RuntimeConfiguration.Value.Drift,
                                                                   Offset = targetMachine.RuntimeConfiguration.Value.Offset
                                                               };

                SetRuntimeConfigurtionCommand cmd = new SetRuntimeConfigurtionCommand(newTargetMachine, newRuntimeConfiguration);
                cmd.Execute(currentTransaction);
                }

            // The source container is copied last and only when the source has one.
            if (targetMachine.SourceContainer.HasValue)
            {
                CopySourceContainer(newTargetMachine, targetMachine.SourceContainer.Value, currentTransaction);
            }
        }

        /// <summary>
        /// Copies an application process into newParent with its Id, kind, version and other scalar
        /// fields, then rebuilds its structure and optional parts in a fixed order. The process is
        /// added first because every later command targets it, and bus connector copying needs its
        /// Parent to be newParent to look up channels.
        /// </summary>
        public static void CopyApplicationProcess(ExecutableApplication newParent, ApplicationProcess applicationProcess, string temporaryDirectoryFullPath, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction, IRuntimeConfiguration runtimeConfiguration)
        {
            if (applicationProcess.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            ApplicationProcess newApplicationProcess = new ApplicationProcess
                                                       {
                                                           Id = applicationProcess.Id,
                                                           IsReadOnly = applicationProcess.IsReadOnly,
                                              ApplicationProcessSimulationDenialReason = applicationProcess.ApplicationProcessSimulationDenialReason,
                                                           ApplicationProcessKind = applicationProcess.ApplicationProcessKind,
                                                           Name = applicationProcess.Name,
                                                           FileSystemIdentifier = applicationProcess.FileSystemIdentifier,
                                                           ForeignReference = applicationProcess.ForeignReference,
                                                           ModelConfigurationId = applicationProcess.ModelConfigurationId,
                                                           Version = applicationProcess.Version
                                                       };

            AddApplicationProcessCommand addApplicationProcessCommand = new AddApplicationProcessCommand(newApplicationProcess, newParent);
            addApplicationProcessCommand.Execute(currentTransaction);

            // Port groups are copied before loose ports; each group recursively copies its own
            // ports and nested groups.
            foreach (var portGroup in applicationProcess.PortGroups)
            {
                CopyPortGroup(newApplicationProcess, portGroup, currentTransaction);
            }

            foreach (var port in applicationProcess.Ports)
            {
                CopyPort(newApplicationProcess, port, currentTransaction);
            }

            IEnumerable<BusConnector> busConnectors = applicationProcess.BusConnectors.Cast<BusConnector>();
            foreach (var busConnector in busConnectors)
            {
                CopyBusConnector(newApplicationProcess, busConnector, connectorChannelDictionary, currentTransaction);
            }

            // Each optional part below is copied only when the source has it, so absent parts stay
            // unset on the copy rather than being reset.
            if (applicationProcess.MetaData != null)
            {
                CopyAppicationProcessMetaData(newApplicationProcess, (ProcessMetaData)applicationProcess.MetaData, currentTransaction);
            }

            if (applicationProcess.FileReferences != null)
            {
                CopyFileReferences(newApplicationProcess, (ApplicationProcessFileReferences)applicationProcess.FileReferences, temporaryDirectoryFullPath, currentTransaction);
            }

            if (applicationProcess.TargetSimulationModule != null)
            {
                CopyTargetSimulationModule(newApplicationProcess, (TargetSimulationModule)applicationProcess.TargetSimulationModule,currentTransaction);
            }

            // As for target machines, an explicit runtimeConfiguration overrides the source
            // process's own, and only Drift and Offset are carried.
            if (runtimeConfiguration != null)
            {
                var rtc = new DataModelClasses.ImmutableObjects.RuntimeConfiguration()
                {
                    Drift = runtimeConfiguration.Drift,
                    Offset = runtimeConfiguration.Offset
                };

                SetRuntimeConfigurtionCommand cmd = new SetRuntimeConfigurtionCommand(newApplicationProcess, rtc);
                cmd.Execute(currentTransaction);
            }
            else if (applicationProcess.RuntimeConfiguration.HasValue)
            {
                var rtc = new DataModelClasses.ImmutableObjects.RuntimeConfiguration()
                {
                    Drift = applicationProcess.RuntimeConfiguration.Value.Drift,
                    Offset = applicationProcess.RuntimeConfiguration.Value.Offset
                };

                SetRuntimeConfigurtionCommand cmd = new SetRuntimeConfigurtionCommand(newApplicationProcess, rtc);
                cmd.Execute(currentTransaction);
            }

            if (applicationProcess.TargetSoftware != null)
            {
                CopyTargetSoftware(newApplicationProcess, (TargetSoftware)applicationProcess.TargetSoftware, currentTransaction);
            }

            if (applicationProcess.ExperimentConfiguration != null)
            {
                CopyExperimentationConfiguration(newApplicationProcess, (ExperimentationConfiguration)applicationProcess.ExperimentConfiguration, currentTransaction);
            }

            if (applicationProcess.SourceContainer.HasValue)
            {
                CopySourceContainer(newApplicationProcess, applicationProcess.SourceContainer.Value, currentTransaction);
            }

            if (applicationProcess.ImportOptions.HasValue)
            {
                CopyImportOptions(newApplicationProcess, applicationProcess.ImportOptions.Value, currentTransaction);
            }
        }
        
        /// <summary>
        /// Carries the C and C++ compiler option strings into a new ImportOptions value and sets it
        /// on the copied process.
        /// </summary>
        private static void CopyImportOptions(ApplicationProcess newApplicationProcess, IImportOptions sourceImportOptions, Transaction currentTransaction)
        {
            ImportOptions newImportOptions = new ImportOptions()
            {
                CCompilerOptions = sourceImportOptions.CCompilerOptions,
                CppCompilerOptions = sourceImportOptions.CppCompilerOptions
            };

            SetImportOptionsCommand setImportOptionsCommand = new SetImportOptionsCommand(newApplicationProcess, newImportOptions);
            setImportOptionsCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Adds a copy of the port (same Id, Name, ForeignReference) to newParent, then fills it
        /// with copies of its direct signals and, recursively, its signal groups. The port must be
        /// added first so the signal commands target an attached container.
        /// </summary>
        private static void CopyPort(PortContainer newParent, IPort port, Transaction currentTransaction)
        {
            if (port.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            Port newPort = new Port
            {
                Id = port.Id,
                Name = port.Name,
                ForeignReference = port.ForeignReference
            };

            PortContainerCommands.AddPortCommand addPortCommand = new PortContainerCommands.AddPortCommand(newParent, newPort);
            addPortCommand.Execute(currentTransaction);

            CopySignals(newPort, port, currentTransaction);

            foreach (var signalGroup in port.SignalGroups)
            {
                CopySignalGroup(newPort, signalGroup, currentTransaction);
            }
        }

        /// <summary>
        /// Rebuilds the source container from its URI part, file path, time stamp and hash fields
        /// and sets it on the new machine or process; both callers pass an object that was already
        /// added to its new parent.
        /// </summary>
        private static void CopySourceContainer(IBusConnectedObject newBusConnectedObject, ISourceContainer sourceContainerValue, Transaction currentTransaction)
        {
            SourceContainer newSourceContainer = new SourceContainer
            {
                UriPart = sourceContainerValue.UriPart,
                FilePath = sourceContainerValue.FilePath,
                TimeStamp = sourceContainerValue.TimeStamp,
                HashAlgorithmName = sourceContainerValue.HashAlgorithmName,
                HashValue = sourceContainerValue.HashValue
            };

            SetApplicationProcessSourceContainerCommand setApplicationProcessSourceContainerCommand =
                new SetApplicationProcessSourceContainerCommand(newBusConnectedObject, newSourceContainer);
            setApplicationProcessSourceContainerCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Builds a new experimentation configuration with the same set of services as the source.
        /// Bus access, DS DAQ and motion services are recreated as fresh default instances, so only
        /// their presence is carried over. Bypass, XCP and RTT services also carry their listed
        /// values, and XCP memory segments are copied one by one in source order.
        /// </summary>
        private static void CopyExperimentationConfiguration(ApplicationProcess newApplicationProcess, DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ExperimentationConfiguration experimentationConfiguration, Transaction currentTransaction)
        {
            var xc = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ExperimentationConfiguration();
            if (experimentationConfiguration.BusAccessService.HasValue)
            {
                var s = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.BusAccessService();
                xc.SetBusAccessService(s);
            }

            if (experimentationConfiguration.DsDaqService.HasValue)
            {
                var s = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.DsDaqService();
                xc.SetDsDaqService(s);
            }

            if (experimentationConfiguration.MotionService.HasValue)
            {
                var s = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.MotionService();
                xc.SetMotionService(s);
            }

            if (experimentationConfiguration.BypassService.HasValue)
            {
                var s = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.BypassService()
                {
                    BypassAddressExtension = experimentationConfiguration.BypassService.Value.BypassAddressExtension,
                    BypassServicePort = experimentationConfiguration.BypassService.Value.BypassServicePort
                };
                xc.SetBypassService(s);
            }

            if (experimentationConfiguration.XcpService.HasValue)
            {
                var xcpService = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.XcpService()
                {
                    TcpPort = experimentationConfiguration.XcpService.Value.TcpPort
                };
                foreach (var segment in experimentationConfiguration.XcpService.Value.MemorySegments)
                {
                    xcpService.AddMemorySegment(new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.MemorySegment()
                    {
                        ContinuousNumber = segment.ContinuousNumber,
                        SegmentName = segment.SegmentName,
                        SizeInBytes = segment.SizeInBytes,
                        StartAddress = segment.StartAddress
                    });
                }
                xc.SetXcpService(xcpService);
            }

            if (experimentationConfiguration.RttService.HasValue)
            {
                var serv = new DataModelClasses.ApplicationProcessObjects.ImmutableObjects.RttService()
                {
                    RttBaseStepSize = experimentationConfiguration.RttService.Value.RttBaseStepSize
                };
                xc.SetRttService(serv);
            }

            // The configuration is assembled completely before the single set command runs, so the
            // transaction sees one change instead of one per service.
            SetExperimentationConfigurationCommand setExperimentationConfigurationCommand = new SetExperimentationConfigurationCommand(newApplicationProcess, xc);
            setExperimentationConfigurationCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Replays each recorded signal connection in the copied system, keyed by the original
        /// connection Id. Both signal ends are resolved into newParent by Id, and a missing end
        /// throws. If no usable communication package exists in newParent, or it already holds a
        /// connection with that Id, a message is submitted and the entry is skipped, so one bad
        /// entry does not stop the rest.
        /// </summary>
        public static void ReconnectPorts(ExecutableApplication newParent, IDictionary<Guid, ConnectionInstruction> requiredConnections,
                                          IValidationController validationController, Transaction currentTransaction)
        {
            foreach (var pair in requiredConnections)
            {
                var newReceiverPort = GetCorrespondingPortInResultSystem(pair.Value.inSignal, newParent);
                var newPort = GetCorrespondingPortInResultSystem(pair.Value.outPort, newParent);

                if (newReceiverPort == null || newPort == null)
                {
                    throw new ModelControllerException(Resources.WrongDeepCopyImplementation);
                }

                // May create a new package in newParent as a side effect when no matching one
                // exists there yet.
                var communicationPackage = GetCorrespondingPackageInResultSystem(pair.Value.communicationPackage, newParent, currentTransaction);
                if (communicationPackage== null || communicationPackage.SignalConnections.Contains(pair.Key))
                {
                    VeosMessageForwarder.Default.Submit(new NotPossibleToReconnectPorts(pair.Value.outPort.Name, pair.Value.inSignal.Name, Resources.NotPossible2ReconnectPortsReason));
                    continue;
                }

                // The original connection Id (pair.Key) is reused for the new connection, which is
                // why the Contains check above guards against adding it twice.
                PortConnectionHelper.Connect(pair.Key, newPort, newReceiverPort, validationController, currentTransaction, communicationPackage);
            }
        }

        /// <summary>
        /// Finds the package a connection should use in newParent. A package already owned by
        /// newParent is returned as is. Otherwise the standard package, or a named package matched
        /// by Name, is reused only when its Protocol matches; a protocol mismatch yields null,
        /// which makes the caller report and skip. When no candidate exists at all, a new package
        /// is created.
        /// </summary>
        private static CommunicationPackage GetCorrespondingPackageInResultSystem(CommunicationPackage communicationPackage, ExecutableApplication newParent, Transaction currentTransaction)
        {
            if (communicationPackage.Parent == newParent)
            {
                return communicationPackage;
            }

            switch (communicationPackage.PackageType)
            {
                case CommunicationPackageType.StandardCommunicationPackage:
                    if (newParent.StandardCommunicationPackage.HasValue)
                    {
                        // Example: source standard package with protocol A and an existing
                        // standard package in newParent with protocol B returns null, not a new
                        // package.
                        return newParent.StandardCommunicationPackage.Value.Protocol == communicationPackage.Protocol ? newParent.StandardCommunicationPackage.Value as CommunicationPackage : null;
                    }
                    // Falling out of the switch means newParent has no standard package, so one is
                    // created below.
                    break;
                case CommunicationPackageType.NamedCommunicationPackage:
                    ICommunicationPackage pckg = newParent.CommunicationPackages.FirstOrDefault(c => c.Name == communicationPackage.Name);
                    if (pckg != null)
                    {
                        return pckg.Protocol == communicationPackage.Protocol ? pckg as CommunicationPackage : null;
                    }
                    break;
                // Any other package type is unsupported here and aborts the whole reconnect loop.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return CreateCommunicationPackage(communicationPackage, newParent, currentTransaction);
        }

        /// <summary>
        /// Creates a package with a fresh Guid but the source Name, ForeignReference and Protocol,
        /// adds it to newParent, then applies the source package type. The type command takes the
        /// owner from newPackage.Parent, so it runs after the add command.
        /// </summary>
        private static CommunicationPackage CreateCommunicationPackage(CommunicationPackage communicationPackage, ExecutableApplication newParent, Transaction currentTransaction)
        {
            var newPackage = new CommunicationPackage
                             {
                                    Id = Guid.NewGuid(), Name = communicationPackage.Name, ForeignReference = communicationPackage.ForeignReference, Protocol = communicationPackage.Protocol
                             };
            var addCommunicationPackageCommand = new AddCommunicationPackageCommand(newPackage, newParent);
            addCommunicationPackageCommand.Execute(currentTransaction);

            var setNameChannelProtocolCommand = new SetCommunicationTypeUpdateNameAndProtocolCommand(newPackage, (ExecutableApplication)newPackage.Parent, communicationPackage.PackageType);
            setNameChannelProtocolCommand.Execute(currentTransaction);

            // For named packages the source name is applied again after the type step, so the copy
            // ends up with the same name that GetCorrespondingPackageInResultSystem matches on.
            if (communicationPackage.PackageType == CommunicationPackageType.NamedCommunicationPackage)
            {
                var setNameCmd = new SetNamedEnitityNameCommand(newPackage, communicationPackage.Name);
                setNameCmd.Execute(currentTransaction);
            }

            return newPackage;
        }

        /// <summary>
        /// Resolves an out-signal into newParent. If its process already sits in newParent the same
        /// object is returned; otherwise the process with the same Id is searched in newParent,
        /// then the out-signal with the same Id among all its nested signals. Returns null when
        /// either lookup fails.
        /// </summary>
        private static OutSignal GetCorrespondingPortInResultSystem(OutSignal outPort, ExecutableApplication newParent)
        {
            if (outPort.Parent.ParentProcess.Parent == newParent)
            {
                return outPort;
            }

            var processId = outPort.Parent.ParentProcess.Id;
            var portId = outPort.Id;
            var applicationProcess = newParent.ApplicationProcesses.FirstOrDefault(process => process.Id == processId);
            return (OutSignal)applicationProcess?.GetOutSignalsRecursively().FirstOrDefault(outPort1 => outPort1.Id == portId);
        }

        /// <summary>
        /// In-signal counterpart of the lookup above, with the same rules and the same null result
        /// when the process or signal is not found.
        /// </summary>
        private static InSignal GetCorrespondingPortInResultSystem(InSignal inSignal, ExecutableApplication newParent)
        {
            if (inSignal.Parent.ParentProcess.Parent == newParent)
            {
                return inSignal;
            }

            var processId = inSignal.Parent.ParentProcess.Id;
            var portId = inSignal.Id;
            var applicationProcess = newParent.ApplicationProcesses.FirstOrDefault(process => process.Id == processId);
            return (InSignal)applicationProcess?.GetInSignalsRecursively().FirstOrDefault(inPort1 => inPort1.Id == portId);
        }

        /// <summary>
        /// Adds a new in-signal with the same Id and all listed attributes, including
        /// InitialValues, to newParent.
        /// </summary>
        private static void CopyInSignal(SignalContainer newParent, InSignal inSignal, Transaction currentTransaction)
        {
            if (inSignal.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            InSignal signal = new InSignal
                              {
                                  Id = inSignal.Id,
                                  TransmissionType = inSignal.TransmissionType,
                                  IsVectorial = inSignal.IsVectorial,
                                  Origin = inSignal.Origin,
                                  Description = inSignal.Description,
                                  Unit = inSignal.Unit,
                                  NumberOfElements = inSignal.NumberOfElements,
                                  AccessIndex = inSignal.AccessIndex,
                                  FunctionModuleId = inSignal.FunctionModuleId,
                                  Name = inSignal.Name,
                                  InitialValues = inSignal.InitialValues,
                                  ForeignReference = inSignal.ForeignReference,
                                  DataType = inSignal.DataType,
                                  PeriodicState = inSignal.PeriodicState,
                                  SamplingInterval = inSignal.SamplingInterval
                              };

            AddInSignalCommand command = new AddInSignalCommand(newParent, signal);
            command.Execute(currentTransaction);
        }

        /// <summary>
        /// Same as CopyInSignal but for out-signals, which carry no InitialValues here.
        /// </summary>
        private static void CopyOutSignal(SignalContainer newParent, OutSignal outSignal, Transaction currentTransaction)
        {
            if (outSignal.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            OutSignal signal = new OutSignal
                               {
                                   Id = outSignal.Id,
                                   TransmissionType = outSignal.TransmissionType,
                                   IsVectorial = outSignal.IsVectorial,
                                   Origin = outSignal.Origin,
                                   Description = outSignal.Description,
                                   Unit = outSignal.Unit,
                                   NumberOfElements = outSignal.NumberOfElements,
                                   AccessIndex = outSignal.AccessIndex,
                                   FunctionModuleId = outSignal.FunctionModuleId,
                                   Name = outSignal.Name,
                                   ForeignReference = outSignal.ForeignReference,
                                   DataType = outSignal.DataType,
                                   PeriodicState = outSignal.PeriodicState,
                                   SamplingInterval = outSignal.SamplingInterval
                               };

            AddOutSignalCommand command = new AddOutSignalCommand(newParent, signal);
            command.Execute(currentTransaction);
        }

        /// <summary>
        /// Adds a copy of the group (same Id, Name, ForeignReference) to newParent, copies its
        /// direct signals, then recurses into nested groups, so the whole subtree keeps its shape.
        /// Nested groups must be concrete SignalGroup instances or the cast throws.
        /// </summary>
        private static void CopySignalGroup(SignalContainer newParent, ISignalGroup signalGroup, Transaction currentTransaction)
        {
            if (signalGroup.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            SignalGroup newSignalGroup = new SignalGroup
                                         {
                                             Id = signalGroup.Id,
                                             Name = signalGroup.Name,
                                             ForeignReference = signalGroup.ForeignReference
                                         };

            AddSignalGroupCommand addSignalGroupCommand = new AddSignalGroupCommand(newParent, newSignalGroup);
            addSignalGroupCommand.Execute(currentTransaction);

            CopySignals(newSignalGroup, signalGroup, currentTransaction);

            foreach (var group in signalGroup.SignalGroups)
            {
                CopySignalGroup(newSignalGroup, (SignalGroup) group, currentTransaction);
            }
        }

        /// <summary>
        /// Adds a copy of the port group, then its ports (each with their signals) and then nested
        /// port groups recursively, mirroring the source tree.
        /// </summary>
        private static void CopyPortGroup(PortContainer newParent, IPortGroup portGroup, Transaction currentTransaction)
        {
            if (portGroup.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            PortGroup newPortGroup = new PortGroup
                                     {
                                         Id = portGroup.Id,
                                         Name = portGroup.Name,
                                         ForeignReference = portGroup.ForeignReference
                                     };

            AddPortGroupCommand addSignalGroupCommand = new AddPortGroupCommand(newParent, newPortGroup);
            addSignalGroupCommand.Execute(currentTransaction);

            foreach (var port in portGroup.Ports)
            {
                CopyPort(newPortGroup, port, currentTransaction);
            }

            foreach (var group in portGroup.PortGroups)
            {
                CopyPortGroup(newPortGroup, group, currentTransaction);
            }
        }

        /// <summary>
        /// Adds a copy of the connector (same Id and handle) to newParent, then its metadata and
        /// settings when present. If the source connector Id appears in connectorChannelDictionary,
        /// the mapped channel is searched in newParent's owning executable application and linked
        /// to the new connector.
        /// </summary>
        private static void CopyBusConnector(IBusConnectedObject newParent, BusConnector busConnector, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction)
        {
            if (busConnector.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            BusConnector newConnector = new BusConnector()
                                      {
                                          Id = busConnector.Id,
                                          Origin = busConnector.Origin,
                                          HandleId = busConnector.HandleId,
                                          Name = busConnector.Name,
                                          Protocol = busConnector.Protocol,
                                          ForeignReference = busConnector.ForeignReference
                                      };

            AddBusConnectorCommand addBusConnectorCommand = new AddBusConnectorCommand(newParent, newConnector);
            addBusConnectorCommand.Execute(currentTransaction);

            if (busConnector.MetaData != null)
            {
                CopyBusConnectorMetaData(newConnector, (BusConnectorMetaData)busConnector.MetaData, currentTransaction);
            }

            if (busConnector.BusConnectorSettings != null)
            {
                CopyBusConnectorSettings(newConnector, (BusConnectorSettings)busConnector.BusConnectorSettings, currentTransaction);
            }

            // The dictionary is keyed by source connector Id; because the copy keeps that Id, the
            // key also identifies the new connector.
            if (connectorChannelDictionary.TryGetValue(busConnector.Id, out Guid channelId))
            {
                // newParent.Parent must be an ExecutableApplication at this point, which holds
                // because both callers add the new machine or process to its parent before copying
                // connectors.
                var channel = SearchForChannel(channelId, (ExecutableApplication)newParent.Parent);
                SetBusConnectorReferenceCommand setBusConnectorReferenceCommand = new SetBusConnectorReferenceCommand(newConnector, (BusChannel)channel);
                setBusConnectorReferenceCommand.Execute(currentTransaction);
            }
        }

        /// <summary>
        /// Searches every channel of every bus cluster of parent for channelId and returns the
        /// first match, or null when none has that Id.
        /// </summary>
        private static IBusChannel SearchForChannel(Guid channelId, ExecutableApplication parent)
        {
            return parent.BusClusters.SelectMany(cluster => cluster.Channels).FirstOrDefault(channel => channel.Id == channelId);
        }

        /// <summary>
        /// Builds new settings of the same concrete kind as the source and sets them on the new
        /// connector. CAN, LIN, idealized and Ethernet settings are recognised; for any other kind
        /// the variable stays null and no settings command runs, so the copy has no settings.
        /// </summary>
        private static void CopyBusConnectorSettings(BusConnector newBusConnector, BusConnectorSettings busConnectorSettings, Transaction currentTransaction)
        {
            if (busConnectorSettings.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            BusConnectorSettings newBusconnectorSettings = null;
            
            // CAN keeps operation mode and data-phase baud rate, LIN keeps operation mode,
            // idealized keeps only the default baud rate, and Ethernet keeps the MAC address and
            // the four checksum-offload flags.
            if (busConnectorSettings is CanBusConnectorSettings canBusConnectorSettings)
            {
                newBusconnectorSettings = new CanBusConnectorSettings
                                                  {
                                                      OperationMode = canBusConnectorSettings.OperationMode, 
                                                      DataPhaseBaudRate = canBusConnectorSettings.DataPhaseBaudRate,
                                                      DefaultBaudRate = busConnectorSettings.DefaultBaudRate
                                                  };
            }
            else if (busConnectorSettings is LinBusConnectorSettings linBusConnectorSettings)
            {
                newBusconnectorSettings = new LinBusConnectorSettings
                                                  {
                                                      OperationMode = linBusConnectorSettings.OperationMode,
                                                      DefaultBaudRate = busConnectorSettings.DefaultBaudRate
                                                  };
            }
            else if (busConnectorSettings is IdealizedBusConnectorSettings)
            {
                newBusconnectorSettings = new IdealizedBusConnectorSettings
                                                  {
                                                      DefaultBaudRate = busConnectorSettings.DefaultBaudRate
                                                  };
            }
            else if (busConnectorSettings is EthBusConnectorSettings ethBusConnectorSettings)
            {
                newBusconnectorSettings = new EthBusConnectorSettings
                                                  {
                                                      MacAddress = ethBusConnectorSettings.MacAddress,
                                                      EnableOffloadChecksumICMP = ethBusConnectorSettings.EnableOffloadChecksumICMP,
                                                      EnableOffloadChecksumIPv4 = ethBusConnectorSettings.EnableOffloadChecksumIPv4,
                                                      EnableOffloadChecksumTCP = ethBusConnectorSettings.EnableOffloadChecksumTCP,
                                                      EnableOffloadChecksumUDP = ethBusConnectorSettings.EnableOffloadChecksumUDP,
                                                      DefaultBaudRate = busConnectorSettings.DefaultBaudRate
                                                  };
            }

            if (newBusconnectorSettings != null)
            {
                newBusconnectorSettings.DefaultBaudRate = busConnectorSettings.DefaultBaudRate;

                SetBusConnectorSettingsCommand cmd = new SetBusConnectorSettingsCommand(newBusConnector, newBusconnectorSettings);
                cmd.Execute(currentTransaction);
            }
        }

        /// <summary>
        /// Copies the bus configuration name and part plus the communication matrix name and
        /// content hash into new metadata on the new connector.
        /// </summary>
        private static void CopyBusConnectorMetaData(BusConnector newParent, BusConnectorMetaData metaData, Transaction currentTransaction)
        {
            if (metaData.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            BusConnectorMetaData newMetaData = new BusConnectorMetaData
                                               {
                                                   BusConfigurationName = metaData.BusConfigurationName,
                                                   BusConfigurationPart = metaData.BusConfigurationPart,
                                                   CommunicationMatrixName = metaData.CommunicationMatrixName,
                                                   CommunicationMatrixContentHash = metaData.CommunicationMatrixContentHash
                                               };

            SetBusConnectorMetaDataCommand setBusConnectorMetaDataCommand = new SetBusConnectorMetaDataCommand(newParent, newMetaData);
            setBusConnectorMetaDataCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Copies a target machine's optional description file and its machine application files
        /// into new file references that point at a freshly named working directory under
        /// temporaryDirectoryFullPath. All references are attached before Copy2WorkingDirectory
        /// runs, and the result is then set on the new machine.
        /// </summary>
        private static void CopyFileReferences(TargetMachine newParent, TargetMachineFileReferences fileReferences, string temporaryDirectoryFullPath, Transaction currentTransaction)
        {
            if (fileReferences.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            var newDescriptionFile = CopyNullableFileReference(fileReferences.DescriptionFile);

            var newMachineApplicationFiles = CopyFileReferenceCollection(fileReferences.MachineApplicationFiles);

            TargetMachineFileReferences newFileReferences = new TargetMachineFileReferences()
            {
                WorkingDirectory = GetUniqueDirectoryName(temporaryDirectoryFullPath)
            };

            if (newDescriptionFile != null)
            {
                newFileReferences.SetDescriptionFile(newDescriptionFile);
            }

            foreach (var file in newMachineApplicationFiles)
            {
                newFileReferences.AddMachineApplicationFile(file);
            }

            newFileReferences.Copy2WorkingDirectory();

            SetTargetMachineFileReferencesCommand setTargetMachineFileReferencesCommand = new SetTargetMachineFileReferencesCommand(newParent, newFileReferences);
            setTargetMachineFileReferencesCommand.Execute(currentTransaction);
        }
        /// <summary>
        /// Returns a path under baseDir whose last segment is a random name from
        /// Path.GetRandomFileName with its extension removed, retrying while a directory with that
        /// path exists. The name is chosen under directoryLocker, but the directory itself is not
        /// created here.
        /// </summary>
        internal static string GetUniqueDirectoryName(string baseDir)
        {
            string fullpath;
            lock (directoryLocker)
            {
                do
                {
                    fullpath = Path.Combine(baseDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
                } while (Directory.Exists(fullpath));
            }
            return fullpath;
        }
        /// <summary>
        /// Application-process version of the file reference copy. The download file is always
        /// copied (a null source yields null); four single files are optional and five-free lists
        /// are copied element by element. Each optional slot is explicitly set or reset so the new
        /// object's state does not depend on its defaults.
        /// </summary>
        private static void CopyFileReferences(ApplicationProcess newParent, ApplicationProcessFileReferences fileReferences, string temporaryDirectoryFullPath, Transaction currentTransaction)
        {
            if (fileReferences.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            // CopyFileReference returns null for a null download file, and that null is assigned
            // as the download file below.
            var newDownloadFile = CopyFileReference(fileReferences.DownloadFile);

            var newSymbolTableFile = CopyNullableFileReference(fileReferences.SymbolTableFile);

            var newDebugSymbolFile = CopyNullableFileReference(fileReferences.DebugSymbolFile);

            var newDescriptionFile = CopyNullableFileReference(fileReferences.DescriptionFile);

            var newCodeCoverageFile = CopyNullableFileReference(fileReferences.CodeCoverageFile);

            var newCustomFiles = CopyFileReferenceCollection(fileReferences.CustomFiles);

            var newCustomDownloadFiles = CopyFileReferenceCollection(fileReferences.CustomDownloadFiles);

            var newExperimentationFiles = CopyFileReferenceCollection(fileReferences.ExperimentationFiles);

            var newVariableDescriptions = CopyFileReferenceCollection(fileReferences.VariableDescriptions);

            // A fresh working directory per copy keeps files of different copies from landing in
            // the same folder.
            ApplicationProcessFileReferences newFileReferences = new ApplicationProcessFileReferences();
            newFileReferences.DownloadFile = newDownloadFile;
            newFileReferences.WorkingDirectory = GetUniqueDirectoryName(temporaryDirectoryFullPath);

            if (newSymbolTableFile != null)
            {
                newFileReferences.SetSymbolTableFile(newSymbolTableFile);
            }
            else
            {
                newFileReferences.ResetSymbolTableFile();
            }

            if (newDebugSymbolFile != null)
            {
                newFileReferences.SetDebugSymbolFile(newDebugSymbolFile);
            }
            else
            {
                newFileReferences.ResetDebugSymbolFile();
            }

            if (newDescriptionFile != null)
            {
                newFileReferences.SetDescriptionFile(newDescriptionFile);
            }
            else
            {
                newFileReferences.ResetDescriptionFile();
            }

            if (newCodeCoverageFile != null)
            {
                newFileReferences.SetCodeCoverageFile(newCodeCoverageFile);
            }
            else
            {
                newFileReferences.ResetCodeCoverageFile();
            }

            foreach (var file in newCustomFiles)
            {
                newFileReferences.AddCustomFile(file);
            }

            foreach (var file in newCustomDownloadFiles)
            {
                newFileReferences.AddCustomDownloadFile(file);
            }

            foreach (var file in newExperimentationFiles)
            {
                newFileReferences.AddExperimentationFile(file);
            }

            foreach (var file in newVariableDescriptions)
            {
                newFileReferences.AddVariableDescription(file);
            }
            
            // Runs after every reference has been attached so the working-directory copy covers
            // the full set.
            newFileReferences.Copy2WorkingDirectory();

            var cmd = new SetApplicationProcessFileReferencesCommand(newParent, newFileReferences);
            cmd.Execute(currentTransaction);
        }

        /// <summary>
        /// ToList forces each reference to be copied once, immediately, instead of every time the
        /// result is enumerated.
        /// </summary>
        private static ICollection<IFileReference> CopyFileReferenceCollection(
            IReadOnlyObjectCollection<IFileReference> customFiles)
        {
            return customFiles.Select(CopyFileReference).ToList();
        }

        /// <summary>
        /// Returns null for null input; otherwise a new reference with the same preferred relative
        /// path, the source FullName as its original path, and a new Checksum holding the same
        /// value and algorithm.
        /// </summary>
        private static IFileReference CopyFileReference(IFileReference fileReference)
        {
            FileReference copy = null;
            if (fileReference != null)
            {
                copy = new FileReference
                       {
                           PreferredRelativePath = fileReference.PreferredRelativePath
                       };
                copy.SetOriginalFilePath(fileReference.FullName);

                copy.Checksum = new Checksum
                                {
                                    Value = fileReference.Checksum.Value,
                                    Algorithm = fileReference.Checksum.Algorithm
                                };
            }
            return copy;
        }

        /// <summary>
        /// Unwraps an optional reference: no value gives null, otherwise a copy of the contained
        /// reference.
        /// </summary>
        private static IFileReference CopyNullableFileReference(ISimulationObjectNullable<IFileReference> nullableFileReference)
        {
            return nullableFileReference.HasValue
                       ? CopyFileReference(nullableFileReference.Value)
                       : null;
        }

        /// <summary>
        /// Only BaseStepSize is carried into the new target software.
        /// </summary>
        private static void CopyTargetSoftware(ApplicationProcess newApplicationProcess, TargetSoftware targetSoftware, Transaction currentTransaction)
        {
            if (targetSoftware.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            var newTargetSoftware = new TargetSoftware
            {
                BaseStepSize = targetSoftware.BaseStepSize,
            };

            SetTargetSoftwareCommand cmd = new SetTargetSoftwareCommand(newApplicationProcess, newTargetSoftware);
            cmd.Execute(currentTransaction);
        }

        /// <summary>
        /// Copies all in-signals, then all out-signals, of currentParent into newParent; the
        /// elements must be concrete InSignal and OutSignal instances or the casts throw.
        /// </summary>
        private static void CopySignals(SignalContainer newParent, ISignalContainer currentParent, Transaction currentTransaction)
        {
            foreach (var inSignal in currentParent.InSignals)
            {
                CopyInSignal(newParent, (InSignal) inSignal, currentTransaction);
            }

            foreach (var outSignal in currentParent.OutSignals)
            {
                CopyOutSignal(newParent, (OutSignal) outSignal, currentTransaction);
            }
        }

        /// <summary>
        /// Copies creation times, author, description, exporting tool and source type and version
        /// into new process metadata, sets ContentInfo and PreCompilationInfo from the source, and
        /// applies the result to the new process.
        /// </summary>
        private static void CopyAppicationProcessMetaData(ApplicationProcess newParent, ProcessMetaData metaData, Transaction currentTransaction)
        {
            if (metaData.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            ProcessMetaData newProcessMetaData = new ProcessMetaData
                                                 {
                                                     CreationDateTimeUtc = metaData.CreationDateTimeUtc,
                                                     Author = metaData.Author,
                                                     Description = metaData.Description,
                                                     ExportingTool = metaData.ExportingTool,
                                                     ModelCreationDateTimeUtc = metaData.ModelCreationDateTimeUtc,
                                                     SourceType = metaData.SourceType,
                                                     SourceVersion = metaData.SourceVersion
                                                 };

            newProcessMetaData.ContentInfo = metaData.ContentInfo;
            newProcessMetaData.PreCompilationInfo = metaData.PreCompilationInfo;

            SetProcessMetaDataCommand command = new SetProcessMetaDataCommand(newParent, newProcessMetaData);
            command.Execute(currentTransaction);
        }

        /// <summary>
        /// Rebuilds the module's file settings from its three file extensions, then creates a new
        /// module with the same name, compiler, board, architecture and OS type and sets it on the
        /// new process.
        /// </summary>
        private static void CopyTargetSimulationModule(ApplicationProcess newApplicationProcess, TargetSimulationModule targetSimulationModule, Transaction currentTransaction)
        {
            if (targetSimulationModule.Parent == null)
            {
                throw new ModelControllerException(nullParent);
            }

            ITargetSimulationFileSettings targetSimulationFileSettings =
                new TargetSimulationFileSettings
                {
                    MapFileExtension = targetSimulationModule.TargetSimulationFileSettings.MapFileExtension,
                    DebugFileExtension = targetSimulationModule.TargetSimulationFileSettings.DebugFileExtension,
                    CustomDownloadFileExtension = targetSimulationModule.TargetSimulationFileSettings.CustomDownloadFileExtension
                };

            TargetSimulationModule newTargetSimulationModule = new TargetSimulationModule
                                                               {
                                                                   Name = targetSimulationModule.Name,
                                                                   CompilerName = targetSimulationModule.CompilerName,
                                                                   ModifiedAgainstInstallation = targetSimulationModule.ModifiedAgainstInstallation,
                                                                   TargetBoard = targetSimulationModule.TargetBoard,
                                                                   TargetSimulationFileSettings = targetSimulationFileSettings,
                                                                   InstructionSetArchitecture = targetSimulationModule.InstructionSetArchitecture,
                                                                   OsType = targetSimulationModule.OsType
                                                               };

            SetTargetSimulationModuleCommand command = new SetTargetSimulationModuleCommand(newApplicationProcess, newTargetSimulationModule);
            command.Execute(currentTransaction);
        }

        #region Internal methods

        /// <summary>
        /// Collects, keyed by signal connection Id, the connections that must be replayed after
        /// importing applicationProcesses into executableApplication. It first refills
        /// importedExistingPortDictionary, then takes connections in executableApplication's
        /// packages that touch an imported process, and, when more than one process is imported,
        /// also connections between imported processes from their own source application.
        /// </summary>
        internal static IDictionary<Guid, ConnectionInstruction> BuildRequiredConnectionInstructions(IEnumerable<IApplicationProcess> applicationProcesses, IExecutableApplication executableApplication)
        {
            // Materialises the input once because it is enumerated several times below.
            var enumerable = applicationProcesses as IList<IApplicationProcess> ?? applicationProcesses.ToList();
            
            importedExistingPortDictionary.Clear();

            IEnumerable<IInSignal> ports = executableApplication.ApplicationProcesses.SelectMany(app => app.GetInSignalsRecursively());
            IInSignal[] alreadyImportedInPorts = ports as IInSignal[] ?? ports.ToArray();
            var toBeImportedInPorts = enumerable.SelectMany(app => app.GetInSignalsRecursively()).ToList();
            var toBeImportedOutPorts = enumerable.SelectMany(app => app.GetOutSignalsRecursively()).ToList();
            // Pairs every to-be-imported in-signal with an existing target in-signal of the same
            // Id; a second match for the same source signal would make Add throw.
            foreach (var inSignal in enumerable.SelectMany(app => app.GetInSignalsRecursively()))
            {
                var existingPort = alreadyImportedInPorts.FirstOrDefault(p => p.Id == inSignal.Id);
                if (existingPort != null)
                {
                    importedExistingPortDictionary.Add(inSignal, existingPort);
                }
            }

            var requiredConnIns = new Dictionary<Guid, ConnectionInstruction>();

            foreach (var communicationPackage in executableApplication.CommunicationPackages)
            {
                foreach (var signalConnection in communicationPackage.SignalConnections)
                {
                    // The out parameters are set whenever a process with the signal's process Id
                    // is in the import list, even when the signal itself is not found there.
                    var isInSignalImported = IsToBeImported(signalConnection.InSignalReference.Value, enumerable, out IApplicationProcess receiverProcess);
                    var isOutSignalImported = IsToBeImported(signalConnection.OutSignalReference.Value, enumerable, out var senderProcess);

                    if (isInSignalImported || isOutSignalImported)
                    {
                        // A connection is dropped when its end belongs to a listed process that no
                        // longer contains that signal. Example: a receiver process is imported but
                        // lacks the in-signal's Id, so IsToBeRemovedFromApp returns true and the
                        // connection is skipped.
                        if (receiverProcess != null && IsToBeRemovedFromApp(signalConnection.InSignalReference.Value, receiverProcess))
                        {
                            continue;
                        }
                        if (senderProcess != null && IsToBeRemovedFromApp(signalConnection.OutSignalReference.Value, senderProcess))
                        {
                            continue;
                        }

                        ConnectionInstruction instruction = new ConnectionInstruction
                        {
                            inSignal = (InSignal)signalConnection.InSignalReference.Value,
                            outPort = (OutSignal)signalConnection.OutSignalReference.Value,
                            communicationPackage = (CommunicationPackage)signalConnection.Parent
                        };
                        requiredConnIns.Add(signalConnection.Id, instruction);
                    }
                }
            }

            // With a single imported process there are no connections between imported processes
            // to carry over, so this pass runs only for two or more.
            if (enumerable.Count > 1)
            {
                // The source application of the imported processes is taken from the first one, on
                // the assumption that all share it.
                var executableApp = enumerable.FirstOrDefault()?.Parent;
                if (executableApp != null)
                {
                    foreach (var communicationPackage in executableApp.CommunicationPackages)
                    {
                        foreach (var signalConnection in communicationPackage.SignalConnections)
                        {
                            // An in-signal with an existing counterpart in the target qualifies
                            // only if that counterpart is not yet connected; one without a
                            // counterpart qualifies only if it is among the imported in-signals.
                            var inSignal = GetCorrespondingPortInExistingSystem(signalConnection.InSignalReference.Value);
                            if ((inSignal == null && toBeImportedInPorts.Contains(signalConnection.InSignalReference.Value)) ||
                                (inSignal != null && !inSignal.SignalConnectionReference.HasValue))
                            {
                                // Both ends must come from the imported set for the connection to
                                // be replayed.
                                if (toBeImportedOutPorts.Contains(signalConnection.OutSignalReference.Value))
                                {
                                    ConnectionInstruction instruction = new ConnectionInstruction
                                                                        {
                                                                            inSignal = (InSignal)signalConnection.InSignalReference.Value,
                                                                            outPort = (OutSignal)signalConnection.OutSignalReference.Value,
                                                                            communicationPackage = (CommunicationPackage)signalConnection.Parent
                                                                        };

                                    // An instruction from this pass replaces one with the same
                                    // connection Id from the first pass.
                                    if (!requiredConnIns.ContainsKey(signalConnection.Id))
                                    {
                                        requiredConnIns.Add(signalConnection.Id, instruction);
                                    }
                                    else
                                    {
                                        requiredConnIns[signalConnection.Id] = instruction;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return requiredConnIns;
        }

        /// <summary>
        /// Returns the existing target in-signal recorded for value by the last
        /// BuildRequiredConnectionInstructions call, or null when there is none.
        /// </summary>
        private static IInSignal GetCorrespondingPortInExistingSystem(IInSignal value)
        {
            if (!importedExistingPortDictionary.TryGetValue(value, out var replacedInPort))
            {
                return null;
            }

            return replacedInPort;
        }

        /// <summary>
        /// Returns true when applicationProcess has no signal of the port's kind (in or out,
        /// searched recursively) with the port's Id. Throws if applicationProcess is not the port's
        /// own process by Id, as callers must pass the process matched by IsToBeImported.
        /// </summary>
        private static bool IsToBeRemovedFromApp(ISignal port, IApplicationProcess applicationProcess)
        {
            var applicationProcessId = port.Parent.ParentProcess.Id;
            var portId = port.Id;
            if (applicationProcess.Id != applicationProcessId)
            {
                throw new ModelControllerException(Resources.WrongDeepCopyImplementation);
            }

            if (port is IInSignal)
            {
                return applicationProcess.GetInSignalsRecursively().All(toBeImportedInPort => toBeImportedInPort.Id != portId);
            }
            return applicationProcess.GetOutSignalsRecursively().All(toBeImportedOutPort => toBeImportedOutPort.Id != portId);
        }

        /// <summary>
        /// Looks up the process with the signal's process Id in applicationProcesses and reports
        /// whether it holds a signal of the same kind with the same Id. The found process is
        /// returned through the out parameter even when the result is false; with no matching
        /// process both are null or false.
        /// </summary>
        private static bool IsToBeImported(ISignal inSignal, IEnumerable<IApplicationProcess> applicationProcesses, out IApplicationProcess toBeImportedProcess)
        {
            var processId = inSignal.Parent.ParentProcess.Id;
            var portId = inSignal.Id;
            toBeImportedProcess = applicationProcesses.FirstOrDefault(applicationProcess => applicationProcess.Id == processId);
            if (inSignal is IInSignal)
            {
                var portCont = (IPortContainer)toBeImportedProcess;
                return portCont != null && portCont.GetInSignalsRecursively().Any(inPort1 => inPort1.Id == portId);
            }
            var portCon = (IPortContainer)toBeImportedProcess;
            return portCon != null && portCon.GetOutSignalsRecursively().Any(outPort1 => outPort1.Id == portId);
        }

        /// <summary>
        /// Maps connector Id to channel Id for connectors that will keep or can take a channel
        /// link. Connectors of given objects already in executableApplication keep their channel
        /// unconditionally; connectors of given objects not yet in it are kept only if their
        /// channel Id exists in one of executableApplication's bus clusters.
        /// </summary>
        internal static IDictionary<Guid, Guid> BuildConnectorChannelDictionary(IEnumerable<IBusConnectedObject> busConnectedObjects, IExecutableApplication executableApplication)
        {
            IDictionary<Guid, Guid> connectorChannelDictionary = new Dictionary<Guid, Guid>();

            var enumerable = busConnectedObjects as IList<IBusConnectedObject> ?? busConnectedObjects.ToList();

            foreach (var process in executableApplication.ApplicationProcesses)
            {
                // Skips processes of the application that are not among the given objects.
                if (enumerable.All(a => a.Id != process.Id))
                {
                    continue;
                }

                foreach (var connector in process.BusConnectors)
                {
                    if (connector.ChannelReference.HasValue)
                    {
                        // Add throws ArgumentException if two connectors share an Id.
                        connectorChannelDictionary.Add(connector.Id, connector.ChannelReference.Value.Id);
                    }
                }
            }

            // Example: an object whose connector points to channel X is recorded only if some
            // cluster of executableApplication has a channel with Id X; otherwise that connector
            // gets no channel after the copy.
            foreach (var proc in enumerable.Where(app => !executableApplication.ApplicationProcesses.Contains(app.Id)))
            {
                foreach (var connector in proc.BusConnectors.Where(c => c.ChannelReference.HasValue))
                {
                    if (executableApplication.BusClusters.SelectMany(b => b.Channels).Select(ch => ch.Id).Contains(connector.ChannelReference.Value.Id))
                    {
                        connectorChannelDictionary.Add(connector.Id, connector.ChannelReference.Value.Id);
                    }
                }
            }

            return connectorChannelDictionary;
        }

        /// <summary>
        /// Returns a new map in which both connector and channel Ids are translated through
        /// oldNewIdDictionary, each falling back to its own value when absent. Example: {C1 to Ch1}
        /// with {C1 to C2} gives {C2 to Ch1}. If two keys translate to the same Id, Add throws.
        /// </summary>
        public static IDictionary<Guid, Guid> UpdateBusConnectionDictionary(IDictionary<Guid, Guid> connectorChannelDictionary, IDictionary<Guid, Guid> oldNewIdDictionary)
        {
            Dictionary<Guid, Guid> updatedConnectorChannelDictionary = new Dictionary<Guid, Guid>();

            foreach (var pair in connectorChannelDictionary)
            {
                if (!oldNewIdDictionary.TryGetValue(pair.Key, out Guid connectorId))
                {
                    connectorId = pair.Key;
                }

                if (!oldNewIdDictionary.TryGetValue(pair.Value, out var channelId))
                {
                    channelId = pair.Value;
                }

                updatedConnectorChannelDictionary.Add(connectorId, channelId);
            }

            return updatedConnectorChannelDictionary;
        }

        #region Additional public Methods
        /// <summary>
        /// Same replay as the other ReconnectPorts overload, but signal and process Ids are first
        /// translated through oldNewIdDictionary, so it works when the copied objects were given
        /// new Ids.
        /// </summary>
        public static void ReconnectPorts(ExecutableApplication newParent, IDictionary<Guid, ConnectionInstruction> requiredConnections, IDictionary<Guid, Guid> oldNewIdDictionary,
                                          IValidationController validationController, Transaction currentTransaction)
        {
            foreach (var pair in requiredConnections)
            {
                var newReceiverPort = GetCorrespondingPortInResultSystem(pair.Value.inSignal, oldNewIdDictionary, newParent);
                var newPort = GetCorrespondingPortInResultSystem(pair.Value.outPort, oldNewIdDictionary, newParent);

                if (newReceiverPort == null || newPort == null)
                {
                    throw new ModelControllerException(Resources.WrongDeepCopyImplementation);
                }

                var communicationPackage = GetCorrespondingPackageInResultSystem(pair.Value.communicationPackage, newParent, currentTransaction);
                if (communicationPackage == null || communicationPackage.SignalConnections.Contains(pair.Key))
                {
                    VeosMessageForwarder.Default.Submit(new NotPossibleToReconnectPorts(pair.Value.outPort.Name, pair.Value.inSignal.Name, Resources.NotPossible2ReconnectPortsReason));
                    continue;
                }

                PortConnectionHelper.Connect(pair.Key, newPort, newReceiverPort, validationController, currentTransaction, communicationPackage);
            }
        }
        /// <summary>
        /// Resolves an out-signal in newParent: returned as is if its process is already there;
        /// otherwise the process Id and signal Id are each translated through oldNewIdDictionary
        /// (keeping the old Id when unmapped) and looked up recursively. Returns null when either
        /// is not found.
        /// </summary>
        private static OutSignal GetCorrespondingPortInResultSystem(OutSignal outPort, IDictionary<Guid, Guid> oldNewIdDictionary, ExecutableApplication newParent)
        {
            if (outPort.Parent.ParentProcess.Parent == newParent)
            {
                return outPort;
            }

            if (!oldNewIdDictionary.TryGetValue(outPort.Parent.ParentProcess.Id, out Guid processId))
            {
                processId = outPort.Parent.ParentProcess.Id;
            }

            if (!oldNewIdDictionary.TryGetValue(outPort.Id, out Guid portId))
            {
                portId = outPort.Id;
            }

            var applicationProcess = newParent.ApplicationProcesses.FirstOrDefault(process => process.Id == processId);
            return (OutSignal)applicationProcess?.GetOutSignalsRecursively().FirstOrDefault(outPort1 => outPort1.Id == portId);
        }

        /// <summary>
        /// In-signal counterpart of the translating lookup above, with the same fallback to
        /// untranslated Ids and the same null result.
        /// </summary>
        private static InSignal GetCorrespondingPortInResultSystem(InSignal inSignal, IDictionary<Guid, Guid> oldNewIdDictionary, ExecutableApplication newParent)
        {
            if (inSignal.Parent.ParentProcess.Parent == newParent)
            {
                return inSignal;
            }

            if (!oldNewIdDictionary.TryGetValue(inSignal.Parent.ParentProcess.Id, out Guid processId))
            {
                processId = inSignal.Parent.ParentProcess.Id;
            }

            if (!oldNewIdDictionary.TryGetValue(inSignal.Id, out Guid portId))
            {
                portId = inSignal.Id;
            }

            var applicationProcess = newParent.ApplicationProcesses.FirstOrDefault(process => process.Id == processId);
            return (InSignal)applicationProcess?.GetInSignalsRecursively().FirstOrDefault(inPort1 => inPort1.Id == portId);
        }
        #endregion
        #endregion
        #endregion
    }
}
