/*
 * Exercises editing an executable application through transaction service providers. The tests
 * cover adding and removing processes, target machines and extensions, and the links that go with
 * a removed process. They also cover names, metadata, file-system identifiers, source containers
 * and runtime configurations, plus the messages or exceptions raised for duplicate IDs, foreign or
 * null elements and invalid identifiers. Each test starts a fresh Host, builds the standard
 * application with Build, and applies changes with Host.Edit, one committed transaction per call.
 * It then asserts on the entities and on the messages the Host collected, clearing them first
 * where setup messages must not count.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class ExecutableApplicationTests
    {
        /// <summary>An application with two processes, a target machine and an extension.</summary>
        private static (IExecutableApplication Ea, IApplicationProcess Ap1, IApplicationProcess Ap2, ITargetMachine Tm, ISimulatorExtension Ext) Build(Host host)
        {
            var factory = host.ModelController.EntityFactory;
            var ea = factory.CreateExecutableApplication();
            var (ap1, ap2) = (factory.CreateApplicationProcess(), factory.CreateApplicationProcess());
            var tm = factory.CreateTargetMachine();
            var ext = factory.CreateSimulatorExtension();
            // All four additions share one committed transaction. The returned tuple holds the
            // very instances now attached to ea, so callers can compare them with Assert.Same.
            host.Edit(ea, "edit", sp =>
            {
                var services = sp.GetExecutableApplicationServices();
                services.AddApplicationProcess(ap1);
                services.AddApplicationProcess(ap2);
                services.AddTargetMachine(tm);
                services.AddSimulatorExtension(ext);
            });
            return (ea, ap1, ap2, tm, ext);
        }

        [Fact]
        public void RemovingProcessDeletesItsConnectionsAndUnlinksItsConnectors()
        {
            // Disposing the Host at the end of the test unsubscribes it from the message
            // forwarder, so messages from later tests are not collected here.
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;
            var (ea, ap1, ap2, tm, ext) = Build(host);
            var (outPort, inPort) = (factory.CreatePort(), factory.CreatePort());
            var outSignal = factory.CreateOutSignal<double>();
            var inSignal = factory.CreateInSignal<double>();
            var (cluster, channel, connector) = (factory.CreateBusCluster(), factory.CreateBusChannel(), factory.CreateBusConnector());
            // Assigned inside the edit lambda so that the connection returned by Connect can be
            // checked after the transaction has committed.
            ISignalConnection connection = null;
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(ap1).AddPort(outPort);
                sp.GetApplicationProcessServices(ap2).AddPort(inPort);
                sp.GetPortServices(outPort).AddOutSignal(outSignal);
                sp.GetPortServices(inPort).AddInSignal(inSignal);
                sp.GetOutSignalServices(outSignal).SetNumberOfElements(1);
                // The connection runs from a signal in ap1 to a signal in ap2, so removing ap1
                // later must also clear state held by ap2, which survives.
                connection = sp.GetSignalConnectionServices(outSignal, inSignal).Connect();
                sp.GetExecutableApplicationServices().AddBusCluster(cluster);
                sp.GetBusClusterServices(cluster).AddBusChannel(channel);
                // The connector belongs to ap1, while its channel sits in a cluster owned by ea
                // and stays after ap1 is removed.
                sp.GetApplicationProcessServices(ap1).AddBusConnector(connector);
                sp.GetBusConnectorChannelServices(connector, channel).Connect();
            });
            // These checks show the links exist before removal, so the HasValue-false checks after
            // removal prove that the removal cleared them.
            Assert.Same(connection, inSignal.SignalConnectionReference.Value);
            Assert.Same(channel, connector.ChannelReference.Value);

            // Removes the process, the target machine and the extension in one transaction.
            host.Edit(ea, "edit", sp =>
            {
                var services = sp.GetExecutableApplicationServices();
                services.RemoveApplicationProcess(ap1);
                services.RemoveTargetMachine(tm);
                services.RemoveSimulatorExtension(ext);
            });

            // Assert.Single returns the only remaining process, which must be ap2.
            Assert.Same(ap2, Assert.Single(ea.ApplicationProcesses));
            Assert.Empty(ea.TargetMachines);
            Assert.Empty(ea.SimulatorExtensions);
            Assert.Null(ap1.Parent);
            // inSignal still belongs to ap2, yet its connection reference is gone because the
            // other end was in the removed process.
            Assert.False(inSignal.SignalConnectionReference.HasValue);
            // The connection's Id must not be left in the SignalConnections of any communication
            // package of ea.
            Assert.DoesNotContain(ea.CommunicationPackages, package => package.SignalConnections.Contains(connection.Id));
            // The channel survives, but the connector that belonged to ap1 no longer refers to it.
            Assert.False(connector.ChannelReference.HasValue);
        }

        [Fact]
        public void NamesMetadataIdentifiersAndSourceContainersAreSetOnAllEntities()
        {
            using var host = new Host();
            var immutables = host.ModelController.ImmutableFactory;
            var (ea, ap1, _, tm, ext) = Build(host);
            var eaMeta = immutables.CreateExecutableApplicationMetaDataInfo(DateTime.UtcNow, "me", "system");
            var source = immutables.CreateSourceContainer("part", "file:///tmp/source.zip", DateTime.UtcNow, "MD5", "00");
            // Each call creates a new metadata object, so every entity gets its own instance and
            // the Assert.Same checks below can tell them apart.
            IProcessMetaData ProcessMeta() => immutables.CreateProcessMetaData(DateTime.UtcNow, "me", "vpu", "tool", DateTime.UtcNow, "type", "1.0", new string[0], new string[0]);
            var (apMeta, tmMeta, extMeta) = (ProcessMeta(), ProcessMeta(), ProcessMeta());

            host.Edit(ea, "edit", sp =>
            {
                var services = sp.GetExecutableApplicationServices();
                // The leading and trailing spaces are dropped: the assertion below expects the
                // name "System".
                services.SetName("  System  ");
                services.SetMetaData(eaMeta);
                services.SetFileSystemIdentifier("system_dir");
                services.SetSourceContainer(source);
                var apServices = sp.GetApplicationProcessServices(ap1);
                apServices.SetName("Process");
                apServices.SetMetaData(apMeta);
                apServices.SetFileSystemIdentifier("process_dir");
                apServices.SetSourceContainer(source);
                var tmServices = sp.GetTargetMachineServices(tm);
                tmServices.SetName("Machine");
                tmServices.SetMetaData(tmMeta);
                tmServices.SetFileSystemIdentifier("machine_dir");
                tmServices.SetSourceContainer(source);
                var extServices = sp.GetSimExtServices(ext);
                extServices.SetName("Extension");
                extServices.SetMetaData(extMeta);
                extServices.SetFileSystemIdentifier("extension_dir");
                extServices.SetSourceContainer(source);
            });

            Assert.Equal(("System", "system_dir"), (ea.Name, ea.FileSystemIdentifier));
            Assert.Same(eaMeta, ea.MetaData);
            Assert.Same(source, ea.SourceContainer.Value);
            // Typed as IVpu so the process, the machine and the extension go through the same
            // three assertions.
            foreach (var (vpu, name, dir, meta) in new (IVpu, string, string, IProcessMetaData)[]
                     { (ap1, "Process", "process_dir", apMeta), (tm, "Machine", "machine_dir", tmMeta), (ext, "Extension", "extension_dir", extMeta) })
            {
                Assert.Equal((name, dir), (vpu.Name, vpu.FileSystemIdentifier));
                Assert.Same(meta, vpu.MetaData);
                Assert.Same(source, vpu.SourceContainer.Value);
            }

            // One source container was set on all four entities above. Setting it again moves its
            // Parent to the entity that set it last: ea after this edit, ext after the next.
            host.Edit(ea, "same source", sp => sp.GetExecutableApplicationServices().SetSourceContainer(source));
            Assert.Same(ea, source.Parent);
            host.Edit(ea, "same source", sp => sp.GetSimExtServices(ext).SetSourceContainer(source));
            Assert.Same(ext, source.Parent);

            // No message with a code from 31 to 33 is submitted by any of these edits, including
            // the repeated sharing of one source container.
            Assert.DoesNotContain(host.Messages, message => message.MessageCode >= 31 && message.MessageCode <= 33);
        }

        [Fact]
        public void RuntimeConfigurationIsSetReplacedAndReset()
        {
            using var host = new Host();
            var (ea, ap1, _, tm, _) = Build(host);
            // The arguments are drift, offset and the use-initial-values flag, in the order
            // FactoryTests reads them back.
            var first = host.ModelController.ImmutableFactory.CreateRuntimeConfiguration(0.1, 2.0, true);
            var second = host.ModelController.ImmutableFactory.CreateRuntimeConfiguration(0.2, 3.0, false);

            host.Edit(ea, "edit", sp =>
            {
                // The same configuration object goes to both ap1 and tm.
                sp.GetRuntimeConfigurationServices(ap1).SetRuntimeConfiguration(first);
                sp.GetRuntimeConfigurationServices(tm).SetRuntimeConfiguration(first);
            });
            // ap1 still returns the shared object, but its Parent is tm, the later of the two
            // setters in the transaction.
            Assert.Same(first, ap1.RuntimeConfiguration.Value);
            Assert.Same(tm, first.Parent);

            host.Edit(ea, "edit", sp => sp.GetRuntimeConfigurationServices(tm).SetRuntimeConfiguration(second));
            Assert.Same(second, tm.RuntimeConfiguration.Value);
            Assert.Same(tm, second.Parent);

            // Only ap1 is reset; tm keeps second.
            host.Edit(ea, "edit", sp => sp.GetRuntimeConfigurationServices(ap1).ResetRuntimeConfiguration());
            Assert.False(ap1.RuntimeConfiguration.HasValue);
        }

        [Fact]
        public void DuplicateIdOnAddOnlySubmitsInvalidItemIdInCollection()
        {
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;
            var (ea, ap1, _, tm, ext) = Build(host);
            // Clears the messages from Build so that only messages from the duplicate additions
            // are counted.
            host.Messages.Clear();

            host.Edit(ea, "edit", sp =>
            {
                var services = sp.GetExecutableApplicationServices();
                // Each new entity reuses the Id of an entity already in ea.
                services.AddApplicationProcess(factory.CreateApplicationProcess(ap1.Id));
                services.AddTargetMachine(factory.CreateTargetMachine(tm.Id));
                services.AddSimulatorExtension(factory.CreateSimulatorExtension(ext.Id));
            });

            // Each of the three additions submits exactly one message, code 4, and none throws,
            // because Edit reached its commit without an exception.
            Assert.Equal(new[] { 4, 4, 4 }, host.Messages.Select(message => message.MessageCode));
            // Looking up the Id still yields the original ap1, so the duplicate did not replace
            // it.
            Assert.Same(ap1, ea.ApplicationProcesses[ap1.Id]);
            Assert.Same(tm, Assert.Single(ea.TargetMachines));
            Assert.Same(ext, Assert.Single(ea.SimulatorExtensions));
        }

        [Fact]
        public void GettersRefuseNullAndElementsOfAnotherApplication()
        {
            using var host = new Host();
            var (ea, _, _, _, _) = Build(host);
            // A second application in the same Host; its elements are foreign to ea.
            var (other, otherAp, _, otherTm, otherExt) = Build(host);
            host.Messages.Clear();

            // A transaction is opened directly so the assertions can run inside it; it is disposed
            // without Commit.
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "foreign"))
            {
                var sp = transaction.ServiceProvider;
                // Service getters throw NoServiceAvailableException for elements of another
                // application and for null.
                Assert.Throws<NoServiceAvailableException>(() => sp.GetApplicationProcessServices(otherAp));
                Assert.Throws<NoServiceAvailableException>(() => sp.GetTargetMachineServices(otherTm));
                Assert.Throws<NoServiceAvailableException>(() => sp.GetSimExtServices(otherExt));
                Assert.Throws<NoServiceAvailableException>(() => sp.GetRuntimeConfigurationServices(otherAp));
                Assert.Throws<NoServiceAvailableException>(() => sp.GetApplicationProcessServices(null));
                // Adding another application's process throws ModelControllerException instead.
                Assert.Throws<ModelControllerException>(() => sp.GetExecutableApplicationServices().AddApplicationProcess(otherAp));
            }

            // Exactly five messages, all code 7, are expected across the six refused calls above.
            Assert.Equal(new[] { 7, 7, 7, 7, 7 }, host.Messages.Select(message => message.MessageCode));
            Assert.Same(other, otherAp.Parent);
            // The refused add left otherAp with its own application and ea with its two processes.
            Assert.Equal(2, ea.ApplicationProcesses.Count);
        }

        [Fact]
        public void InvalidIdentifierIsReportedAndNotSet()
        {
            using var host = new Host();
            var (ea, ap1, _, _, _) = Build(host);
            // Valid identifiers are set first so that the assertion below can show the rejected
            // ones did not overwrite them.
            host.Edit(ea, "edit", sp =>
            {
                sp.GetExecutableApplicationServices().SetFileSystemIdentifier("system");
                sp.GetApplicationProcessServices(ap1).SetFileSystemIdentifier("process");
            });
            host.Messages.Clear();

            host.Edit(ea, "edit", sp =>
            {
                // These identifiers contain '/' and '*'.
                sp.GetExecutableApplicationServices().SetFileSystemIdentifier("sys/tem");
                sp.GetApplicationProcessServices(ap1).SetFileSystemIdentifier("pro*cess");
            });

            // One message, code 32, is submitted per rejected identifier, and neither rejection
            // throws.
            Assert.Equal(new[] { 32, 32 }, host.Messages.Select(message => message.MessageCode));
            Assert.Equal(("system", "process"), (ea.FileSystemIdentifier, ap1.FileSystemIdentifier));
        }
    }
}
