/*
 * Builds the data model's immutable objects from raw values, one Create method per object type.
 * Most methods check their arguments first. A rejected argument is usually reported through
 * VeosMessageForwarder.Default and then raised as a ModelControllerException; file-path problems
 * raise FileNotFoundException instead. Some results are meant to feed later calls: file references
 * go into the file-reference collections, service objects into CreateExperimentationConfiguration,
 * memory segments into CreateXcpService, and IP and VLAN configurations into network interfaces
 * and then stack settings. The three collection factories read ApplicationEnvironment to place a
 * working directory and copy their files there, so that property must be set before they are
 * called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using torneTec.Veos.Components.ApplicationCoreServices.CryptographyService;
using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Factories;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;
using torneTec.Veos.Libraries.VeosCore.FileVerification;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.Factories
{
    /// <summary>
    /// Provides the functionality to create data model objects according to DataModel documentation.
    /// </summary>
    internal class ImmutableFactory : IImmutableFactory
    {
        #region Constants
        /// <summary>
        /// The exact byte count CreateHypervisorConnectionSettings accepts for macRange. An array
        /// of any other length, for example a 6-byte one, is rejected, and so is a null one.
        /// </summary>
        private const int RangeLength = 4;
        #endregion
        #region Fields
        /// <summary>
        /// Created once per factory instance and reused by every CreateFileReference call that
        /// arrives without a checksum value, to hash the referenced file.
        /// </summary>
        private readonly IFileVerificationService verificationService = FileVerificationService.CreateNewFileVerificationService(agility: HashType.FixedByCaller);
        #endregion
        #region Properties
        /// <summary>
        /// Read only by the three file-reference collection factories, which dereference
        /// TemporaryDirectory.FullPath. If the property is still null when they run, a
        /// NullReferenceException occurs before any object is built.
        /// </summary>
        internal IApplicationEnvironment ApplicationEnvironment { get; set; }

        internal ICryptographyServiceAccessor CryptographyService { get; set; }
        #endregion
        #region Methods
        /// <inheritdoc/>
        public IExecutableApplicationMetaData CreateExecutableApplicationMetaDataInfo(DateTime creationTime, string author, string description)
        {
            // Author is checked before description, so when both are null only Author is reported.
            // The creation time is not validated, and any DateTime, including its default, is
            // stored.
            if (author == null)
            {
                // The message is submitted before the throw, so the forwarder still receives the
                // report when the caller catches the exception.
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("Author"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "Author"));
            }

            if (description == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("Description"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "Description"));
            }

            // Only null is rejected above. Empty or whitespace strings for author and description
            // are stored unchanged.
            return new ExecutableApplicationMetaData
            {
                CreationDateTimeUtc = creationTime,
                Author = author,
                Description = description
            };
        }

        /// <inheritdoc/>
        public IProcessMetaData CreateProcessMetaData(DateTime creationTime, string author, string description, string exportingTool, DateTime modelCreationTime, string sourceType, string sourceVersion, IEnumerable<string> contentInfo, IEnumerable<string> preCompilationInfo)
        {
            // Only sourceType, sourceVersion and exportingTool are checked, in that order. Unlike
            // the executable metadata, author and description may be null here, and both
            // timestamps are taken unchecked.
            if (sourceType == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("SourceType"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "SourceType"));
            }

            if (sourceVersion == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("SourceVersion"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "SourceVersion"));
            }

            if (exportingTool == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("ExportingTool"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "ExportingTool"));
            }

            // ToArray materializes both sequences when the object is built. A null contentInfo or
            // preCompilationInfo makes the LINQ call throw ArgumentNullException rather than the
            // ModelControllerException used above.
            return new ProcessMetaData
            {
                CreationDateTimeUtc = creationTime,
                Author = author,
                Description = description,
                ExportingTool = exportingTool,
                ModelCreationDateTimeUtc = modelCreationTime,
                SourceType = sourceType,
                SourceVersion = sourceVersion,
                ContentInfo = contentInfo.ToArray(),
                PreCompilationInfo = preCompilationInfo.ToArray()
            };
        }

        /// <inheritdoc/>
        public IFileReference CreateFileReference(string filePath, [NotNull] string[] preferredFilePath, [AllowNull] string checksumValue, ChecksumAlgorithm checksumAlgorithm)
        {
            // A null path raises FileNotFoundException with the text "null", not
            // ModelControllerException. A caller that handles only the latter will not catch this
            // case, even though a NullProprtyDetectedMessage is still submitted.
            if (filePath == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("filePath"));
                throw new FileNotFoundException("null");
            }

            // A null preferredFilePath is reported and rejected, like the other null properties.
            if (preferredFilePath == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("PreferredFilePath"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "PreferredFilePath"));
            }

            // Both failures, a path containing a character from Path.GetInvalidPathChars and a
            // path with no existing file, are reported the same way. Each submits FileNotFound and
            // throws FileNotFoundException carrying the path text.
            if (filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                VeosMessageForwarder.Default.Submit(new FileNotFound(filePath));
                throw new FileNotFoundException(filePath);
            }

            if (!File.Exists(filePath))
            {
                VeosMessageForwarder.Default.Submit(new FileNotFound(filePath));
                throw new FileNotFoundException(filePath);
            }

            // The preferred path array is assigned as passed. An empty array passes the check
            // above because only null is rejected.
            var retVal = new FileReference
            {
                PreferredRelativePath = preferredFilePath
            };

            // The original path is recorded only after the existence check succeeded, so a
            // returned reference always names a file that existed at call time.
            retVal.SetOriginalFilePath(filePath);

            // With no checksum value, the file is hashed by verificationService and the algorithm
            // is forced to Md5, whatever checksumAlgorithm says. With a value, value and algorithm
            // are stored as given and the file is not hashed. For example, (path, prefs, null, X)
            // records Md5 and the computed hash, while (path, prefs, "abc", X) records "abc" with
            // X.
            var checkSum = new Checksum
            {
                Value = checksumValue ?? this.verificationService.CreateHashForFile(filePath),
                Algorithm = checksumValue == null ? ChecksumAlgorithm.Md5 : checksumAlgorithm
            };

            retVal.Checksum = checkSum;

            return retVal;
        }

        /// <inheritdoc/>
        public IFileReference CreateFileReference(string filePath, [NotNull] string[] preferredFilePath)
        {
            // Passes a null checksum, so this overload always hashes the file and records Md5.
            return CreateFileReference(filePath, preferredFilePath, null, ChecksumAlgorithm.Md5);
        }

        /// <inheritdoc/>
        public IApplicationProcessFileReferences CreateApplicationProcessFileReferences(IFileReference downloadFile, IFileReference symbolTableFile = null, IFileReference debugSymbolFile = null, IFileReference codeCoverageFile = null, IEnumerable<IFileReference> customFiles = null, IEnumerable<IFileReference> customDownloadFiles = null, IEnumerable<IFileReference> experimentationFiles = null, IEnumerable<IFileReference> variableDescriptions = null, IEnumerable<IFileReference> xilApiMappingFiles = null)
        {
            // Only the download file is mandatory. Every other argument may be null and is then
            // either reset or skipped below. A null download file falls through to the report and
            // throw at the end.
            if (downloadFile != null)
            {
                // The working directory is a name from DeepCopyHelper.GetUniqueDirectoryName,
                // based on the temporary directory joined with the resource-defined data model
                // folder name.
                var result = new ApplicationProcessFileReferences
                {
                    DownloadFile = downloadFile,
                    WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(Path.Combine(ApplicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName))
                };

                // Each optional single file is either set or explicitly reset. An absent file
                // therefore triggers the matching Reset call rather than leaving that slot
                // untouched.
                if (symbolTableFile != null)
                {
                    result.SetSymbolTableFile(symbolTableFile);
                }
                else
                {
                    result.ResetSymbolTableFile();
                }

                if (debugSymbolFile != null)
                {
                    result.SetDebugSymbolFile(debugSymbolFile);
                }
                else
                {
                    result.ResetDebugSymbolFile();
                }

                if (codeCoverageFile != null)
                {
                    result.SetCodeCoverageFile(codeCoverageFile);
                }
                else
                {
                    result.ResetCodeCoverageFile();
                }

                // Each collection is optional; a null one is skipped. Elements are added one by
                // one in enumeration order. Elements inside a collection are passed on without a
                // null check here.
                if (customFiles != null)
                {
                    foreach (var file in customFiles)
                    {
                        result.AddCustomFile(file);
                    }
                }

                if (customDownloadFiles != null)
                {
                    foreach (var file in customDownloadFiles)
                    {
                        result.AddCustomDownloadFile(file);
                    }
                }

                if (experimentationFiles != null)
                {
                    foreach (var file in experimentationFiles)
                    {
                        result.AddExperimentationFile(file);
                    }
                }

                if (variableDescriptions != null)
                {
                    foreach (var file in variableDescriptions)
                    {
                        result.AddVariableDescription(file);
                    }
                }

                if (xilApiMappingFiles != null)
                {
                    foreach (var file in xilApiMappingFiles)
                    {
                        result.AddXilApiMappingFile(file);
                    }
                }

                // Runs after every Set, Reset and Add call, so it acts on the complete set of
                // files registered above. Moving it earlier would leave later additions out of the
                // copy.
                result.Copy2WorkingDirectory();

                return result;
            }

            // Reached only when downloadFile is null. The message and exception both name the
            // property FileReference.
            VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("FileReference"));
            throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "FileReference"));

        }

        /// <inheritdoc/>
        public ITargetSimulationModule CreateTargetSimulationModule(string name, [NotNull] string compilerName, bool modifiedAgainstInstallation, [NotNull] string targetBoard, OsType osType, [NotNull] ITargetSimulationFileSettings targetSimulationFileSettings, InstructionSetArchitecture instructionSetArchitecture)
        {
            // These string checks use IsNullOrWhiteSpace, so "" and "  " are rejected as well as
            // null. The report is a StringMustNotBeEmptyMessage naming the property and the
            // ITargetSimulationModule interface.
            if (string.IsNullOrWhiteSpace(name))
            {
                VeosMessageForwarder.Default.Submit(new StringMustNotBeEmptyMessage("Name", nameof(ITargetSimulationModule)));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "Name"));
            }

            if (string.IsNullOrWhiteSpace(compilerName))
            {
                VeosMessageForwarder.Default.Submit(new StringMustNotBeEmptyMessage("CompilerName", nameof(ITargetSimulationModule)));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CompilerName"));
            }

            if (string.IsNullOrWhiteSpace(targetBoard))
            {
                VeosMessageForwarder.Default.Submit(new StringMustNotBeEmptyMessage("TargetBoard", nameof(ITargetSimulationModule)));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "TargetBoard"));
            }

            // The settings object is required. It would normally come from
            // CreateTargetSimulationFileSettings.
            if (targetSimulationFileSettings == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("TargetSimulationFileSettings"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "TargetSimulationFileSettings"));
            }

            // Undefined is the only rejected architecture value and is reported with the same
            // null-property message as a missing object. The OS type is not validated.
            if (instructionSetArchitecture == InstructionSetArchitecture.Undefined)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("InstructionSetArchitecture"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "InstructionSetArchitecture"));
            }

            return new TargetSimulationModule
            {
                Name = name,
                CompilerName = compilerName,
                ModifiedAgainstInstallation = modifiedAgainstInstallation,
                TargetBoard = targetBoard,
                TargetSimulationFileSettings = targetSimulationFileSettings,
                InstructionSetArchitecture = instructionSetArchitecture,
                OsType = osType
            };
        }

        /// <inheritdoc/>
        public ITargetSimulationFileSettings CreateTargetSimulationFileSettings(string mapFileExt, string debugFileExt, string customDownloadFileExt)
        {
            // Only null is rejected for the three extensions. An empty string passes and is stored
            // as given, for example when a target has no custom download files.
            if (mapFileExt == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("MapFileExtension"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "MapFileExtension"));
            }

            if (debugFileExt == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("DebugFileExtension"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "DebugFileExtension"));
            }

            if (customDownloadFileExt == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("CustomDownloadFileExtension"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CustomDownloadFileExtension"));
            }

            return new TargetSimulationFileSettings
            {
                MapFileExtension = mapFileExt,
                DebugFileExtension = debugFileExt,
                CustomDownloadFileExtension = customDownloadFileExt
            };
        }

        /// <inheritdoc/>
        public ITargetSoftware CreateTargetSoftware(double baseStepSize)
        {
            // The step size is stored without a range check, so zero or negative values reach the
            // object.
            return new TargetSoftware
            {
                BaseStepSize = baseStepSize
            };
        }

        /// <inheritdoc/>
        public IExperimentationConfiguration CreateExperimentationConfiguration(IDsDaqService dsDaqService, IMotionService motionService, IBypassService bypassService, IBusAccessService busAccessService, IRttService rttService, IXcpService xcpService, IDsModelAccessService dsModelAccessService, IDsAnimationService dsAnimationService)
        {
            // Starts empty and sets only the services passed as non-null. A null service argument
            // means its Set method is never called. The set order, starting with the RTT service,
            // differs from the parameter order.
            var result = new ExperimentationConfiguration();
            if (rttService != null)
            {
                result.SetRttService(rttService);
            }

            if (dsDaqService != null)
            {
                result.SetDsDaqService(dsDaqService);
            }

            if (motionService != null)
            {
                result.SetMotionService(motionService);
            }

            if (bypassService != null)
            {
                result.SetBypassService(bypassService);
            }

            if (busAccessService != null)
            {
                result.SetBusAccessService(busAccessService);
            }

            if (xcpService != null)
            {
                result.SetXcpService(xcpService);
            }

            if (dsModelAccessService != null)
            {
                result.SetDsModelAccessService(dsModelAccessService);
            }

            if (dsAnimationService != null)
            {
                result.SetDsAnimationService(dsAnimationService);
            }

            return result;
        }

        /// <inheritdoc/>
        public IRttService CreateRttService(double rttBaseStepSize, bool enableTensorFlow = false, bool enabled = true)
        {
            // Defaults create an enabled RTT service with TensorFlow off. The base step size is
            // stored unchecked.
            return new RttService
            {
                RttBaseStepSize = rttBaseStepSize,
                Enabled = enabled,
                EnableTensorFlow = enableTensorFlow
            };
        }

        /// <inheritdoc/>
        public IBypassService CreateBypassService(byte bypassAddressExtension, ushort bypassServicePort, bool enabled = true)
        {
            // The address extension and port are stored as given. Their byte and ushort types
            // already limit them to 0–255 and 0–65535.
            return new BypassService
            {
                BypassAddressExtension = bypassAddressExtension,
                BypassServicePort = bypassServicePort,
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IDsDaqService CreateDsDaqService(bool hasAddressInformationInTrc, bool enabled = true)
        {
            // No validation. Only the flag and the enabled state are stored.
            return new DsDaqService
            {
                HasAddressInformationInTrc = hasAddressInformationInTrc,
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IDsModelAccessService CreateDsModelAccessService(byte numberOfCosimulationParticipants, bool enabled = true)
        {
            // The participant count is a byte, so it ranges from 0 to 255. Zero is accepted.
            return new DsModelAccessService
            {
                NumberOfCosimulationParticipants = numberOfCosimulationParticipants,
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IMotionService CreateMotionService(bool enabled = true)
        {
            // These three services carry only their enabled flag, which defaults to true.
            return new MotionService
            {
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IDsAnimationService CreateDsAnimationService(bool enabled = true)
        {
            return new DsAnimationService
            {
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IBusAccessService CreateBusAccessService(bool enabled = true)
        {
            return new BusAccessService
            {
                Enabled = enabled
            };
        }

        /// <inheritdoc/>
        public IXcpService CreateXcpService(ushort tcpPort, IEnumerable<IMemorySegment> memorySegments, ushort? udpPort = null, bool backendTcpEnabled = true, bool serviceIsExternal = true, System.Net.IPAddress tcpIpAddress = null, System.Net.IPAddress udpIpAddress = null, bool enabled = true)
        {
            // Missing TCP or UDP addresses become IPAddress.None rather than null, so readers of
            // the service always find an address object. The UDP port stays null when not given.
            var service = new XcpService
            {
                TcpPort = tcpPort,
                UdpPort = udpPort,
                BackendTcpEnabled = backendTcpEnabled,
                ServiceIsExternal = serviceIsExternal,
                TcpIpAddress = tcpIpAddress ?? System.Net.IPAddress.None,
                UdpIpAddress = udpIpAddress ?? System.Net.IPAddress.None,
                Enabled = enabled
            };

            // Memory segments are optional. When present, each one is added in enumeration order,
            // typically objects from CreateMemorySegment.
            if (memorySegments != null)
            {
                foreach (var segment in memorySegments)
                {
                    service.AddMemorySegment(segment);
                }
            }

            return service;
        }

        /// <inheritdoc/>
        public IMemorySegment CreateMemorySegment(string segmentName, byte continuousNumber, uint startAddress, uint sizeInBytes)
        {
            // All four values are stored without checks, including a null segment name.
            return new MemorySegment
            {
                ContinuousNumber = continuousNumber,
                SegmentName = segmentName,
                SizeInBytes = sizeInBytes,
                StartAddress = startAddress
            };
        }

        /// <inheritdoc/>
        public IRuntimeConfiguration CreateRuntimeConfiguration(double drift, double offset, bool useInitialValuesConfiguredInVeos)
        {
            // Drift, offset and the initial-values flag are stored without validation.
            return new RuntimeConfiguration
            {
                Drift = drift,
                Offset = offset,
                UseInitialValuesConfiguredInVeos = useInitialValuesConfiguredInVeos
            };
        }

        /// <inheritdoc/>
        public IBusConnectorMetaData CreateBusConnectorMetaData(string configName, string configPart, string matrixName, string matrixContentHash)
        {
            // The four strings are checked for null in parameter order, so the first null one is
            // the one reported. Empty strings are accepted.
            if (configName == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("BusConfigurationName"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "BusConfigurationName"));
            }

            if (configPart == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("BusConfigurationPart"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "BusConfigurationPart"));
            }

            if (matrixName == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("CommunicationMatrixName"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CommunicationMatrixName"));
            }

            if (matrixContentHash == null)
            {
                VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("CommunicationMatrixContentHash"));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CommunicationMatrixContentHash"));
            }


            return new BusConnectorMetaData
            {
                BusConfigurationName = configName,
                BusConfigurationPart = configPart,
                CommunicationMatrixName = matrixName,
                CommunicationMatrixContentHash = matrixContentHash
            };
        }

        /// <inheritdoc/>
        public ICanBusConnectorSettings CreateCanBusConnectorSettings(CanBusOperationMode operationMode, ulong? dataPhaseBaudRate, ulong defaultBaudRate)
        {
            // A missing data-phase rate falls back to the default rate. For example, (mode, null,
            // 500000) gives both rates 500000, while (mode, 2000000, 500000) keeps 2000000 for the
            // data phase.
            return new CanBusConnectorSettings
            {
                DataPhaseBaudRate = (null != dataPhaseBaudRate) ? (ulong)dataPhaseBaudRate : defaultBaudRate,
                OperationMode = operationMode,
                DefaultBaudRate = defaultBaudRate,
            };
        }

        /// <inheritdoc/>
        public ILinBusConnectorSettings CreateLinBusConnectorSettings(LinBusOperationMode operationMode, ulong defaultBaudRate)
        {
            // The LIN, idealized and FlexRay settings store their arguments without validation.
            return new LinBusConnectorSettings
            {
                OperationMode = operationMode,
                DefaultBaudRate = defaultBaudRate
            };
        }

        /// <inheritdoc/>
        public IIdealizedBusConnectorSettings CreateIdealizedBusConnectorSettings(ulong defaultBaudRate)
        {
            return new IdealizedBusConnectorSettings
            {
                DefaultBaudRate = defaultBaudRate
            };
        }

        /// <inheritdoc/>
        public IFlexRayBusConnectorSettings CreateFlexRayBusConnectorSettings(ulong defaultBaudRate)
        {
            return new FlexRayBusConnectorSettings
            {
                DefaultBaudRate = defaultBaudRate
            };
        }

        /// <inheritdoc/>
        public ISourceContainer CreateSourceContainer(string uriPart, string filePath, DateTime timeStamp, string algorithmName, string hashValue)
        {
            Uri uri;
            if (string.IsNullOrWhiteSpace(filePath))
            {
                uri = null;
            }
            else if (filePath.StartsWith("file://"))
            {
                uri = new Uri(filePath);
            }
            else
            {
                var baseUri = new Uri("file://");
                uri = new Uri(baseUri, filePath);
            }

            // The URI part, algorithm name and hash value are stored unchecked and may be null.
            return new SourceContainer
            {
                FilePath = uri,
                TimeStamp = timeStamp,
                UriPart = uriPart,
                HashAlgorithmName = algorithmName,
                HashValue = hashValue
            };
        }

        /// <inheritdoc/>
        public ISimulatorExtensionFileReferences CreateSimExtFileReferences([AllowNull][NotNull] IEnumerable<IFileReference> resourceFiles)
        {
            // An empty sequence is accepted and yields an object with no resource files. Only a
            // null sequence is rejected.
            if (resourceFiles != null)
            {
                var result = new SimulatorExtensionFileReferences
                {
                    WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(Path.Combine(ApplicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName))
                };

                // Resource files are added in enumeration order before the copy step, which must
                // come after all additions to include them.
                foreach (var file in resourceFiles)
                {
                    result.AddResourceFile(file);
                }

                result.Copy2WorkingDirectory();

                return result;
            }

            // Reached only when the sequence is null.
            VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("TargetMachineFileReference"));
            throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "FileReferences"));
        }

        /// <inheritdoc/>
        public ITargetMachineFileReferences CreateTargetMachineFileReferences([AllowNull][NotNull] IEnumerable<IFileReference> machineApplicationFiles)
        {
            // Same pattern as the simulator extension factory. A null sequence is rejected, an
            // empty one is accepted, and the files are added before Copy2WorkingDirectory runs.
            if (machineApplicationFiles != null)
            {
                var result = new TargetMachineFileReferences
                {
                    WorkingDirectory = DeepCopyHelper.GetUniqueDirectoryName(Path.Combine(ApplicationEnvironment.TemporaryDirectory.FullPath, Resources.VeosDataModelDirectoryName))
                };

                foreach (var file in machineApplicationFiles)
                {
                    result.AddMachineApplicationFile(file);
                }

                result.Copy2WorkingDirectory();

                return result;
            }

            VeosMessageForwarder.Default.Submit(new NullProprtyDetectedMessage("TargetMachineFileReference"));
            throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "FileReferences"));
        }

        /// <inheritdoc/>
        public IHypervisorConnectionSettings CreateHypervisorConnectionSettings(ConnectionType connectionType, [NotNull] byte[] macRange)
        {
            // Null and wrong-length arrays share one branch. The message carries the actual
            // length, or 0 for null, so a 6-byte array reports 6.
            if (macRange == null || macRange.Length != RangeLength)
            {
                VeosMessageForwarder.Default.Submit(new InvalidMacAddress(macRange?.Length ?? 0));
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "MacRange"));
            }

            return new HypervisorConnectionSettings
            {
                ConnectionType = connectionType,
                MacRange = macRange
            };
        }

        /// <inheritdoc/>
        public IEthRawConnectorSettings CreateEthRawBusConnectorSettings(bool enableIcmp, bool enableIPv4, bool enableTcp, bool enableUdp, ulong defaultBaudRate, EthOperationMode operationMode, [AllowNull][NotNull] byte[] macAddress = null)
        {
            // A null MAC address becomes an empty array. Only lengths 0 and 6 are accepted, 6
            // being the byte length of an Ethernet MAC address. Any other length throws without a
            // forwarder message.
            if (null == macAddress)
            {
                macAddress = new byte[] { };
            }
            else
                if (macAddress.Length != 6 && macAddress.Length != 0)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, nameof(macAddress)));
            }
            return new EthRawConnectorSettings
            {
                EnableOffloadChecksumTCP = enableTcp,
                EnableOffloadChecksumUDP = enableUdp,
                EnableOffloadChecksumICMP = enableIcmp,
                EnableOffloadChecksumIPv4 = enableIPv4,
                DefaultBaudRate = defaultBaudRate,
                OperationMode = operationMode,
                MacAddress = macAddress
            };
        }

        /// <inheritdoc/>
        public IEthStackConnectorSettings CreateEthStackConnectorSettings(ulong defaultBaudRate, [NotNull] IEnumerable<IEthNetworkInterface> networkInterfaces, EthOperationMode operationMode)
        {
            // At least one interface is required. Any() starts enumerating the sequence, so a
            // lazily computed sequence is evaluated here before it is handed to the constructor.
            if (networkInterfaces == null || !networkInterfaces.Any())
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "NetworkInterfaces"));
            }

            return new EthStackConnectorSettings(networkInterfaces)
            {
                DefaultBaudRate = defaultBaudRate,
                OperationMode = operationMode
            };
        }

        /// <inheritdoc/>
        public IEthNetworkInterface CreateEthNetworkInterface([NotNull] string name, uint handleId, [AllowNull] byte[] macAddress = null, [AllowNull] [NotNull] IEnumerable<IEthIPConfiguration> ipConfigurations = null, [AllowNull] [NotNull] IEnumerable<IEthVLanInterface> vLanInterfaces = null)
        {
            // The name must contain a non-whitespace character. Unlike the earlier factories, the
            // Ethernet checks throw without submitting a message.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "Name"));
            }

            if (null == macAddress)
            {
                macAddress = new byte[] { };
            }
            else
                if (macAddress.Length != 6 && macAddress.Length != 0)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, nameof(macAddress)));
            }

            // Null collections become empty sequences, so an interface with no IP configurations
            // or VLANs is allowed here. CreateEthStackConnectorSettings and CreateEthVLanInterface
            // instead demand at least one element.
            if (ipConfigurations == null)
            {
                ipConfigurations = Enumerable.Empty<IEthIPConfiguration>();
            }

            if (vLanInterfaces == null)
            {
                vLanInterfaces = Enumerable.Empty<IEthVLanInterface>();
            }

            return new EthNetworkInterface(vLanInterfaces, ipConfigurations)
            {
                MacAddress = macAddress,
                Name = name,
                HandleId = handleId
            };
        }

        /// <inheritdoc/>
        public IEthIPConfiguration CreateEthIPConfiguration([AllowNull][NotNull] byte[] address, [AllowNull][NotNull] byte[] router, byte netMask, EthIpConfigurationType type)
        {
            // Address and router each accept 0, 4 or 16 bytes, the lengths of an empty, IPv4 or
            // IPv6 address; a null array becomes the empty one. A 6-byte address, for example,
            // throws.
            if (address == null)
            {
                address = new byte[] { };
            }
            else
                if (address.Length != 0 && address.Length != 4 && address.Length != 16)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, nameof(address)));
            }

            if (router == null)
            {
                router = new byte[] { };
            }
            else
                if (router.Length != 0 && router.Length != 4 && router.Length != 16)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, nameof(router)));
            }

            return new EthIPConfiguration
            {
                Address = address,
                NetMask = netMask,
                Router = router,
                Type = type
            };
        }

        /// <inheritdoc/>
        public IEthVLanInterface CreateEthVLanInterface([NotNull] string name, uint handleId, bool dropElligibleIndicator, byte priorityCodePoint, ushort identifier, [NotNull] IEnumerable<IEthIPConfiguration> ipConfigurations)
        {
            // A VLAN interface needs a non-blank name and at least one IP configuration, typically
            // from CreateEthIPConfiguration. The other values are stored as given.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "Name"));
            }

            if (ipConfigurations == null || !ipConfigurations.Any())
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, nameof(ipConfigurations)));
            }

            return new EthVLanInterface(ipConfigurations)
            {
                DropEligibleIndicator = dropElligibleIndicator,
                Identifier = identifier,
                Name = name,
                PriorityCodePoint = priorityCodePoint,
                HandleId = handleId
            };
        }

        /// <inheritdoc />
        public IImportOptions CreateImportOptions(string cCompilerOptions, string cppCompilerOptions)
        {
            // Only null is rejected, so an empty options string is accepted. Neither check submits
            // a forwarder message.
            if (cCompilerOptions == null)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CCompilerOptions"));
            }

            if (cppCompilerOptions == null)
            {
                throw new ModelControllerException(string.Format(Resources.InvalidPropertyValueDetected, "CppCompilerOptions"));
            }

            return new ImportOptions
            {
                CCompilerOptions = cCompilerOptions,
                CppCompilerOptions = cppCompilerOptions
            };
        }
        #endregion
    }
}
