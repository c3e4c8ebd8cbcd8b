/*
 * Tests the model controller's transactions, undo and redo history, and change notifications. Each
 * test builds an executable application from a Host and changes it through Host.Edit, mostly via
 * the AddProcess and Rename helpers. It then checks the resulting model, the transaction manager's
 * stacks, the messages the host collected, and the batches a Listener recorded. Listener turns
 * each committed step into a tuple shaped like Step's, so expected and recorded steps compare by
 * value.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.NotificationManagement;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class TransactionTests
    {
        [Fact]
        public void CommittedTransactionKeepsItsChangeAndUncommittedOneIsRolledBack()
        {
            // Disposing the host at the end of each test keeps every test independent of the
            // others.
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();

            var kept = AddProcess(host, ea, "kept");
            // The second edit passes commit false, so it must leave neither a process nor an undo
            // entry behind.
            AddProcess(host, ea, "dropped", commit: false);

            // Assert.Single returns the only element, and Assert.Same then checks it is the very
            // instance AddProcess created.
            Assert.Same(kept, Assert.Single(ea.ApplicationProcesses));
            Assert.Same(ea, kept.Parent);
            Assert.Equal(new[] { "kept" }, host.ModelController.ServiceFactory.GetTransactionManager(ea).GetUndoStackDescriptions());
        }

        [Fact]
        public void UndoAndRedoWalkTheHistoryAndTheListenerSeesEachStep()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            // A level filter of -1 on ISimulationObject makes this listener record every step of
            // every committed transaction.
            var listener = new Listener(typeof(ISimulationObject), -1);
            host.ModelController.ServiceFactory.GetNotificationProvider(ea).Subscribe(listener);
            var manager = host.ModelController.ServiceFactory.GetTransactionManager(ea);

            var first = AddProcess(host, ea, "add 1");
            var second = AddProcess(host, ea, "add 2");
            AddProcess(host, ea, "rolled back", commit: false);
            Assert.Equal(new[] { first, second }, ea.ApplicationProcesses);
            // Descriptions come newest first, and the rolled-back edit adds no entry.
            Assert.Equal(new[] { "add 2", "add 1" }, manager.GetUndoStackDescriptions());

            manager.UndoLastTransaction();
            Assert.Same(first, Assert.Single(ea.ApplicationProcesses));
            manager.UndoLastTransaction();
            Assert.Empty(ea.ApplicationProcesses);
            Assert.True(manager.IsUndoStackEmpty());
            // The redo stack also lists its most recently pushed entry first, so after undoing
            // "add 2" and then "add 1" it reads add 1, add 2.
            Assert.Equal(new[] { "add 1", "add 2" }, manager.GetRedoStackDescriptions());

            manager.RedoLastTransaction();
            Assert.Same(first, Assert.Single(ea.ApplicationProcesses));
            Assert.Equal(new[] { "add 1" }, manager.GetUndoStackDescriptions());
            Assert.Equal(new[] { "add 2" }, manager.GetRedoStackDescriptions());

            // In this test and the hidden-transaction test, the expected count of code 38 messages
            // equals the number of UndoLastTransaction plus RedoLastTransaction calls made.
            Assert.Equal(3, host.Messages.Count(m => m.MessageCode == 38));
            // Each undo or redo reaches the listener as its own one-step call, which is why
            // Assert.Single unwraps each call. Undo turns an Add into a Remove, newest first, and
            // the rolled-back edit contributes no call.
            Assert.Equal(
                new[]
                {
                    Step(ChangeTypesEnum.Add, first, ea),
                    Step(ChangeTypesEnum.Add, second, ea),
                    Step(ChangeTypesEnum.Remove, second, ea),
                    Step(ChangeTypesEnum.Remove, first, ea),
                    Step(ChangeTypesEnum.Add, first, ea),
                },
                listener.Calls.Select(c => Assert.Single(c)));
        }

        [Fact]
        public void ListenerGetsChangesUntilUnsubscribedAndCannotUnsubscribeTwice()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var process = AddProcess(host, ea, "add");
            var provider = host.ModelController.ServiceFactory.GetNotificationProvider(ea);
            var listener = new Listener(typeof(IApplicationProcess), 0);
            var other = new Listener(typeof(IApplicationProcess), 0);
            // The listener unsubscribes from inside its own callback, so only the first rename
            // reaches it, while the other listener receives both.
            listener.AfterCall = () => provider.Unsubscribe(listener);

            provider.Subscribe(listener);
            provider.Subscribe(other);
            Rename(host, ea, process, "first");
            Rename(host, ea, process, "second");

            Assert.Equal(Step(ChangeTypesEnum.Change, process, ea), Assert.Single(Assert.Single(listener.Calls)));
            Assert.Equal(2, other.Calls.Count);
            // Unsubscribing a listener that is no longer subscribed throws.
            Assert.Throws<ModelControllerException>(() => provider.Unsubscribe(listener));
        }

        [Fact]
        public void DestroyDeletesWorkingFoldersAndRefusesLaterTransactions()
        {
            using var host = new Host();
            var entities = host.ModelController.EntityFactory;
            var immutables = host.ModelController.ImmutableFactory;
            // The referenced file lives in the host's temporary directory, which is also where the
            // working folders are expected under VEOSDataModelDirectory.
            var temp = host.Environment.TemporaryDirectory.FullPath;
            var file = Path.Combine(temp, "app.hex");
            File.WriteAllText(file, "download");
            var ea = entities.CreateExecutableApplication();
            var process = entities.CreateApplicationProcess();
            var machine = entities.CreateTargetMachine();

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "build"))
            {
                var services = transaction.ServiceProvider;
                services.GetExecutableApplicationServices().AddApplicationProcess(process);
                services.GetExecutableApplicationServices().AddTargetMachine(machine);
                // The process and the target machine each reference the same source file.
                services.GetApplicationProcessServices(process).SetFileReferences(
                    immutables.CreateApplicationProcessFileReferences(immutables.CreateFileReference(file, new[] { "bin" })));
                services.GetTargetMachineServices(machine).SetTargetMachineFileReferences(
                    immutables.CreateTargetMachineFileReferences(new[] { immutables.CreateFileReference(file, new[] { "tm" }) }));
                transaction.Commit();
            }

            var workingFolders = Path.Combine(temp, "VEOSDataModelDirectory");
            // The commit is expected to have created exactly two working folders.
            Assert.Equal(2, Directory.GetDirectories(workingFolders).Length);

            entities.DestroyExecutableApplication(ea);

            // Destroying the application removes the working folders but keeps the referenced
            // source file, and any later transaction request on it throws.
            Assert.Empty(Directory.GetDirectories(workingFolders));
            Assert.True(File.Exists(file));
            Assert.Throws<ModelControllerException>(() => host.ModelController.ServiceFactory.GetTransaction(ea, true, "late"));
        }

        [Fact]
        public void SecondTransactionOnSameThreadThrowsAndLeavesTheFirstUsable()
        {
            using var host = new Host();
            var factory = host.ModelController.ServiceFactory;
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var process = host.ModelController.EntityFactory.CreateApplicationProcess();

            using (var first = factory.GetTransaction(ea, true, "first"))
            {
                // The refused second request must not disturb the first transaction, which still
                // adds the process and commits afterwards.
                Assert.Throws<TransactionWrongUsageException>(() => factory.GetTransaction(ea, true, "second"));
                first.ServiceProvider.GetExecutableApplicationServices().AddApplicationProcess(process);
                first.Commit();
            }

            // The refused transaction released its lock: another thread can open one now.
            Assert.True(Task.Run(() => factory.GetTransaction(ea, true, "other thread").Dispose()).Wait(5000));
            // The five-second wait fails the assertion instead of hanging if a lock were still
            // held.
            Assert.Same(process, Assert.Single(ea.ApplicationProcesses));
        }

        [Fact]
        public void HiddenTransactionsGoWithTheNextVisibleOneAndStacksKeepTwentyEntries()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var manager = host.ModelController.ServiceFactory.GetTransactionManager(ea);

            AddProcess(host, ea, "visible");
            AddProcess(host, ea, "hidden", hidden: true);
            // Without the flag, hidden entries are left out of the description list; with true
            // they appear in order, newest first.
            Assert.Equal(new[] { "visible" }, manager.GetUndoStackDescriptions());
            Assert.Equal(new[] { "hidden", "visible" }, manager.GetUndoStackDescriptions(true));

            // One plain undo removes both processes: the hidden entry is undone together with the
            // visible one below it, and redo likewise restores both.
            manager.UndoLastTransaction();
            Assert.Empty(ea.ApplicationProcesses);
            Assert.True(manager.IsUndoStackEmpty(true));
            manager.RedoLastTransaction();
            Assert.Equal(2, ea.ApplicationProcesses.Count());
            Assert.True(manager.IsRedoStackEmpty(true));
            Assert.Equal(2, host.Messages.Count(m => m.MessageCode == 38));

            // Before the loop the stack holds the visible and hidden entries. Twenty more adds
            // would make 22, so keeping twenty drops the two oldest and leaves "add 0" as the
            // last, oldest entry.
            for (var i = 0; i < 20; i++)
            {
                AddProcess(host, ea, "add " + i);
            }

            Assert.Equal(20, manager.GetUndoStackDescriptions(true).Length);
            Assert.Equal("add 0", manager.GetUndoStackDescriptions().Last());
        }

        [Fact]
        public void ListenerGetsEachStepOnceWhenOneObjectChangesTwiceInATransaction()
        {
            using var host = new Host();
            // ConnectionTests.Model provides the application and the OutSpeed and InSpeed objects
            // used below.
            var m = new ConnectionTests.Model(host);
            var userPackage = host.ModelController.EntityFactory.CreateCommunicationPackage();
            // The package is added before the listener subscribes, so that edit does not appear
            // among the recorded calls.
            host.Edit(m.Ea, "package", services => services.GetExecutableApplicationServices().AddCommunicationPackage(userPackage));
            var listener = new Listener(typeof(ISimulationObject), -1);
            host.ModelController.ServiceFactory.GetNotificationProvider(m.Ea).Subscribe(listener);

            ISignalConnection connection = null;
            // Connecting and moving the same connection inside one transaction must give the
            // listener a single call with no duplicate steps. That call holds exactly one Add for
            // the connection, and it carries the package as its parent.
            host.Edit(m.Ea, "connect and move", services =>
            {
                connection = services.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Connect();
                services.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).MoveTo(userPackage);
            });

            Assert.Same(userPackage, connection.Parent);
            var steps = Assert.Single(listener.Calls);
            Assert.Equal(steps.Distinct().Count(), steps.Count);
            // Item1 is the change type and Item2 the affected object, in the order Step builds its
            // tuples.
            Assert.Single(steps, s => s.Item2 == connection && s.Item1 == ChangeTypesEnum.Add);
            Assert.Contains(Step(ChangeTypesEnum.Add, connection, userPackage), steps);
        }

        [Fact]
        public void ExplicitUndoReachesAHiddenEntryThatPlainUndoLeaves()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var manager = host.ModelController.ServiceFactory.GetTransactionManager(ea);
            AddProcess(host, ea, "hidden", hidden: true);

            // A plain undo leaves a stack holding only a hidden entry untouched; passing true
            // undoes that entry and moves it to the redo stack.
            manager.UndoLastTransaction();
            Assert.Single(ea.ApplicationProcesses);
            manager.UndoLastTransaction(true);
            Assert.Empty(ea.ApplicationProcesses);
            Assert.Equal(new[] { "hidden" }, manager.GetRedoStackDescriptions(true));
        }

        [Fact]
        public void ListenerFiltersSelectEntityKindAndLevelAndRejectLevelsBelowMinusOne()
        {
            using var host = new Host();
            var entities = host.ModelController.EntityFactory;
            var ea = entities.CreateExecutableApplication();
            var process = entities.CreateApplicationProcess();
            var connector = entities.CreateBusConnector();
            var cluster = entities.CreateBusCluster();
            var channel = entities.CreateBusChannel();
            // All four objects are attached in one edit before any listener subscribes, so the
            // build steps are not recorded.
            host.Edit(ea, "build", services =>
            {
                services.GetExecutableApplicationServices().AddApplicationProcess(process);
                services.GetExecutableApplicationServices().AddBusCluster(cluster);
                services.GetApplicationProcessServices(process).AddBusConnector(connector);
                services.GetBusClusterServices(cluster).AddBusChannel(channel);
            });
            var provider = host.ModelController.ServiceFactory.GetNotificationProvider(ea);
            var connectorOnly = new Listener(typeof(IBusConnector), 0);
            var connectorAllLevels = new Listener(typeof(IBusConnector), -1);
            var channelOnly = new Listener(typeof(IBusChannel), 0);
            provider.Subscribe(connectorOnly);
            provider.Subscribe(connectorAllLevels);
            provider.Subscribe(channelOnly);

            host.Edit(ea, "connect", services => services.GetBusConnectorChannelServices(connector, channel).Connect());

            Assert.Same(channel, connector.ChannelReference.Value);
            // Connecting changes both the connector, whose parent is the process, and the channel,
            // whose parent is the cluster.
            var connectorStep = Step(ChangeTypesEnum.Change, connector, process);
            var channelStep = Step(ChangeTypesEnum.Change, channel, cluster);
            Assert.Equal(new[] { connectorStep }, Assert.Single(connectorOnly.Calls));
            // The -1 filter also delivers the channel step, which the level 0 connector listener
            // does not receive.
            Assert.Equal(new[] { connectorStep, channelStep }, Assert.Single(connectorAllLevels.Calls));
            Assert.Equal(new[] { channelStep }, Assert.Single(channelOnly.Calls));

            // Subscribing with level -2 succeeds. The failure appears only when the next commit
            // delivers steps: Edit rethrows InvalidStepLevelException and the host records a code
            // 11 message.
            provider.Subscribe(new Listener(typeof(IBusConnector), -2));
            Assert.Throws<InvalidStepLevelException>(
                () => host.Edit(ea, "disconnect", services => services.GetBusConnectorChannelServices(connector, channel).Disconnect()));
            Assert.Contains(host.Messages, m => m.MessageCode == 11);
        }

        /// <summary>
        /// Each call creates a fresh process, so the returned instance lets tests check identity.
        /// With commit false, the process never joins the application.
        /// </summary>
        private static IApplicationProcess AddProcess(Host host, IExecutableApplication ea, string description, bool commit = true, bool hidden = false)
        {
            var process = host.ModelController.EntityFactory.CreateApplicationProcess();
            host.Edit(ea, description, services => services.GetExecutableApplicationServices().AddApplicationProcess(process), commit, hidden);
            return process;
        }

        private static void Rename(Host host, IExecutableApplication ea, IApplicationProcess process, string name)
        {
            host.Edit(ea, "rename", services => services.GetApplicationProcessServices(process).SetName(name));
        }

        /// <summary>
        /// A value tuple is used so steps compare by value inside Assert.Equal and Contains. The
        /// field order matches the projection in OnTransactionCommitted.
        /// </summary>
        private static (ChangeTypesEnum, ISimulationObject, ISimulationEntity) Step(ChangeTypesEnum type, ISimulationObject affected, ISimulationEntity parent)
        {
            return (type, affected, parent);
        }

        /// <summary>
        /// Records every batch of steps it receives and exposes the filters it was built with.
        /// </summary>
        private sealed class Listener(Type entityKindFilter, int levelFilter) : ITransactionListener
        {
            public Type EntityKindFilter { get; } = entityKindFilter;

            public int LevelFilter { get; } = levelFilter;

            /// <summary>
            /// Holds one inner list per OnTransactionCommitted call, in the order the calls
            /// arrived.
            /// </summary>
            public List<List<(ChangeTypesEnum, ISimulationObject, ISimulationEntity)>> Calls { get; } = new();

            /// <summary>
            /// Runs after the current call is recorded, so a listener that unsubscribes here still
            /// keeps that call.
            /// </summary>
            public Action? AfterCall { get; set; }

            public void OnTransactionCommitted(IEnumerable<IExecutedTransactionStep> executedSteps)
            {
                // ToList copies the projected steps immediately, so later assertions see the steps
                // as they were at this call.
                this.Calls.Add(executedSteps.Select(s => Step(s.ChangeType, s.AffectedObject, s.AffectedParent)).ToList());
                this.AfterCall?.Invoke();
            }
        }
    }
}
