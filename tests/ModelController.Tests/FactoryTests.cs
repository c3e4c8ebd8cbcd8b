/*
 * Checks the model controller's two factories: the entity factory, whose entities start detached
 * with version and author defaults, and the immutable factory, whose value objects read back what
 * they were built from. It also covers refused input, which either throws without a message
 * (generic signal types, some Ethernet settings) or submits a message and then throws. File
 * references are checked too: each one checksums its file, and file-reference sets copy files into
 * randomly named working folders under the data-model directory. WriteFile puts sample files under
 * the Host's temporary directory, and WorkingFolder checks where each copy landed.
 */
using System.Net;
using System.Security.Cryptography;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class FactoryTests
    {
        [Fact]
        public void EntityFactoryCreatesDetachedEntitiesStampedWithProductVersion()
        {
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;
            var id = Guid.NewGuid();

            IApplicationProcess process = factory.CreateApplicationProcess();
            Assert.Null(process.Parent);
            // The expected "5.2" is the major and minor part of the 5.2.1 version that Host
            // creates its environment with.
            Assert.Equal("5.2", process.Version);
            // The author defaults to the operating-system user name.
            Assert.Equal(Environment.UserName, process.MetaData.Author);
            Assert.NotNull(process.FileReferences);
            Assert.NotNull(process.TargetSimulationModule);
            Assert.NotNull(process.TargetSoftware);
            Assert.NotNull(process.ExperimentConfiguration);
            Assert.Equal("5.2", factory.CreateTargetMachine().Version);
            Assert.Equal("5.2", factory.CreateSimulatorExtension(id).Version);
            Assert.Equal(Environment.UserName, factory.CreateExecutableApplication().MetaData.Author);

            var package = factory.CreateCommunicationPackage();
            // A package created without arguments is of type User and named "User-Defined".
            Assert.Equal(CommunicationPackageType.User, package.PackageType);
            Assert.Equal("User-Defined", package.Name);
            Assert.Null(package.Parent);

            // The signal data type follows the generic argument: int gives Int32, double gives
            // Double and bool gives Boolean, with or without an explicit Id.
            Assert.Equal(SignalDataType.Int32, factory.CreateInSignal<int>().DataType);
            Assert.Equal(SignalDataType.Double, factory.CreateOutSignal<double>(id).DataType);
            Assert.Equal(SignalDataType.Boolean, factory.CreateInSignal<bool>(id).DataType);
            Assert.Null(factory.CreatePort().Parent);
            Assert.NotNull(factory.CreateExtensionDataDictionary());
            Assert.NotNull(factory.CreateExtensionDataList());

            // Every overload that takes a Guid uses it as the entity Id; one Id serves all these
            // entity types.
            var withId = new ISimulationEntity[]
            {
                factory.CreateExecutableApplication(id), factory.CreateApplicationProcess(id), factory.CreateTargetMachine(id),
                factory.CreatePort(id), factory.CreatePortGroup(id), factory.CreateSignalGroup(id),
                factory.CreateBusCluster(id), factory.CreateBusChannel(id), factory.CreateBusConnector(id),
                factory.CreateCommunicationPackage(id), factory.CreateSignalConnection(id),
                factory.CreateOutSignal<float>(id), factory.CreateBinaryInSignal(id), factory.CreateBinaryOutSignal(id),
            };
            Assert.All(withId, entity => Assert.Equal(id, entity.Id));
            // Without an Id argument, the binary in and out signals get different Ids.
            Assert.NotEqual(factory.CreateBinaryInSignal().Id, factory.CreateBinaryOutSignal().Id);
        }

        [Fact]
        public void ImmutableFactoryValueObjectsHoldWhatWasPassed()
        {
            using var host = new Host();
            var factory = host.ModelController.ImmutableFactory;
            // A fixed UTC time keeps the date values in this test deterministic.
            var time = new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc);

            var processMetaData = factory.CreateProcessMetaData(time, "me", "d", "tool", time, "type", "1.0", new[] { "c" }, new[] { "p" });
            // ContentInfo and PreCompilationInfo keep the elements of the arrays passed in.
            Assert.Equal(("tool", "type", "1.0", "c", "p"), (processMetaData.ExportingTool, processMetaData.SourceType, processMetaData.SourceVersion, processMetaData.ContentInfo[0], processMetaData.PreCompilationInfo[0]));
            Assert.Equal("me", factory.CreateExecutableApplicationMetaDataInfo(time, "me", "").Author);
            Assert.Equal("matrix", factory.CreateBusConnectorMetaData("cfg", "part", "matrix", "").CommunicationMatrixName);

            var settings = factory.CreateTargetSimulationFileSettings(".map", ".dbg", ".dl");
            // The instruction set value is cast from 1 only to check that it reads back unchanged.
            var module = factory.CreateTargetSimulationModule("mod", "gcc", true, "board", OsType.VEOS, settings, (InstructionSetArchitecture)1);
            Assert.Equal(("mod", "gcc", "board", (InstructionSetArchitecture)1), (module.Name, module.CompilerName, module.TargetBoard, module.InstructionSetArchitecture));
            Assert.Same(settings, module.TargetSimulationFileSettings);
            Assert.Equal(0.001, factory.CreateTargetSoftware(0.001).BaseStepSize);
            var runtime = factory.CreateRuntimeConfiguration(0.5, 2, true);
            // The arguments map to Drift, Offset and UseInitialValuesConfiguredInVeos; the int 2
            // reads back as 2.0.
            Assert.Equal((0.5, 2.0, true), (runtime.Drift, runtime.Offset, runtime.UseInitialValuesConfiguredInVeos));
            Assert.Equal("-O2", factory.CreateImportOptions("", "-O2").CppCompilerOptions);
            Assert.Equal(new Uri("file:///tmp/a.vap"), factory.CreateSourceContainer("u", "/tmp/a.vap", time, "MD5", "h").FilePath);

            var segment = factory.CreateMemorySegment("seg", 1, 0x1000, 64);
            var xcp = factory.CreateXcpService(5000, new[] { segment }, udpPort: 5001);
            // No TCP/IP address is passed to the XCP service, and its TcpIpAddress reads back as
            // IPAddress.None.
            Assert.Equal(IPAddress.None, xcp.TcpIpAddress);
            Assert.Same(segment, Assert.Single(xcp.MemorySegments));
            var rtt = factory.CreateRttService(0.01);
            // The services passed here come back wrapped in optional values; a service passed as
            // null, such as the bypass service checked below, has no value.
            var experimentation = factory.CreateExperimentationConfiguration(null, factory.CreateMotionService(), null, null, rtt, xcp, factory.CreateDsModelAccessService(3), null);
            Assert.Same(rtt, experimentation.RttService.Value);
            Assert.Same(xcp, experimentation.XcpService.Value);
            Assert.Equal(3, experimentation.DsModelAccessService.Value.NumberOfCosimulationParticipants);
            Assert.False(experimentation.BypassService.HasValue);

            // In CAN20 mode the 500000 passed last reads back as DataPhaseBaudRate.
            Assert.Equal(500000UL, factory.CreateCanBusConnectorSettings(CanBusOperationMode.CAN20, null, 500000).DataPhaseBaudRate);
            Assert.Equal(19200UL, factory.CreateLinBusConnectorSettings((LinBusOperationMode)1, 19200).DefaultBaudRate);
            Assert.Equal(10UL, factory.CreateFlexRayBusConnectorSettings(10).DefaultBaudRate);
            Assert.Equal(20UL, factory.CreateIdealizedBusConnectorSettings(20).DefaultBaudRate);
            // No MAC address is passed, and MacAddress reads back empty.
            Assert.Empty(factory.CreateEthRawBusConnectorSettings(true, true, false, false, 100, (EthOperationMode)1).MacAddress);
            var ip = factory.CreateEthIPConfiguration(new byte[] { 10, 0, 0, 1 }, null, 24, (EthIpConfigurationType)1);
            // The VLAN wraps the IP configuration, and the network interface wraps both; the same
            // instances come back out.
            var vlan = factory.CreateEthVLanInterface("vlan", 2, false, 3, 100, new[] { ip });
            var nic = factory.CreateEthNetworkInterface("eth0", 1, new byte[6], new[] { ip }, new[] { vlan });
            Assert.Same(vlan, Assert.Single(nic.VLanInterfaces));
            Assert.Same(ip, Assert.Single(nic.IPConfigurations));
            Assert.Same(nic, Assert.Single(factory.CreateEthStackConnectorSettings(100, new[] { nic }, (EthOperationMode)1).NetworkInterfaces));
            // This four-byte MAC range is accepted and kept, while the six-byte range in
            // RefusedValueObjectsReportTheirMessageAndThrow is refused.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, factory.CreateHypervisorConnectionSettings(ConnectionType.Ptp, new byte[] { 1, 2, 3, 4 }).MacRange);
        }

        [Fact]
        public void FileReferenceComputesMd5OfTheFile()
        {
            using var host = new Host();
            // The file content "download" is hashed below and compared after copying in
            // FileReferenceSetsCopyEachFileIntoANewWorkingFolder.
            string file = WriteFile(host, "app.trz", "download");

            var reference = host.ModelController.ImmutableFactory.CreateFileReference(file, new[] { "bin" });

            Assert.Equal(ChecksumAlgorithm.Md5, reference.Checksum.Algorithm);
            // The expected checksum is the MD5 of the file's bytes. Convert.ToHexString yields
            // uppercase hex, so the comparison ignores case.
            Assert.Equal(Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))), reference.Checksum.Value, ignoreCase: true);
            Assert.Equal(new[] { "bin" }, reference.PreferredRelativePath);
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void SignalFactoriesRefuseCharDecimalAndEnum()
        {
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;

            // char, decimal and enum types are refused by both signal factories, with and without
            // an Id.
            Assert.Throws<ModelControllerException>(() => factory.CreateInSignal<char>());
            Assert.Throws<ModelControllerException>(() => factory.CreateInSignal<decimal>(Guid.NewGuid()));
            Assert.Throws<ModelControllerException>(() => factory.CreateOutSignal<OsType>());
            Assert.Throws<ModelControllerException>(() => factory.CreateOutSignal<char>(Guid.NewGuid()));
            // These refusals throw without submitting any message, unlike the value-object
            // refusals in the next test.
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void RefusedValueObjectsReportTheirMessageAndThrow()
        {
            using var host = new Host();
            var factory = host.ModelController.ImmutableFactory;
            var settings = factory.CreateTargetSimulationFileSettings(".map", ".dbg", ".dl");

            // A name made only of whitespace is refused and submits message code 25 before
            // throwing.
            Assert.Throws<ModelControllerException>(() => factory.CreateTargetSimulationModule("  ", "gcc", false, "board", OsType.VEOS, settings, (InstructionSetArchitecture)1));
            Assert.Equal(25, Assert.Single(host.Messages).MessageCode);

            host.Messages.Clear();
            // Refused with message code 39 before throwing.
            Assert.Throws<ModelControllerException>(() => factory.CreateHypervisorConnectionSettings(ConnectionType.Ptp, new byte[6]));
            Assert.Equal(39, Assert.Single(host.Messages).MessageCode);

            host.Messages.Clear();
            // The five-byte MAC addresses, the empty interface array and the empty IP
            // configuration array each throw without submitting a message, as the check below
            // shows.
            Assert.Throws<ModelControllerException>(() => factory.CreateEthNetworkInterface("eth0", 1, new byte[5]));
            Assert.Throws<ModelControllerException>(() => factory.CreateEthRawBusConnectorSettings(false, false, false, false, 1, (EthOperationMode)1, new byte[5]));
            Assert.Throws<ModelControllerException>(() => factory.CreateEthStackConnectorSettings(1, Array.Empty<IEthNetworkInterface>(), (EthOperationMode)1));
            Assert.Throws<ModelControllerException>(() => factory.CreateEthVLanInterface("vlan", 1, false, 0, 1, Array.Empty<IEthIPConfiguration>()));
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void FileReferenceSetsCopyEachFileIntoANewWorkingFolder()
        {
            using var host = new Host();
            var factory = host.ModelController.ImmutableFactory;
            string download = WriteFile(host, "app.trz", "download");
            string custom = WriteFile(host, "custom.txt", "custom");
            // The copies are expected under this folder of the Host's temporary directory.
            string dataModelDirectory = Path.Combine(host.Environment.TemporaryDirectory.FullPath, "VEOSDataModelDirectory");

            // The download file has preferred path bin/x86; the custom file has an empty preferred
            // path, so it sits directly in the working folder.
            var processFiles = factory.CreateApplicationProcessFileReferences(
                factory.CreateFileReference(download, new[] { "bin", "x86" }),
                customFiles: new[] { factory.CreateFileReference(custom, Array.Empty<string>()) });
            var machineFiles = factory.CreateTargetMachineFileReferences(new[] { factory.CreateFileReference(download, new[] { "tm" }) });
            var extensionFiles = factory.CreateSimExtFileReferences(new[] { factory.CreateFileReference(custom, new[] { "res" }) });

            string processFolder = WorkingFolder(dataModelDirectory, processFiles.DownloadFile, "bin", "x86", "app.trz");
            // Both files of one process set share the same working folder.
            Assert.Equal(processFolder, WorkingFolder(dataModelDirectory, Assert.Single(processFiles.CustomFiles), "custom.txt"));
            string machineFolder = WorkingFolder(dataModelDirectory, Assert.Single(machineFiles.MachineApplicationFiles), "tm", "app.trz");
            string extensionFolder = WorkingFolder(dataModelDirectory, Assert.Single(extensionFiles.ResourceFiles), "res", "custom.txt");
            // Each of the three sets gets its own working folder.
            Assert.Equal(3, new[] { processFolder, machineFolder, extensionFolder }.Distinct().Count());
            // The copy has the source content, and the source still exists, so the file was
            // copied, not moved.
            Assert.Equal("download", File.ReadAllText(processFiles.DownloadFile.FullName));
            Assert.True(File.Exists(download));

            // A missing file throws FileNotFoundException and submits exactly one message: code 8
            // with Fatal severity.
            Assert.Throws<FileNotFoundException>(() => factory.CreateFileReference(Path.Combine(host.Environment.TemporaryDirectory.FullPath, "missing.trz"), new[] { "bin" }));
            var message = Assert.Single(host.Messages);
            Assert.Equal(8, message.MessageCode);
            Assert.Equal(Severity.Fatal, message.Severity);
        }

        /// <summary>
        /// Asserts the copy sits at dataModelDirectory/random8/relativePath and returns its random working folder.
        /// </summary>
        private static string WorkingFolder(string dataModelDirectory, IFileReference reference, params string[] relativePath)
        {
            // The copy must exist on disk.
            Assert.True(reference.Exists);
            // Walks up from the copy's directory one level per directory segment of relativePath.
            // For bin, x86, app.trz it starts at .../folder/bin/x86, and the loop runs for i = 1
            // and 2 to reach .../folder. For custom.txt alone it does not run.
            string folder = Path.GetDirectoryName(reference.FullName)!;
            for (int i = 1; i < relativePath.Length; i++)
            {
                folder = Path.GetDirectoryName(folder)!;
            }

            // The working folder must be a direct child of the data-model directory.
            Assert.Equal(dataModelDirectory, Path.GetDirectoryName(folder));
            // The working folder's name must be eight characters long.
            Assert.Equal(8, Path.GetFileName(folder).Length);
            // Rebuilding the full path shows there are no extra segments between the working
            // folder and the file.
            Assert.Equal(Path.Combine(new[] { folder }.Concat(relativePath).ToArray()), reference.FullName);
            // The last relativePath element is the file name, which the reference reports as Name.
            Assert.Equal(relativePath[^1], reference.Name);
            return folder;
        }

        private static string WriteFile(Host host, string name, string content)
        {
            // Sources go in a "source" subfolder, apart from the data-model directory where the
            // copies land. CreateDirectory does nothing if the folder already exists, so repeated
            // calls are fine.
            string source = Path.Combine(host.Environment.TemporaryDirectory.FullPath, "source");
            Directory.CreateDirectory(source);
            string path = Path.Combine(source, name);
            File.WriteAllText(path, content);
            return path;
        }
    }
}
