/*
 * Tests ImportOrReplaceVpus, which brings processes, target machines and simulator extensions from
 * one executable application into another. Helpers build processes with a single port, a single
 * Speed signal and one bus connector. They can reuse a template's ids, so the target application
 * already holds an older entity with the same ids. Other helpers join signals and add a cluster
 * with one channel. The tests check that the import leaves a distinct copy with new files, that it
 * keeps runtime settings and bus links of the replaced entity and rebuilds signal connections,
 * that it reports what it cannot rebuild, and that it refuses entities without a parent.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using IServiceProvider = torneTec.Veos.Components.ModelController.Services.IServiceProvider;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class DeepCopyTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own host,
        /// released through Dispose.
        /// </summary>
        private readonly Host host = new Host();

        private IModelController Mc => this.host.ModelController;

        public void Dispose() => this.host.Dispose();

        /// <summary>
        /// Gives a process file references to a small file (an imported process is copied with its
        /// files, so it needs real ones).
        /// </summary>
        private void SetFileReferences(IServiceProvider services, IApplicationProcess process)
        {
            // The file lives in the host's temporary directory and is written so that it exists on
            // disk when the import copies it.
            string file = Path.Combine(this.host.Environment.TemporaryDirectory.FullPath, "model.trz");
            File.WriteAllText(file, "download");
            var immutables = this.Mc.ImmutableFactory;
            services.GetApplicationProcessServices(process).SetFileReferences(
                immutables.CreateApplicationProcessFileReferences(immutables.CreateFileReference(file, new[] { "bin" })));
        }

        /// <summary>
        /// A process with a port holding one double signal (out or in, named Speed) and a bus
        /// connector; ids are taken from <paramref name="template"/> when given, so the result is
        /// an older copy of it.
        /// </summary>
        private IApplicationProcess AddProcess(IServiceProvider services, string name, bool sender, IApplicationProcess template = null)
        {
            var entities = this.Mc.EntityFactory;
            // Null when there is no template; otherwise the template's only port, whose id is
            // reused.
            IPort templatePort = template?.Ports.Single();
            IApplicationProcess process = template == null ? entities.CreateApplicationProcess() : entities.CreateApplicationProcess(template.Id);
            IPort port = template == null ? entities.CreatePort() : entities.CreatePort(templatePort.Id);
            services.GetExecutableApplicationServices().AddApplicationProcess(process);
            var processServices = services.GetApplicationProcessServices(process);
            processServices.SetName(name);
            processServices.AddPort(port);
            if (sender)
            {
                // Only out-signals reuse the template's id; in-signals always get new ids.
                var signal = template == null ? entities.CreateOutSignal<double>() : entities.CreateOutSignal<double>(templatePort.OutSignals.Single().Id);
                services.GetPortServices(port).AddOutSignal(signal);
                services.GetOutSignalServices(signal).SetName("Speed");
                services.GetOutSignalServices(signal).SetNumberOfElements(1);
            }
            else
            {
                var signal = entities.CreateInSignal<double>();
                services.GetPortServices(port).AddInSignal(signal);
                services.GetInSignalServices(signal).SetName("Speed");
            }

            // The connector takes the template connector's id, so an import can match it with the
            // older connector.
            IBusConnector connector = template == null ? entities.CreateBusConnector() : entities.CreateBusConnector(template.BusConnectors.Single().Id);
            processServices.AddBusConnector(connector);
            return process;
        }

        private static void Connect(IServiceProvider services, IApplicationProcess from, IApplicationProcess to)
        {
            // Joins the single out-signal of from with the single in-signal of to, through the
            // second overload.
            Connect(services, to, from.Ports.Single().OutSignals.Single());
        }

        private static void Connect(IServiceProvider services, IApplicationProcess to, IOutSignal from)
        {
            services.GetSignalConnectionServices(from, to.Ports.Single().InSignals.Single()).Connect();
        }

        private IBusChannel AddChannel(IServiceProvider services)
        {
            // Cluster and channel are created without a protocol; the links in these tests are
            // made by hand.
            IBusCluster cluster = this.Mc.EntityFactory.CreateBusCluster();
            IBusChannel channel = this.Mc.EntityFactory.CreateBusChannel();
            services.GetExecutableApplicationServices().AddBusCluster(cluster);
            services.GetBusClusterServices(cluster).AddBusChannel(channel);
            return channel;
        }

        [Fact]
        public void ImportReplacesProcessByDeepCopyAndRebuildsItsConnections()
        {
            var immutables = this.Mc.ImmutableFactory;
            IExecutableApplication a = this.Mc.EntityFactory.CreateExecutableApplication();
            IExecutableApplication b = this.Mc.EntityFactory.CreateExecutableApplication();
            IApplicationProcess sender, receiverA, oldSender, receiverB;
            ITargetMachine machine = this.Mc.EntityFactory.CreateTargetMachine();
            IBusChannel channelB;
            using (var transaction = this.Mc.ServiceFactory.GetTransaction(a, true, "build A"))
            {
                var services = transaction.ServiceProvider;
                // In A the process is named "Sender v2"; B gets an older copy with the same ids
                // under "Sender v1".
                sender = this.AddProcess(services, "Sender v2", true);
                receiverA = this.AddProcess(services, "ReceiverA", false);
                Connect(services, sender, receiverA);
                this.SetFileReferences(services, sender);
                this.SetFileReferences(services, receiverA);
                services.GetBusConnectorChannelServices(sender.BusConnectors.Single(), this.AddChannel(services)).Connect();
                services.GetExecutableApplicationServices().AddTargetMachine(machine);
                services.GetTargetMachineServices(machine).SetName("Machine");
                transaction.Commit();
            }

            using (var transaction = this.Mc.ServiceFactory.GetTransaction(b, true, "build B"))
            {
                var services = transaction.ServiceProvider;
                // With sender as the template, oldSender, its port, out-signal and connector carry
                // sender's ids, so the import treats it as the entity to replace.
                oldSender = this.AddProcess(services, "Sender v1", true, sender);
                receiverB = this.AddProcess(services, "ReceiverB", false);
                Connect(services, oldSender, receiverB);
                channelB = this.AddChannel(services);
                services.GetBusConnectorChannelServices(oldSender.BusConnectors.Single(), channelB).Connect();
                // Runtime configuration exists only on the old process in B; the copy is later
                // expected to have Offset 2.0.
                services.GetRuntimeConfigurationServices(oldSender).SetRuntimeConfiguration(immutables.CreateRuntimeConfiguration(0.5, 2.0, true));
                transaction.Commit();
            }

            using (var transaction = this.Mc.ServiceFactory.GetTransaction(b, true, "import"))
            {
                // The processes and the machine are passed from A; the asserts show A keeps its
                // own objects.
                transaction.ServiceProvider.GetExecutableApplicationServices().ImportOrReplaceVpus(new[] { sender, receiverA }, new[] { machine }, Array.Empty<ISimulatorExtension>());
                transaction.Commit();
            }

            // The two imported processes are connected again in B's standard package, under the
            // connection's id in A.
            ISignalConnection connectionA = receiverA.Ports.Single().InSignals.Single().SignalConnectionReference.Value;
            ISignalConnection rebuilt = b.ApplicationProcesses[receiverA.Id].Ports.Single().InSignals.Single().SignalConnectionReference.Value;
            // The rebuilt connection keeps the id the connection had in A.
            Assert.Equal(connectionA.Id, rebuilt.Id);
            Assert.Same(b.StandardCommunicationPackage.Value, rebuilt.Parent);
            Assert.Same(b.ApplicationProcesses[sender.Id].Ports.Single().OutSignals.Single(), rebuilt.OutSignalReference.Value);
            IApplicationProcess copy = b.ApplicationProcesses[sender.Id];
            Assert.NotSame(sender, copy);
            Assert.NotSame(oldSender, copy);
            Assert.Equal("Sender v2", copy.Name);
            // The replaced process's runtime configuration survives the import, even though the
            // imported sender had none.
            Assert.Equal(2.0, copy.RuntimeConfiguration.Value.Offset);
            // The bus link is taken over from the replaced process's connector, to channelB in B
            // and not to A's channel.
            Assert.Same(channelB, copy.BusConnectors.Single().ChannelReference.Value);
            // Files are copied into another directory, and the copy exists on disk.
            Assert.NotEqual(sender.FileReferences.DownloadFile.DirectoryName, copy.FileReferences.DownloadFile.DirectoryName);
            Assert.True(copy.FileReferences.DownloadFile.Exists);
            ISignalConnection connection = receiverB.Ports.Single().InSignals.Single().SignalConnectionReference.Value;
            // receiverB's existing connection now starts at the copy's out-signal instead of the
            // replaced one.
            Assert.Same(copy.Ports.Single().OutSignals.Single(), connection.OutSignalReference.Value);
            Assert.Equal("Machine", Assert.Single(b.TargetMachines).Name);
            // A is untouched: its sender still has exactly one connection.
            Assert.Single(a.ApplicationProcesses[sender.Id].Ports.Single().OutSignals.Single().SignalConnectionReferences);
        }

        [Fact]
        public void ImportReportsConnectionItCannotRebuildAndGoesOn()
        {
            var entities = this.Mc.EntityFactory;
            IExecutableApplication a = entities.CreateExecutableApplication();
            IExecutableApplication b = entities.CreateExecutableApplication();
            IApplicationProcess sender;
            using (var transaction = this.Mc.ServiceFactory.GetTransaction(a, true, "build A"))
            {
                sender = this.AddProcess(transaction.ServiceProvider, "Sender", true);
                this.SetFileReferences(transaction.ServiceProvider, sender);
                transaction.Commit();
            }

            // In B an extension carries the ids of the sender, its port and signal, and keeps its
            // connection, so the import finds that connection already in its package.
            using (var transaction = this.Mc.ServiceFactory.GetTransaction(b, true, "build B"))
            {
                var services = transaction.ServiceProvider;
                ISimulatorExtension extension = entities.CreateSimulatorExtension(sender.Id);
                IPort port = entities.CreatePort(sender.Ports.Single().Id);
                var signal = entities.CreateOutSignal<double>(sender.Ports.Single().OutSignals.Single().Id);
                services.GetExecutableApplicationServices().AddSimulatorExtension(extension);
                services.GetSimExtServices(extension).AddPort(port);
                services.GetPortServices(port).AddOutSignal(signal);
                services.GetOutSignalServices(signal).SetNumberOfElements(1);
                // The receiver's in-signal is joined to the extension's out-signal, which carries
                // the id of sender's signal.
                Connect(services, this.AddProcess(services, "Receiver", false), signal);
                transaction.Commit();
            }

            using (var transaction = this.Mc.ServiceFactory.GetTransaction(b, true, "import"))
            {
                transaction.ServiceProvider.GetExecutableApplicationServices().ImportOrReplaceVpus(new[] { sender }, Array.Empty<ITargetMachine>(), Array.Empty<ISimulatorExtension>());
                transaction.Commit();
            }

            // A code-21 message is expected, and the import still completes, as the imported
            // process's name shows.
            Assert.Contains(this.host.Messages, message => message.MessageCode == 21);
            Assert.Equal("Sender", b.ApplicationProcesses[sender.Id].Name);
        }

        [Fact]
        public void ImportRefusesObjectWithoutParent()
        {
            IExecutableApplication b = this.Mc.EntityFactory.CreateExecutableApplication();
            // The process is created but never added to an application, so it has no parent.
            IApplicationProcess detached = this.Mc.EntityFactory.CreateApplicationProcess();
            using var transaction = this.Mc.ServiceFactory.GetTransaction(b, true, "import");

            // The import throws as soon as it meets an entity without a parent; the transaction is
            // never committed.
            Assert.Throws<ModelControllerException>(() => transaction.ServiceProvider.GetExecutableApplicationServices()
                .ImportOrReplaceVpus(new[] { detached }, Array.Empty<ITargetMachine>(), Array.Empty<ISimulatorExtension>()));
        }
    }
}
