/*
 * Tests the persistence-manager path of the service provider. A private helper fetches the
 * services for a process, a target machine, a simulator extension and a communication package, and
 * casts each to its Pm* interface; the tests then use these inside transactions. The first test
 * sets read-only flags, versions, description files and package settings, checks how each lands in
 * the model, then undoes both of its transactions. The second shows that a read-only process
 * refuses ordinary service requests but still serves the helper, and the third checks that a
 * repeated connection id is refused. Each test starts from a Model whose setup transaction is
 * already committed.
 */
using System.Runtime.CompilerServices;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
using torneTec.Veos.Libraries.DataModel;
using IServiceProvider = torneTec.Veos.Components.ModelController.Services.IServiceProvider;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class PersistenceManagerTests
    {
        [Fact]
        public void PersistenceManagerSetsReadOnlyDescriptionVersionAndPackageEdits()
        {
            using var host = new Host();
            var model = new Model(host);
            // WriteFile returns a full path in the host's temporary directory; the process and
            // machine references are built from these paths inside the transaction below.
            string description = WriteFile(host, "process.vpu");
            string machineDescription = WriteFile(host, "machine.xml");
            // The extension's reference is created before the transaction and kept in a variable,
            // so the asserts can check that the extension holds this very instance.
            var extensionDescription = host.ModelController.ImmutableFactory.CreateFileReference(WriteFile(host, "extension.xml"), new[] { "desc" });

            // All edits below run in one transaction and take effect together on Commit, so the
            // later undo reverts them as one step.
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(model.Ea, true, "pm"))
            {
                var pm = UseServiceProviderAsPersistenceManager(transaction.ServiceProvider, model);
                pm.Process.SetIsReadOnly(true);
                pm.Process.SetDescriptionFile(host.ModelController.ImmutableFactory.CreateFileReference(description, new[] { "desc" }));
                pm.Process.SetVersion("7.1");
                pm.Machine.SetIsReadOnly(true);
                pm.Machine.SetDescriptionFile(host.ModelController.ImmutableFactory.CreateFileReference(machineDescription, new[] { "desc" }));
                pm.Machine.SetVersion("7.2");
                pm.Extension.SetIsReadOnly(true);
                pm.Extension.SetVersion("7.3");
                pm.Extension.SetDescriptionFile(extensionDescription);
                // Choosing the Standard type is expected to rename the package and register it on
                // the executable application, as the asserts after the commit show.
                pm.Package.SetPackageType(CommunicationPackageType.Standard);
                pm.Package.SetProtocol(CommunicationProtocol.Tcp);
                // The connection gets the model's fixed ConnectionId and links the process's
                // out-signal to its in-signal.
                pm.Package.AddSignalConnection(model.ConnectionId, model.Out, model.In);
                transaction.Commit();
            }

            Assert.True(model.Process.IsReadOnly);
            Assert.Equal("7.1", model.Process.Version);
            // Unlike the extension's, the process and machine description files are expected to be
            // copied into the working folder under the "desc" sub-path rather than kept where they
            // were written.
            AssertCopiedInto(model.Process.FileReferences.DownloadFile, model.Process.FileReferences.DescriptionFile.Value, description);
            Assert.True(model.Machine.IsReadOnly);
            Assert.Equal("7.2", model.Machine.Version);
            AssertCopiedInto(model.Machine.FileReferences.MachineApplicationFiles.Single(), model.Machine.FileReferences.DescriptionFile.Value, machineDescription);
            Assert.True(model.Extension.IsReadOnly);
            Assert.Equal("7.3", model.Extension.Version);
            // Same rather than Equal: the extension keeps the passed reference instance.
            Assert.Same(extensionDescription, model.Extension.FileReferences.DescriptionFile.Value);
            Assert.Equal(CommunicationPackageType.Standard, model.Package.PackageType);
            Assert.Equal("VEOS-STANDARD", model.Package.Name);
            Assert.Same(model.Package, model.Ea.StandardCommunicationPackage.Value);
            Assert.Equal(CommunicationProtocol.Tcp, model.Package.Protocol);
            Assert.Equal(model.ConnectionId, Assert.Single(model.Package.SignalConnections).Id);
            // The in-signal's connection reference is expected to lead back to the very out-signal
            // that was passed in.
            Assert.Same(model.Out, model.In.SignalConnectionReference.Value.OutSignalReference.Value);

            // A second transaction, so the two undos at the end revert this one first and then the
            // first one.
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(model.Ea, true, "pm user"))
            {
                var pm = UseServiceProviderAsPersistenceManager(transaction.ServiceProvider, model);
                pm.Package.SetPackageType(CommunicationPackageType.User);
                // Once the package is of type User, a free name is accepted and stored verbatim,
                // with its leading and trailing spaces.
                pm.Package.SetName("  Free name ");
                transaction.Commit();
            }

            Assert.Equal(CommunicationPackageType.User, model.Package.PackageType);
            Assert.Equal("  Free name ", model.Package.Name);

            var manager = host.ModelController.ServiceFactory.GetTransactionManager(model.Ea);
            // Two undos revert both test transactions but not the Model's setup transaction, so
            // the extension ends without a description file again.
            manager.UndoLastTransaction();
            manager.UndoLastTransaction();
            Assert.False(model.Extension.FileReferences.DescriptionFile.HasValue);
        }

        [Fact]
        public void ReadOnlyProcessRefusesNormalCallersButServesThePersistenceManager()
        {
            using var host = new Host();
            var model = new Model(host);
            using var transaction = host.ModelController.ServiceFactory.GetTransaction(model.Ea, true, "gate");
            var services = transaction.ServiceProvider;

            // Called straight from the test method, the provider returns an ordinary process
            // service that does not implement the Pm* interface.
            Assert.IsNotAssignableFrom<IPmApplicationProcessServices>(services.GetApplicationProcessServices(model.Process));
            // The helper sets the flag within this same uncommitted transaction, and the request
            // below already sees it.
            UseServiceProviderAsPersistenceManager(services, model).Process.SetIsReadOnly(true);

            // The throw comes from the Get call itself, before any setter could run, and the host
            // also records a message.
            var refusal = Assert.Throws<NoServiceAvailableException>(() => services.GetApplicationProcessServices(model.Process));
            Assert.Equal("Service for Persistence Manager only", refusal.Message);
            Assert.Equal(7, host.Messages.Last().MessageCode);
            // The helper path still gets a service for the read-only process, and its setter takes
            // effect at once.
            UseServiceProviderAsPersistenceManager(services, model).Process.SetVersion("8.0");
            Assert.Equal("8.0", model.Process.Version);
        }

        [Fact]
        public void DuplicateConnectionIdInThePackageIsRefused()
        {
            using var host = new Host();
            var model = new Model(host);
            using var transaction = host.ModelController.ServiceFactory.GetTransaction(model.Ea, true, "duplicate");
            var package = UseServiceProviderAsPersistenceManager(transaction.ServiceProvider, model).Package;
            package.AddSignalConnection(model.ConnectionId, model.Out, model.In);

            // A second connection with the same id throws, unlike the repeated ports and signals
            // in the port tree tests, which are only reported; the package keeps just the first
            // connection.
            Assert.Throws<NoServiceAvailableException>(() => package.AddSignalConnection(model.ConnectionId, model.Out, model.In));
            Assert.Equal(4, host.Messages.Last().MessageCode);
            Assert.Single(model.Package.SignalConnections);
        }

        /// <summary>
        /// The component hands the Pm* services to this test assembly only when the Get…Services
        /// call is made from a method with exactly this name (no lambda, no inlining).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PmServices UseServiceProviderAsPersistenceManager(IServiceProvider services, Model model)
        {
            // All four Get…Services calls sit directly in this method; each cast throws
            // InvalidCastException if the provider hands back a service without the Pm* interface.
            return new PmServices(
                (IPmApplicationProcessServices)services.GetApplicationProcessServices(model.Process),
                (IPmTargetMachineServices)services.GetTargetMachineServices(model.Machine),
                (IPmSimExtServices)services.GetSimExtServices(model.Extension),
                (IPmCommunicationPackageServices)services.GetCommunicationPackageServices(model.Package));
        }

        private static void AssertCopiedInto(IFileReference workingFile, IFileReference copied, string source)
        {
            // GetDirectoryName climbs one level from the working file's folder. For a working file
            // in "/w/bin", the copy of process.vpu is expected at "/w/desc/process.vpu", matching
            // the "desc" sub-path the references were created with.
            string workingFolder = Path.GetDirectoryName(workingFile.DirectoryName);
            Assert.True(copied.Exists);
            Assert.Equal(Path.Combine(workingFolder, "desc", Path.GetFileName(source)), copied.FullName);
        }

        private static string WriteFile(Host host, string name)
        {
            // Overwrites any earlier file of that name; the tests use distinct names, and the
            // content is just the name.
            string path = Path.Combine(host.Environment.TemporaryDirectory.FullPath, name);
            File.WriteAllText(path, name);
            return path;
        }

        /// <summary>
        /// Bundles the four Pm* services so a test can reach them as pm.Process, pm.Machine,
        /// pm.Extension and pm.Package.
        /// </summary>
        private sealed record PmServices(IPmApplicationProcessServices Process, IPmTargetMachineServices Machine,
            IPmSimExtServices Extension, IPmCommunicationPackageServices Package);

        /// <summary>
        /// A process with file references and an out- and in-signal, a target machine with file
        /// references, a simulator extension and a user communication package.
        /// </summary>
        private sealed class Model
        {
            public Model(Host host)
            {
                var entities = host.ModelController.EntityFactory;
                var immutables = host.ModelController.ImmutableFactory;
                // The ports are created outside the transaction and only attached to the process
                // inside it.
                var outPort = entities.CreatePort();
                var inPort = entities.CreatePort();
                // Ea is assigned inside the argument list because the transaction has to be opened
                // on the executable application; the get-only properties can be set this way only
                // within the constructor.
                using var transaction = host.ModelController.ServiceFactory.GetTransaction(this.Ea = entities.CreateExecutableApplication(), true, "model");
                var services = transaction.ServiceProvider;
                services.GetExecutableApplicationServices().AddApplicationProcess(this.Process = entities.CreateApplicationProcess());
                services.GetExecutableApplicationServices().AddTargetMachine(this.Machine = entities.CreateTargetMachine());
                services.GetExecutableApplicationServices().AddSimulatorExtension(this.Extension = entities.CreateSimulatorExtension());
                services.GetExecutableApplicationServices().AddCommunicationPackage(this.Package = entities.CreateCommunicationPackage());
                // The process's download file and the machine's single application file are what
                // AssertCopiedInto later uses to find the working folder.
                services.GetApplicationProcessServices(this.Process).SetFileReferences(
                    immutables.CreateApplicationProcessFileReferences(immutables.CreateFileReference(WriteFile(host, "model.sdf"), new[] { "bin" })));
                services.GetTargetMachineServices(this.Machine).SetTargetMachineFileReferences(
                    immutables.CreateTargetMachineFileReferences(new[] { immutables.CreateFileReference(WriteFile(host, "machine.bin"), new[] { "bin" }) }));
                services.GetApplicationProcessServices(this.Process).AddPort(outPort);
                services.GetApplicationProcessServices(this.Process).AddPort(inPort);
                services.GetPortServices(outPort).AddOutSignal(this.Out = entities.CreateOutSignal<double>());
                services.GetPortServices(inPort).AddInSignal(this.In = entities.CreateInSignal<double>());
                services.GetOutSignalServices(this.Out).SetNumberOfElements(1);
                // Committing here makes the setup an applied transaction of its own, which the two
                // undos in the first test do not reach.
                transaction.Commit();
            }

            /// <summary>
            /// A fresh Guid per Model, used for the first connection and again for the duplicate
            /// attempt.
            /// </summary>
            public Guid ConnectionId { get; } = Guid.NewGuid();
            public IExecutableApplication Ea { get; }
            public IApplicationProcess Process { get; }
            public ITargetMachine Machine { get; }
            public ISimulatorExtension Extension { get; }
            public ICommunicationPackage Package { get; }
            public IOutSignal Out { get; }
            public IInSignal In { get; }
        }
    }
}
