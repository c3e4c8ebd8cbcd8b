/*
 * Copies an application process under a given executable application, keeping the source's Id and
 * metadata, and records each copied part by running commands in the caller's transaction. The main
 * method builds the new process object and attaches duplicated file references to it. It then adds
 * the process to the new parent. After that it copies the VPU, bus connectors, ports, target
 * simulation module, target software, experimentation configuration and import options in that
 * order. Each sub-object checked here whose Parent is null raises a ModelControllerException, and
 * the experimentation copy rebuilds every present service and XCP memory segment as new objects.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;
using IBypassService = torneTec.Veos.Libraries.DataModel.IBypassService;
using ITargetSimulationFileSettings = torneTec.Veos.Libraries.DataModel.ITargetSimulationFileSettings;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
    /// <summary>
    /// Helper class for deep copying application processes.
    /// </summary>
    internal static class ApplicationProcessDeepCopyHelper
    {
        /// <summary>
        /// Creates a copy of an existing ApplicationProcess and sets the copy as a child of the specified parent.
        /// </summary>
        /// <param name="newParent">Parent for the new ApplicationProcess.</param>
        /// <param name="applicationProcess">Original ApplicationProcess that has to be copied.</param>
        /// <param name="temporaryDirectoryFullPath">Full path to the directory for copied files.</param>
        /// <param name="connectorChannelDictionary">Dictionary used for connector channel ids that have to remain the same for each deep copy of an executable application.</param>
        /// <param name="currentTransaction">Transaction used for current operation.</param>
        /// <param name="runtimeConfiguration">Desired runtime configuration for the vpu.</param>
        /// <param name="initialSignalValues">The initial values of the in ports.</param>
        public static void CopyApplicationProcess(ExecutableApplication newParent, ApplicationProcess applicationProcess, string temporaryDirectoryFullPath, IDictionary<Guid, Guid> connectorChannelDictionary, Transaction currentTransaction, IRuntimeConfiguration runtimeConfiguration, IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // A detached source is rejected before any object is built or any command is executed,
            // so this check adds no changes to the transaction.
            if (applicationProcess.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The Id is assigned from the source rather than generated, so the copy keeps the
            // source's identity. Only these scalar properties are set here; every other part is
            // copied by the later steps through commands.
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
                Version = applicationProcess.Version,
            };

            // File references are assigned by a command on the new process before that process is
            // added to newParent. The cast requires the concrete ApplicationProcessFileReferences
            // type; any other implementation makes it throw InvalidCastException.
            if (applicationProcess.FileReferences != null)
            {
                CopyFileReferences(newApplicationProcess, (ApplicationProcessFileReferences)applicationProcess.FileReferences, temporaryDirectoryFullPath, currentTransaction);
            }

            // From here on, every helper works on a process that is already attached under
            // newParent in the current transaction.
            AddApplicationProcessCommand addApplicationProcessCommand = new AddApplicationProcessCommand(newApplicationProcess, newParent);
            addApplicationProcessCommand.Execute(currentTransaction);

            // The caller's runtimeConfiguration is used only for the VPU copy; the source process
            // supplies everything else.
            DeepCopyHelper.CopyVpu(applicationProcess, newApplicationProcess, runtimeConfiguration, currentTransaction);

            // The caller's connectorChannelDictionary is passed through unchanged, so its contents
            // can be shared with other copy operations that receive the same instance.
            BusConnectorContainerDeepCopyHelper.CopyBusConnectorContainer(applicationProcess, newApplicationProcess, connectorChannelDictionary, currentTransaction);

            PortContainerDeepCopyHelper.CopyPortContainer(applicationProcess, newApplicationProcess, currentTransaction, initialSignalValues);

            // Each optional part below is copied only when the source has it. A part missing on
            // the source is simply not set on the copy; no reset command is issued.
            if (applicationProcess.TargetSimulationModule != null)
            {
                CopyTargetSimulationModule(newApplicationProcess, (TargetSimulationModule)applicationProcess.TargetSimulationModule, currentTransaction);
            }

            if (applicationProcess.TargetSoftware != null)
            {
                CopyTargetSoftware(newApplicationProcess, (TargetSoftware)applicationProcess.TargetSoftware, currentTransaction);
            }

            if (applicationProcess.ExperimentConfiguration != null)
            {
                // The configuration is rebuilt without touching the transaction, and only the
                // command on the next lines attaches it to the new process.
                ExperimentationConfiguration exp = CopyExperimentationConfiguration((ExperimentationConfiguration)applicationProcess.ExperimentConfiguration);
                SetExperimentationConfigurationCommand setExperimentationConfigurationCommand = new SetExperimentationConfigurationCommand(newApplicationProcess, exp);
                setExperimentationConfigurationCommand.Execute(currentTransaction);
            }

            // If the source has no import options, the copy also gets none, because no command is
            // run.
            if (applicationProcess.ImportOptions.HasValue)
            {
                CopyImportOptions(newApplicationProcess, applicationProcess.ImportOptions.Value, currentTransaction);
            }
        }

        /// <summary>
        /// Only the C and C++ compiler option values are carried into a fresh ImportOptions object,
        /// which is then assigned through a command in the same transaction.
        /// </summary>
        private static void CopyImportOptions(ApplicationProcess newApplicationProcess, IImportOptions sourceImportOptions, Transaction currentTransaction)
        {
            ImportOptions importOptions = new ImportOptions()
            {
                CCompilerOptions = sourceImportOptions.CCompilerOptions,
                CppCompilerOptions = sourceImportOptions.CppCompilerOptions,
            };

            SetImportOptionsCommand setImportOptionsCommand = new SetImportOptionsCommand(newApplicationProcess, importOptions);
            setImportOptionsCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Builds a new reference set from per-file copies, gives it its own working directory,
        /// copies the files there and then assigns it to newParent. For example, a source with no
        /// symbol table file and two custom files leads to a ResetSymbolTableFile call and two
        /// AddCustomFile calls.
        /// </summary>
        private static void CopyFileReferences(ApplicationProcess newParent, ApplicationProcessFileReferences fileReferences, string temporaryDirectoryFullPath, Transaction currentTransaction)
        {
            if (fileReferences.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The download file is copied with the non-nullable helper, while the four single
            // files after it use the nullable variant and may come back as null.
            IFileReference copiedDownloadFile = DeepCopyHelper.CopyFileReference(fileReferences.DownloadFile);
            IFileReference copiedSymbolTableFile = DeepCopyHelper.CopyNullableFileReference(fileReferences.SymbolTableFile);
            IFileReference copiedDebugSymbolFile = DeepCopyHelper.CopyNullableFileReference(fileReferences.DebugSymbolFile);
            IFileReference copiedDescriptionFile = DeepCopyHelper.CopyNullableFileReference(fileReferences.DescriptionFile);
            IFileReference copiedCodeCoverageFile = DeepCopyHelper.CopyNullableFileReference(fileReferences.CodeCoverageFile);
            ICollection<IFileReference> copiedCustomFiles = DeepCopyHelper.CopyFileReferenceCollection(fileReferences.CustomFiles);
            ICollection<IFileReference> copiedCustomDownloadFiles = DeepCopyHelper.CopyFileReferenceCollection(fileReferences.CustomDownloadFiles);
            ICollection<IFileReference> copiedExperimentationFiles = DeepCopyHelper.CopyFileReferenceCollection(fileReferences.ExperimentationFiles);
            ICollection<IFileReference> copiedVariableDescriptionFiles = DeepCopyHelper.CopyFileReferenceCollection(fileReferences.VariableDescriptions);
            ICollection<IFileReference> copiedXilApiMappingFiles = DeepCopyHelper.CopyFileReferenceCollection(fileReferences.XilApiMappingFiles);

            // The working directory is a new unique name under temporaryDirectoryFullPath rather
            // than the source's directory, so the two processes do not point at the same folder.
            ApplicationProcessFileReferences newFileReferences = new ApplicationProcessFileReferences
            {
                DownloadFile = copiedDownloadFile,
                WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(temporaryDirectoryFullPath),
            };

            // Each optional single-file slot is either set to its copy or reset explicitly, so the
            // state of the slot comes only from the source and not from a constructor default.
            if (copiedSymbolTableFile != null)
            {
                newFileReferences.SetSymbolTableFile(copiedSymbolTableFile);
            }
            else
            {
                newFileReferences.ResetSymbolTableFile();
            }

            // The same set-or-reset rule applies to the debug symbol file.
            if (copiedDebugSymbolFile != null)
            {
                newFileReferences.SetDebugSymbolFile(copiedDebugSymbolFile);
            }
            else
            {
                newFileReferences.ResetDebugSymbolFile();
            }

            // The same set-or-reset rule applies to the description file.
            if (copiedDescriptionFile != null)
            {
                newFileReferences.SetDescriptionFile(copiedDescriptionFile);
            }
            else
            {
                newFileReferences.ResetDescriptionFile();
            }

            // The same set-or-reset rule applies to the code coverage file.
            if (copiedCodeCoverageFile != null)
            {
                newFileReferences.SetCodeCoverageFile(copiedCodeCoverageFile);
            }
            else
            {
                newFileReferences.ResetCodeCoverageFile();
            }

            // Collection entries are added one at a time in the order the copy helper returned
            // them. An empty collection adds nothing.
            foreach (IFileReference copiedCustomFile in copiedCustomFiles)
            {
                newFileReferences.AddCustomFile(copiedCustomFile);
            }

            // Custom download files are added in the same way, one entry per copied reference.
            foreach (IFileReference copiedCustomDownloadFile in copiedCustomDownloadFiles)
            {
                newFileReferences.AddCustomDownloadFile(copiedCustomDownloadFile);
            }

            // Experimentation files are added in the same way.
            foreach (IFileReference copiedExperimentationFile in copiedExperimentationFiles)
            {
                newFileReferences.AddExperimentationFile(copiedExperimentationFile);
            }

            // Variable description files are added in the same way.
            foreach (IFileReference copiedVariableDescriptionFile in copiedVariableDescriptionFiles)
            {
                newFileReferences.AddVariableDescription(copiedVariableDescriptionFile);
            }

            // XIL API mapping files are added in the same way, and this is the last collection
            // added before the files are copied.
            foreach (IFileReference copiedXilApiMappingFile in copiedXilApiMappingFiles)
            {
                newFileReferences.AddXilApiMappingFile(copiedXilApiMappingFile);
            }

            // Files are copied into the new working directory before the command runs. If this
            // copy throws, the reference set is never assigned and the process is never added to
            // its parent.
            newFileReferences.Copy2WorkingDirectory();

            // The command is executed against newParent, which at this point is the new process
            // and is not yet attached to the executable application.
            SetApplicationProcessFileReferencesCommand setFileReferences = new SetApplicationProcessFileReferencesCommand(newParent, newFileReferences);
            setFileReferences.Execute(currentTransaction);
        }

        /// <summary>
        /// Only BaseStepSize is carried over to the new target software; no other property of the
        /// source is copied.
        /// </summary>
        private static void CopyTargetSoftware(ApplicationProcess newApplicationProcess, TargetSoftware targetSoftware, Transaction currentTransaction)
        {
            if (targetSoftware.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // A fresh TargetSoftware is created so the copy does not share the source instance.
            TargetSoftware newTargetSoftware = new TargetSoftware
            {
                BaseStepSize = targetSoftware.BaseStepSize,
            };

            SetTargetSoftwareCommand setTargetSoftwareCommand = new SetTargetSoftwareCommand(newApplicationProcess, newTargetSoftware);
            setTargetSoftwareCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// The file settings are rebuilt as a new object instead of being reused, so the copied
        /// module does not share the source's TargetSimulationFileSettings instance.
        /// </summary>
        private static void CopyTargetSimulationModule(ApplicationProcess newApplicationProcess, TargetSimulationModule targetSimulationModule, Transaction currentTransaction)
        {
            if (targetSimulationModule.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            ITargetSimulationFileSettings newFileSettings = new TargetSimulationFileSettings
            {
                MapFileExtension = targetSimulationModule.TargetSimulationFileSettings.MapFileExtension,
                DebugFileExtension = targetSimulationModule.TargetSimulationFileSettings.DebugFileExtension,
                CustomDownloadFileExtension = targetSimulationModule.TargetSimulationFileSettings.CustomDownloadFileExtension,
            };

            // The copied module gets the rebuilt settings together with the source's name,
            // compiler, board, architecture, OS type and modification flag.
            TargetSimulationModule newTargetSimulationModule = new TargetSimulationModule
            {
                Name = targetSimulationModule.Name,
                CompilerName = targetSimulationModule.CompilerName,
                ModifiedAgainstInstallation = targetSimulationModule.ModifiedAgainstInstallation,
                TargetBoard = targetSimulationModule.TargetBoard,
                TargetSimulationFileSettings = newFileSettings,
                InstructionSetArchitecture = targetSimulationModule.InstructionSetArchitecture,
                OsType = targetSimulationModule.OsType,
            };

            SetTargetSimulationModuleCommand setTargetSimulationModuleCommand = new SetTargetSimulationModuleCommand(newApplicationProcess, newTargetSimulationModule);
            setTargetSimulationModuleCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// This method is internal and uses no transaction, and it returns a configuration that is
        /// not yet attached to anything. Services missing on the source stay unset on the new
        /// ExperimentationConfiguration, and each present service is rebuilt field by field.
        /// </summary>
        internal static ExperimentationConfiguration CopyExperimentationConfiguration(ExperimentationConfiguration experimentationConfiguration)
        {
            ExperimentationConfiguration newExperimentationConfiguration = new ExperimentationConfiguration();

            if (experimentationConfiguration.BusAccessService.HasValue)
            {
                // The bus access service has only its Enabled flag copied.
                BusAccessService busAccessService = new BusAccessService
                { Enabled = experimentationConfiguration.BusAccessService.Value.Enabled, };

                newExperimentationConfiguration.SetBusAccessService(busAccessService);
            }

            if (experimentationConfiguration.DsDaqService.HasValue)
            {
                // The DS DAQ service copies the Enabled flag and the HasAddressInformationInTrc
                // flag.
                DsDaqService dsDaqService = new DsDaqService
                {
                    Enabled = experimentationConfiguration.DsDaqService.Value.Enabled,
                    HasAddressInformationInTrc = experimentationConfiguration.DsDaqService.Value.HasAddressInformationInTrc,
                };

                newExperimentationConfiguration.SetDsDaqService(dsDaqService);
            }

            if (experimentationConfiguration.MotionService.HasValue)
            {
                // The motion service has only its Enabled flag copied.
                MotionService motionService = new MotionService
                { Enabled = experimentationConfiguration.MotionService.Value.Enabled, };

                newExperimentationConfiguration.SetMotionService(motionService);
            }

            if (experimentationConfiguration.BypassService.HasValue)
            {
                // The bypass service copies the address extension, the port and the Enabled flag.
                BypassService bypassService = new BypassService
                {
                    BypassAddressExtension = experimentationConfiguration.BypassService.Value.BypassAddressExtension,
                    BypassServicePort = experimentationConfiguration.BypassService.Value.BypassServicePort,
                    Enabled = experimentationConfiguration.BypassService.Value.Enabled,
                };

                newExperimentationConfiguration.SetBypassService(bypassService);
            }

            if (experimentationConfiguration.XcpService.HasValue)
            {
                // The XCP service copies the ports, the flags and both addresses. Its memory
                // segments are added after construction.
                XcpService xcpService = new XcpService()
                {
                    TcpPort = experimentationConfiguration.XcpService.Value.TcpPort,
                    UdpPort = experimentationConfiguration.XcpService.Value.UdpPort,
                    BackendTcpEnabled = experimentationConfiguration.XcpService.Value.BackendTcpEnabled,
                    ServiceIsExternal = experimentationConfiguration.XcpService.Value.ServiceIsExternal,
                    TcpIpAddress = System.Net.IPAddress.Parse(experimentationConfiguration.XcpService.Value.TcpIpAddress.ToString()),
                    UdpIpAddress = System.Net.IPAddress.Parse(experimentationConfiguration.XcpService.Value.UdpIpAddress.ToString()),
                    Enabled = experimentationConfiguration.XcpService.Value.Enabled,
                };

                // Each memory segment is rebuilt and added to the new XCP service in enumeration
                // order before that service is set on the configuration. No segments means the
                // copied service has none.
                foreach (IMemorySegment memorySegment in experimentationConfiguration.XcpService.Value.MemorySegments)
                {
                    MemorySegment newMemorySegment = new MemorySegment()
                    {
                        ContinuousNumber = memorySegment.ContinuousNumber,
                        SegmentName = memorySegment.SegmentName,
                        SizeInBytes = memorySegment.SizeInBytes,
                        StartAddress = memorySegment.StartAddress,
                    };

                    xcpService.AddMemorySegment(newMemorySegment);
                }

                newExperimentationConfiguration.SetXcpService(xcpService);
            }

            if (experimentationConfiguration.RttService.HasValue)
            {
                // The RTT service copies the base step size, the Enabled flag and the TensorFlow
                // flag.
                RttService newRttService = new RttService
                {
                    RttBaseStepSize = experimentationConfiguration.RttService.Value.RttBaseStepSize,
                    Enabled = experimentationConfiguration.RttService.Value.Enabled,
                    EnableTensorFlow = experimentationConfiguration.RttService.Value.EnableTensorFlow,
                };

                newExperimentationConfiguration.SetRttService(newRttService);
            }

            if (experimentationConfiguration.DsModelAccessService.HasValue)
            {
                // The model access service copies the number of cosimulation participants and the
                // Enabled flag.
                DsModelAccessService newDsModelAccessService = new DsModelAccessService
                {
                    NumberOfCosimulationParticipants = experimentationConfiguration.DsModelAccessService.Value.NumberOfCosimulationParticipants,
                    Enabled = experimentationConfiguration.DsModelAccessService.Value.Enabled,
                };

                newExperimentationConfiguration.SetDsModelAccessService(newDsModelAccessService);
            }

            if (experimentationConfiguration.DsAnimationService.HasValue)
            {
                // The animation service has only its Enabled flag copied.
                DsAnimationService newDsAnimationService = new DsAnimationService
                {
                    Enabled = experimentationConfiguration.DsAnimationService.Value.Enabled,
                };

                newExperimentationConfiguration.SetDsAnimationService(newDsAnimationService);
            }

            // The returned configuration holds only the services present on the source.
            return newExperimentationConfiguration;
        }
    }
}
