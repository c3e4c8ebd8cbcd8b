/*
 * Exercises the bus part of an executable application: clusters and channels, bus connectors on
 * processes, target machines and simulator extensions, and the links between connectors and
 * channels. Each test creates detached entities with the entity factory and opens a transaction on
 * the application. It changes the model only through that transaction's service provider, commits,
 * and then checks the entity graph and the messages the host collected. BuildApplication gives the
 * linking tests a common starting model of two processes, each holding one CAN and one LIN
 * connector. Protocol values are written as casts from integers and kept in two static fields.
 */
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class BusTests
    {
        // BusProtocol has only Undefined in the stand-in enums, so CAN and LIN are casts.
        private static readonly BusProtocol Can = (BusProtocol)1;
        /// <summary>
        /// Lin also feeds the expected name of the auto-created LIN cluster, which is built by
        /// string concatenation, so that name follows whatever string form this value has.
        /// </summary>
        private static readonly BusProtocol Lin = (BusProtocol)2;

        /// <summary>
        /// Covers the whole life of a cluster and a channel: adding, setting protocols, a duplicate
        /// add, and removal in child-then-parent order.
        /// </summary>
        [Fact]
        public void ClustersAndChannelsAreAddedConfiguredAndRemoved()
        {
            // The using declaration disposes the host when the method ends, after every assert.
            using var host = new Host();
            // Factory entities have no parent until a service call inside a transaction attaches
            // them.
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var cluster = host.ModelController.EntityFactory.CreateBusCluster();
            var channel = host.ModelController.EntityFactory.CreateBusChannel();

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "bus"))
            {
                var provider = transaction.ServiceProvider;
                provider.GetExecutableApplicationServices().AddBusCluster(cluster);
                provider.GetBusClusterServices(cluster).SetBusProtocol(Can);
                provider.GetBusClusterServices(cluster).AddBusChannel(channel);
                // The same channel is added a second time within the same transaction; the asserts
                // below expect it to appear once and exactly one message to be raised.
                provider.GetBusClusterServices(cluster).AddBusChannel(channel);
                provider.GetBusChannelServices(channel).SetBusProtocol(Can);
                transaction.Commit();
            }

            // Assert.Single returns the only element, so one line checks both the count and the
            // identity.
            Assert.Same(cluster, Assert.Single(ea.BusClusters));
            Assert.Same(channel, Assert.Single(cluster.Channels));
            Assert.Same(cluster, channel.Parent);
            Assert.Equal(Can, cluster.Protocol);
            Assert.Equal(Can, channel.Protocol);
            // Only one message, with code 4, is expected from this whole transaction.
            Assert.Equal(4, Assert.Single(host.Messages).MessageCode);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "remove"))
            {
                // The channel is removed from its cluster before the cluster is removed from the
                // application, and both parents are checked afterwards.
                transaction.ServiceProvider.GetBusClusterServices(cluster).RemoveBusChannel(channel);
                transaction.ServiceProvider.GetExecutableApplicationServices().RemoveBusCluster(cluster);
                transaction.Commit();
            }

            Assert.Empty(cluster.Channels);
            Assert.Null(channel.Parent);
            Assert.Empty(ea.BusClusters);
            Assert.Null(cluster.Parent);
        }

        /// <summary>
        /// A connector is added to each of the three kinds of parent. Every setter on the connector
        /// service is then run once on the connector owned by the process.
        /// </summary>
        [Fact]
        public void ConnectorsAreAddedToEveryVpuKindAndConfigured()
        {
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;
            var immutables = host.ModelController.ImmutableFactory;
            var ea = factory.CreateExecutableApplication();
            var process = factory.CreateApplicationProcess();
            var machine = factory.CreateTargetMachine();
            var extension = factory.CreateSimulatorExtension();
            // Three separate connectors, because each may belong to only one parent.
            IBusConnector onProcess = factory.CreateBusConnector(), onMachine = factory.CreateBusConnector(), onExtension = factory.CreateBusConnector();
            // Immutable metadata from four strings; after SetMetaData the asserts expect the
            // connector to become its parent.
            var metaData = immutables.CreateBusConnectorMetaData("config", "part", "matrix", "hash");
            // LIN settings with operation mode 0 and 19200 baud; like the metadata, they are
            // expected to take the connector as parent.
            var settings = immutables.CreateLinBusConnectorSettings((LinBusOperationMode)0, 19200);
            var extensionData = factory.CreateExtensionDataDictionary();

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "connectors"))
            {
                var provider = transaction.ServiceProvider;
                var eaServices = provider.GetExecutableApplicationServices();
                eaServices.AddApplicationProcess(process);
                eaServices.AddTargetMachine(machine);
                eaServices.AddSimulatorExtension(extension);
                provider.GetApplicationProcessServices(process).AddBusConnector(onProcess);
                provider.GetTargetMachineServices(machine).AddBusConnector(onMachine);
                provider.GetSimExtServices(extension).AddBusConnector(onExtension);

                // One service object obtained once is reused for all the setters on the same
                // connector.
                var connectorServices = provider.GetBusConnectorServices(onProcess);
                connectorServices.SetMetaData(metaData);
                connectorServices.SetBusProtocol(Lin);
                connectorServices.SetHandleId(7);
                connectorServices.SetBusConnectorSettings(settings);
                connectorServices.SetOrigin("import");
                connectorServices.SetDataReplayEnabled(true);
                connectorServices.SetExtensionData(extensionData);
                transaction.Commit();
            }

            Assert.Same(process, onProcess.Parent);
            Assert.Same(machine, onMachine.Parent);
            Assert.Same(extension, onExtension.Parent);
            Assert.Same(metaData, onProcess.MetaData);
            Assert.Same(onProcess, metaData.Parent);
            Assert.Equal(Lin, onProcess.Protocol);
            Assert.Equal(7u, onProcess.HandleId);
            Assert.Same(settings, onProcess.BusConnectorSettings);
            Assert.Same(onProcess, settings.Parent);
            Assert.Equal("import", onProcess.Origin);
            Assert.True(onProcess.DataReplayEnabled);
            // ExtensionData is wrapped, so the dictionary itself is reached through Value.
            Assert.Same(extensionData, onProcess.ExtensionData.Value);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "remove"))
            {
                transaction.ServiceProvider.GetTargetMachineServices(machine).RemoveBusConnector(onMachine);
                transaction.Commit();
            }

            Assert.Empty(machine.BusConnectors);
            Assert.Null(onMachine.Parent);
            // None of the calls in either transaction is expected to raise any message.
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void ConnectorsAreLinkedByHandAndAutomatically()
        {
            using var host = new Host();
            // BuildApplication adds connectors in the order CAN, LIN for the first process and
            // then CAN, LIN for the second. That gives can1 and lin1 on one process and can2 and
            // lin2 on the other.
            var (ea, can1, lin1, can2, lin2) = BuildApplication(host);
            var cluster = host.ModelController.EntityFactory.CreateBusCluster();
            var channel = host.ModelController.EntityFactory.CreateBusChannel();

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "link"))
            {
                var provider = transaction.ServiceProvider;
                provider.GetExecutableApplicationServices().AddBusCluster(cluster);
                provider.GetBusClusterServices(cluster).SetBusProtocol(Can);
                provider.GetBusClusterServices(cluster).AddBusChannel(channel);
                provider.GetBusChannelServices(channel).SetBusProtocol(Can);
                // can1 is linked by hand before the automatic pass, so the pass finds one CAN
                // channel already in use.
                provider.GetBusConnectorChannelServices(can1, channel).Connect();
                provider.GetExecutableApplicationServices().AutoConnectBusses(true);
                transaction.Commit();
            }

            // The second CAN connector (same baud rate) joins the hand-made channel; the LIN
            // connectors get a new cluster and channel named by the validation controller.
            Assert.Same(channel, can1.ChannelReference.Value);
            Assert.Same(channel, can2.ChannelReference.Value);
            // Exactly can1 and can2 end up on the hand-made channel; nothing else joins it.
            Assert.Equal(2, channel.ConnectorReferences.Count);
            // The predicate skips the hand-made cluster, so Single proves that exactly one other
            // cluster was created.
            var linCluster = Assert.Single(ea.BusClusters, c => c != cluster);
            Assert.Equal(Lin + "_Cluster_1", linCluster.Name);
            Assert.Equal(Lin, linCluster.Protocol);
            var linChannel = Assert.Single(linCluster.Channels);
            Assert.Equal("Channel_1", linChannel.Name);
            Assert.Equal(Lin, linChannel.Protocol);
            Assert.Same(linChannel, lin1.ChannelReference.Value);
            Assert.Same(linChannel, lin2.ChannelReference.Value);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "unlink"))
            {
                // The pair service is fetched once and Disconnect is called twice on it.
                var pair = transaction.ServiceProvider.GetBusConnectorChannelServices(can1, channel);
                pair.Disconnect();
                pair.Disconnect();
                transaction.Commit();
            }

            Assert.False(can1.ChannelReference.HasValue);
            Assert.Same(can2, Assert.Single(channel.ConnectorReferences));
            // The second Disconnect leaves the link state as it is. Across the transaction only
            // one message is expected, with code 10.
            Assert.Equal(10, Assert.Single(host.Messages).MessageCode);
        }

        /// <summary>
        /// Unlinking happens as a side effect of removing a channel or a whole cluster. Undo must
        /// restore both the entities and the links.
        /// </summary>
        [Fact]
        public void RemovingALinkedChannelOrClusterUnlinksItsConnectors()
        {
            using var host = new Host();
            var (ea, can1, lin1, can2, lin2) = BuildApplication(host);
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "auto"))
            {
                // The automatic pass builds the CAN and LIN clusters that the rest of the test
                // reads through the connectors.
                transaction.ServiceProvider.GetExecutableApplicationServices().AutoConnectBusses(false);
                transaction.Commit();
            }

            // Both the channel and the cluster are reached through the connectors' references,
            // because the automatic pass created them.
            var canChannel = can1.ChannelReference.Value;
            var linCluster = lin1.ChannelReference.Value.Parent;
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "remove"))
            {
                // Only the CAN channel is removed; its cluster stays. The LIN cluster is removed
                // as a whole, including its channel.
                transaction.ServiceProvider.GetBusClusterServices(canChannel.Parent).RemoveBusChannel(canChannel);
                transaction.ServiceProvider.GetExecutableApplicationServices().RemoveBusCluster(linCluster);
                transaction.Commit();
            }

            // All four connectors lose their references, both through removing a channel and
            // through removing a cluster.
            Assert.All(new[] { can1, can2, lin1, lin2 }, c => Assert.False(c.ChannelReference.HasValue));
            Assert.Empty(canChannel.ConnectorReferences);

            // Undo puts the links back along with the channel and the cluster.
            host.ModelController.ServiceFactory.GetTransactionManager(ea).UndoLastTransaction();
            // Undo reverts the whole "remove" transaction as one step. The connectors point at the
            // same channel and cluster objects again.
            Assert.Same(canChannel, can2.ChannelReference.Value);
            Assert.Equal(2, canChannel.ConnectorReferences.Count);
            Assert.Same(linCluster, lin2.ChannelReference.Value.Parent);
        }

        /// <summary>
        /// A pair service obtained while both entities were in one application is used after the
        /// channel has moved to another application.
        /// </summary>
        [Fact]
        public void ACrossApplicationLinkIsRefused()
        {
            using var host = new Host();
            // Only the first CAN connector is needed; the other three are discarded.
            var (ea, can1, _, _, _) = BuildApplication(host);
            var other = host.ModelController.EntityFactory.CreateExecutableApplication();
            var cluster = host.ModelController.EntityFactory.CreateBusCluster();
            var channel = host.ModelController.EntityFactory.CreateBusChannel();
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "cluster"))
            {
                transaction.ServiceProvider.GetExecutableApplicationServices().AddBusCluster(cluster);
                transaction.ServiceProvider.GetBusClusterServices(cluster).AddBusChannel(channel);
                transaction.Commit();
            }

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "move"))
            {
                // Services got while both were in this application; then the cluster moves on.
                var pair = transaction.ServiceProvider.GetBusConnectorChannelServices(can1, channel);
                transaction.ServiceProvider.GetExecutableApplicationServices().RemoveBusCluster(cluster);
                // A second transaction on the other application is opened and committed while the
                // outer transaction is still open.
                using (var otherTransaction = host.ModelController.ServiceFactory.GetTransaction(other, true, "add"))
                {
                    otherTransaction.ServiceProvider.GetExecutableApplicationServices().AddBusCluster(cluster);
                    otherTransaction.Commit();
                }

                // The service obtained before the move is still called; the asserts after commit
                // show that no link results.
                pair.Connect();
                // Asking for the pair services now fails, because the connector and the channel
                // belong to different applications.
                Assert.Throws<NoServiceAvailableException>(() => transaction.ServiceProvider.GetBusConnectorChannelServices(can1, channel));
                transaction.Commit();
            }

            Assert.False(can1.ChannelReference.HasValue);
            Assert.Empty(channel.ConnectorReferences);
            // The whole sequence of messages is compared, so exactly these two codes in this order
            // are expected, and none from the earlier transactions.
            Assert.Equal(new[] { 29, 7 }, host.Messages.Select(m => m.MessageCode));
        }

        /// <summary>
        /// An application with two processes, each with a CAN connector (500 kBd) and a LIN connector.
        /// </summary>
        private static (IExecutableApplication, IBusConnector, IBusConnector, IBusConnector, IBusConnector) BuildApplication(Host host)
        {
            // Everything is built in one committed transaction, so each caller starts with a model
            // whose connectors have protocols and settings but no links.
            var factory = host.ModelController.EntityFactory;
            var ea = factory.CreateExecutableApplication();
            var connectors = new List<IBusConnector>();
            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "build"))
            {
                var provider = transaction.ServiceProvider;
                // Two passes give two processes; each pass adds one connector per protocol.
                for (int i = 0; i < 2; i++)
                {
                    var process = factory.CreateApplicationProcess();
                    provider.GetExecutableApplicationServices().AddApplicationProcess(process);
                    // The CAN settings use CAN20 mode, a null second argument and 500000 baud,
                    // which is equal in both processes. The LIN settings match those used in the
                    // connector test.
                    foreach (var (protocol, settings) in new (BusProtocol, IBusConnectorSettings)[]
                    {
                        (Can, host.ModelController.ImmutableFactory.CreateCanBusConnectorSettings(CanBusOperationMode.CAN20, null, 500000)),
                        (Lin, host.ModelController.ImmutableFactory.CreateLinBusConnectorSettings((LinBusOperationMode)0, 19200)),
                    })
                    {
                        var connector = factory.CreateBusConnector();
                        provider.GetApplicationProcessServices(process).AddBusConnector(connector);
                        provider.GetBusConnectorServices(connector).SetBusProtocol(protocol);
                        provider.GetBusConnectorServices(connector).SetBusConnectorSettings(settings);
                        connectors.Add(connector);
                    }
                }

                transaction.Commit();
            }

            // The indices follow insertion order: 0 and 1 come from the first process, 2 and 3
            // from the second.
            return (ea, connectors[0], connectors[1], connectors[2], connectors[3]);
        }
    }
}
