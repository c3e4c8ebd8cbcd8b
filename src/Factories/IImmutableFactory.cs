/*
 * Declares how the immutable value objects that configure entities are made. These cover metadata,
 * file references, target and runtime settings, smart service descriptions, bus connector settings
 * and Ethernet interface descriptions. The objects are passed on to setters of the services, for
 * example a file reference set to SetFileReferences and a target simulation module to
 * SetTargetSimulationModule. Several creators take objects made by other creators here, so nested
 * values are built from the inside out, and many parameters default to null, false or enabled =
 * true.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Factories
{
    /// <summary>
    /// Creates the immutable value objects of the data model.
    /// </summary>
    public interface IImmutableFactory
    {
        IExecutableApplicationMetaData CreateExecutableApplicationMetaDataInfo(DateTime creationTime, string author, string description);

        /// <summary>
        /// Content and pre-compilation information are passed as sequences of strings, while the
        /// other details are single values.
        /// </summary>
        IProcessMetaData CreateProcessMetaData(DateTime creationTime, string author, string description, string exportingTool, DateTime modelCreationTime, string sourceType, string sourceVersion, IEnumerable<string> contentInfo, IEnumerable<string> preCompilationInfo);

        /// <summary>
        /// The two overloads differ only in whether a checksum value and algorithm are recorded.
        /// </summary>
        IFileReference CreateFileReference(string filePath, string[] preferredFilePath, string checksumValue, ChecksumAlgorithm checksumAlgorithm);

        IFileReference CreateFileReference(string filePath, string[] preferredFilePath);

        /// <summary>
        /// Only the download file is required; every other file role defaults to null, and the
        /// custom, experimentation, variable description and mapping files are passed as sequences.
        /// </summary>
        IApplicationProcessFileReferences CreateApplicationProcessFileReferences(IFileReference downloadFile, IFileReference symbolTableFile = null, IFileReference debugSymbolFile = null, IFileReference codeCoverageFile = null, IEnumerable<IFileReference> customFiles = null, IEnumerable<IFileReference> customDownloadFiles = null, IEnumerable<IFileReference> experimentationFiles = null, IEnumerable<IFileReference> variableDescriptions = null, IEnumerable<IFileReference> xilApiMappingFiles = null);

        /// <summary>
        /// The file settings argument comes from CreateTargetSimulationFileSettings, so that object
        /// is built first.
        /// </summary>
        ITargetSimulationModule CreateTargetSimulationModule(string name, string compilerName, bool modifiedAgainstInstallation, string targetBoard, OsType osType, ITargetSimulationFileSettings targetSimulationFileSettings, InstructionSetArchitecture instructionSetArchitecture);

        ITargetSimulationFileSettings CreateTargetSimulationFileSettings(string mapFileExt, string debugFileExt, string customDownloadFileExt);

        ITargetSoftware CreateTargetSoftware(double baseStepSize);

        /// <summary>
        /// This takes eight service objects, each made by its own creator below, in this fixed
        /// parameter order.
        /// </summary>
        IExperimentationConfiguration CreateExperimentationConfiguration(IDsDaqService dsDaqService, IMotionService motionService, IBypassService bypassService, IBusAccessService busAccessService, IRttService rttService, IXcpService xcpService, IDsModelAccessService dsModelAccessService, IDsAnimationService dsAnimationService);

        /// <summary>
        /// TensorFlow defaults to off while the service itself defaults to enabled.
        /// </summary>
        IRttService CreateRttService(double rttBaseStepSize, bool enableTensorFlow = false, bool enabled = true);

        /// <summary>
        /// The address extension is a byte and the service port is a ushort, so the port is limited
        /// to 0 to 65535.
        /// </summary>
        IBypassService CreateBypassService(byte bypassAddressExtension, ushort bypassServicePort, bool enabled = true);

        IDsDaqService CreateDsDaqService(bool hasAddressInformationInTrc, bool enabled = true);

        IDsModelAccessService CreateDsModelAccessService(byte numberOfCosimulationParticipants, bool enabled = true);

        IMotionService CreateMotionService(bool enabled = true);

        IDsAnimationService CreateDsAnimationService(bool enabled = true);

        IBusAccessService CreateBusAccessService(bool enabled = true);

        /// <summary>
        /// Only the TCP port and the memory segments are required; the UDP port is nullable and
        /// both IP addresses default to null. The memory segments come from CreateMemorySegment.
        /// </summary>
        IXcpService CreateXcpService(ushort tcpPort, IEnumerable<IMemorySegment> memorySegments, ushort? udpPort = null, bool backendTcpEnabled = true, bool serviceIsExternal = true, System.Net.IPAddress tcpIpAddress = null, System.Net.IPAddress udpIpAddress = null, bool enabled = true);

        /// <summary>
        /// Start address and size are both 32-bit unsigned values, and the continuous number is a
        /// single byte.
        /// </summary>
        IMemorySegment CreateMemorySegment(string segmentName, byte continuousNumber, uint startAddress, uint sizeInBytes);

        IRuntimeConfiguration CreateRuntimeConfiguration(double drift, double offset, bool useInitialValuesConfiguredInVeos);

        IBusConnectorMetaData CreateBusConnectorMetaData(string configName, string configPart, string matrixName, string matrixContentHash);

        /// <summary>
        /// The data-phase baud rate is nullable, unlike the default baud rate, so it can be left
        /// out.
        /// </summary>
        ICanBusConnectorSettings CreateCanBusConnectorSettings(CanBusOperationMode operationMode, ulong? dataPhaseBaudRate, ulong defaultBaudRate);

        ILinBusConnectorSettings CreateLinBusConnectorSettings(LinBusOperationMode operationMode, ulong defaultBaudRate);

        IIdealizedBusConnectorSettings CreateIdealizedBusConnectorSettings(ulong defaultBaudRate);

        IFlexRayBusConnectorSettings CreateFlexRayBusConnectorSettings(ulong defaultBaudRate);

        ISourceContainer CreateSourceContainer(string uriPart, string filePath, DateTime timeStamp, string algorithmName, string hashValue);

        ISimulatorExtensionFileReferences CreateSimExtFileReferences(IEnumerable<IFileReference> resourceFiles);

        ITargetMachineFileReferences CreateTargetMachineFileReferences(IEnumerable<IFileReference> machineApplicationFiles);

        IHypervisorConnectionSettings CreateHypervisorConnectionSettings(ConnectionType connectionType, byte[] macRange);

        /// <summary>
        /// Of the arguments, only the MAC address is optional and defaults to null.
        /// </summary>
        IEthRawConnectorSettings CreateEthRawBusConnectorSettings(bool enableIcmp, bool enableIPv4, bool enableTcp, bool enableUdp, ulong defaultBaudRate, EthOperationMode operationMode, byte[] macAddress = null);

        /// <summary>
        /// Build the network interfaces with CreateEthNetworkInterface, which itself takes the
        /// results of CreateEthIPConfiguration and CreateEthVLanInterface.
        /// </summary>
        IEthStackConnectorSettings CreateEthStackConnectorSettings(ulong defaultBaudRate, IEnumerable<IEthNetworkInterface> networkInterfaces, EthOperationMode operationMode);

        IEthNetworkInterface CreateEthNetworkInterface(string name, uint handleId, byte[] macAddress = null, IEnumerable<IEthIPConfiguration> ipConfigurations = null, IEnumerable<IEthVLanInterface> vLanInterfaces = null);

        IEthIPConfiguration CreateEthIPConfiguration(byte[] address, byte[] router, byte netMask, EthIpConfigurationType type);

        /// <summary>
        /// Each VLAN interface carries its own IP configurations, separate from those of the
        /// network interface that holds it.
        /// </summary>
        IEthVLanInterface CreateEthVLanInterface(string name, uint handleId, bool dropElligibleIndicator, byte priorityCodePoint, ushort identifier, IEnumerable<IEthIPConfiguration> ipConfigurations);

        IImportOptions CreateImportOptions(string cCompilerOptions, string cppCompilerOptions);
    }
}
