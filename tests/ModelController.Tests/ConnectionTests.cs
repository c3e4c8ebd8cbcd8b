/*
 * Covers signal connections between out-signals and in-signals, and the communication packages
 * that hold them, on a single executable application. The nested Model builds a shared fixture in
 * its constructor through one committed transaction. Each test then opens further transactions
 * with Model.Edit, drives the services for signal pairs, port pairs and packages, and checks
 * parents, references and message codes. The message codes come from the host, filtered through
 * Model.Messages. Several tests check that a refused call throws and changes nothing, while the
 * surrounding transaction still commits.
 */
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.TransactionManagement;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ConnectMovesAndDisconnectsOneSignalPair()
        {
            using var host = new Host();
            // Building the model already commits a transaction, so Messages below also covers
            // anything raised by the fixture.
            var m = new Model(host);
            var userPackage = host.ModelController.EntityFactory.CreateCommunicationPackage();

            ISignalConnection connection;
            using (var t = m.Edit())
            {
                // Connect returns the connection it created, which is kept for the identity checks
                // after commit.
                connection = t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Connect();
                t.ServiceProvider.GetExecutableApplicationServices().AddCommunicationPackage(userPackage);
                // Connecting an already connected pair a second time returns the existing
                // connection rather than a new one.
                Assert.Same(connection, t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Connect());
                t.Commit();
            }

            // No package was added for it, yet after the first connect the application has a
            // standard package, whose name and type are checked.
            var standard = m.Ea.StandardCommunicationPackage.Value;
            Assert.Equal("VEOS-STANDARD", standard.Name);
            Assert.Equal(CommunicationPackageType.Standard, standard.PackageType);
            Assert.Same(standard, connection.Parent);
            Assert.Same(m.OutSpeed, connection.OutSignalReference.Value);
            Assert.Same(connection, m.InSpeed.SignalConnectionReference.Value);
            Assert.Single(m.Messages(22));

            using (var t = m.Edit())
            {
                // MoveTo moves the connection out of the standard package into the user package.
                // The asserts show that the standard package is left empty.
                t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).MoveTo(userPackage);
                t.Commit();
            }

            Assert.Same(userPackage, connection.Parent);
            Assert.Same(connection, Assert.Single(userPackage.SignalConnections));
            Assert.Empty(standard.SignalConnections);

            using (var t = m.Edit())
            {
                // Disconnect is called twice on the same pair; the asserts below expect one
                // message with code 17 and no leftover references.
                t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Disconnect();
                t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Disconnect();
                t.Commit();
            }

            Assert.False(m.InSpeed.SignalConnectionReference.HasValue);
            Assert.Empty(m.OutSpeed.SignalConnectionReferences);
            Assert.Empty(userPackage.SignalConnections);
            Assert.Single(m.Messages(17));
        }

        /// <summary>
        /// In Model, Speed and Count exist in both ports with matching types, while the only
        /// out-signal Flag lives in the Echo port. So two connections are expected and Flag stays
        /// free.
        /// </summary>
        [Fact]
        public void BulkConnectJoinsFreeInSignalsToOutSignalsOfTheSameName()
        {
            using var host = new Host();
            var m = new Model(host);

            List<ISignalConnection> connections;
            using (var t = m.Edit())
            {
                // ToList enumerates the result while the transaction is still open.
                connections = t.ServiceProvider.GetSignalContainerConnectionServices(m.OutPort, m.InPort).Connect().ToList();
                t.Commit();
            }

            Assert.Equal(2, connections.Count);
            Assert.Same(m.OutSpeed, m.InSpeed.SignalConnectionReference.Value.OutSignalReference.Value);
            Assert.Same(m.OutCount, m.InCount.SignalConnectionReference.Value.OutSignalReference.Value);
            Assert.False(m.InFlag.SignalConnectionReference.HasValue);
            Assert.Equal(2, Assert.Single(m.Messages(35)).Parameters[2]);
            Assert.Equal(new object[] { "Out", "In", 3, 2, 1 }, Assert.Single(m.Messages(36)).Parameters);

            using (var t = m.Edit())
            {
                // Disconnect on the port pair removes both connections, and the standard package
                // is left empty.
                t.ServiceProvider.GetSignalContainerConnectionServices(m.OutPort, m.InPort).Disconnect(true);
                t.Commit();
            }

            Assert.All(new[] { m.InSpeed, m.InCount }, s => Assert.False(s.SignalConnectionReference.HasValue));
            Assert.Empty(m.Ea.StandardCommunicationPackage.Value.SignalConnections);
            Assert.Equal(new object[] { 2, "In" }, Assert.Single(m.Messages(37)).Parameters);
        }

        /// <summary>
        /// Within one transaction, a connection is created, moved into a user package and removed
        /// from that package. Removing the package itself is then refused.
        /// </summary>
        [Fact]
        public void CommunicationPackagesAreAddedSetAndEmptiedButUserPackagesNotRemoved()
        {
            using var host = new Host();
            var m = new Model(host);
            var package = host.ModelController.EntityFactory.CreateCommunicationPackage();

            using (var t = m.Edit())
            {
                var sp = t.ServiceProvider;
                sp.GetExecutableApplicationServices().AddCommunicationPackage(package);
                sp.GetCommunicationPackageServices(package).SetProtocol(CommunicationProtocol.ShipSimModel);
                var connection = sp.GetSignalConnectionServices(m.OutCount, m.InCount).Connect();
                sp.GetSignalConnectionServices(m.OutCount, m.InCount).MoveTo(package);
                // Removing the connection from its package also unlinks the in-signal, as the
                // assert after commit shows.
                sp.GetCommunicationPackageServices(package).RemoveSignalConnection(connection);
                // The refused removal leaves the package attached; the only message across fixture
                // and test is the single code 7 checked below.
                Assert.Throws<NoServiceAvailableException>(() => sp.GetExecutableApplicationServices().RemoveCommunicationPackage(package, true));
                t.Commit();
            }

            Assert.Same(m.Ea, package.Parent);
            Assert.Contains(package, m.Ea.CommunicationPackages);
            Assert.Equal(CommunicationProtocol.ShipSimModel, package.Protocol);
            Assert.Empty(package.SignalConnections);
            Assert.False(m.InCount.SignalConnectionReference.HasValue);
            Assert.Single(m.Messages(7));
        }

        /// <summary>
        /// Checks which package a new connection goes to. All steps run in one transaction, because
        /// the using declaration spans the whole method.
        /// </summary>
        [Fact]
        public void NewConnectionGoesToThePortsPackageElseStandardElseNewUserPackage()
        {
            using var host = new Host();
            var m = new Model(host);
            var userPackage = host.ModelController.EntityFactory.CreateCommunicationPackage();

            using var t = m.Edit();
            var sp = t.ServiceProvider;
            sp.GetExecutableApplicationServices().AddCommunicationPackage(userPackage);
            // With no connection in the port yet, the first connection goes to the standard
            // package, which is created on demand.
            var first = sp.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).Connect();
            var standard = m.Ea.StandardCommunicationPackage.Value;
            Assert.Same(standard, first.Parent);
            sp.GetSignalConnectionServices(m.OutSpeed, m.InSpeed).MoveTo(userPackage);

            // A sibling in the same port already has a connection: its package is taken.
            Assert.Same(userPackage, sp.GetSignalConnectionServices(m.OutCount, m.InCount).Connect().Parent);

            // A link inside one process where both the port's and the standard package have an
            // Invalid protocol gets a new user package with the ShipSimModel protocol.
            sp.GetCommunicationPackageServices(userPackage).SetProtocol(CommunicationProtocol.Invalid);
            sp.GetCommunicationPackageServices(standard).SetProtocol(CommunicationProtocol.Invalid);
            // Flag links the Echo port to the In port, and both belong to the Target process.
            var looped = sp.GetSignalConnectionServices(m.OutFlag, m.InFlag).Connect().Parent;
            Assert.NotSame(userPackage, looped);
            Assert.NotSame(standard, looped);
            Assert.Equal(CommunicationPackageType.User, looped.PackageType);
            Assert.Equal(CommunicationProtocol.ShipSimModel, looped.Protocol);
            // Three packages: the user package, the standard package and the newly created one.
            Assert.Equal(3, m.Ea.CommunicationPackages.Count);
            t.Commit();
        }

        /// <summary>
        /// Speed is a double and Count is an int, so the pair is refused when its services are
        /// requested.
        /// </summary>
        [Fact]
        public void PairOfDifferentTypesIsRefusedBeforeAnythingChanges()
        {
            using var host = new Host();
            var m = new Model(host);

            using (var t = m.Edit())
            {
                Assert.Throws<NoServiceAvailableException>(() => t.ServiceProvider.GetSignalConnectionServices(m.OutSpeed, m.InCount));
                t.Commit();
            }

            // Besides the single code-7 message, no package was created, so the standard package
            // is not made when the services are refused.
            Assert.Single(m.Messages(7));
            Assert.False(m.InCount.SignalConnectionReference.HasValue);
            Assert.Empty(m.Ea.CommunicationPackages);
        }

        [Fact]
        public void RenamingAUserPackageIsRefusedUnlessTheTrimmedNameIsUnchanged()
        {
            using var host = new Host();
            var m = new Model(host);
            var package = host.ModelController.EntityFactory.CreateCommunicationPackage();
            // The generated name is kept so that a padded form of it can be tried and the stored
            // name checked at the end.
            var name = package.Name;

            using (var t = m.Edit())
            {
                t.ServiceProvider.GetExecutableApplicationServices().AddCommunicationPackage(package);
                var services = t.ServiceProvider.GetCommunicationPackageServices(package);
                // A padded copy of the current name is accepted; the assert after commit expects
                // the stored name to stay unpadded.
                services.SetName(" " + name + " ");
                Assert.Throws<InvalidUserCommunicationPackageNameException>(() => services.SetName("Telemetry"));
                // The standard package's name is refused for a user package just like any other
                // new name.
                Assert.Throws<InvalidUserCommunicationPackageNameException>(() => services.SetName("VEOS-STANDARD"));
                t.Commit();
            }

            Assert.Equal(name, package.Name);
            // Each refused rename raises one code-19 message whose first parameter is the rejected
            // name, in call order.
            Assert.Equal(new[] { "Telemetry", "VEOS-STANDARD" }, m.Messages(19).Select(x => x.Parameters[0]));
        }

        /// <summary>
        /// Process "Source" with port "Out" (out-signals Speed: double, Count: int) and process
        /// "Target" with port "In" (in-signals Speed: double, Count: int, Flag: bool) and port "Echo"
        /// (out-signal Flag: bool). Out-signals get one element, as in-signals have.
        /// </summary>
        internal sealed class Model
        {
            /// <summary>
            /// Kept so that Edit and Messages can reach the model controller and the collected
            /// messages after construction.
            /// </summary>
            private readonly Host host;

            public Model(Host host)
            {
                this.host = host;
                var f = host.ModelController.EntityFactory;
                this.Ea = f.CreateExecutableApplication();
                IApplicationProcess source = f.CreateApplicationProcess(), target = f.CreateApplicationProcess();
                this.OutPort = f.CreatePort();
                this.InPort = f.CreatePort();
                var echoPort = f.CreatePort();
                // The constructor's own transaction is committed before any test uses the fixture.
                using var t = this.Edit();
                var sp = t.ServiceProvider;
                sp.GetExecutableApplicationServices().AddApplicationProcess(source);
                sp.GetExecutableApplicationServices().AddApplicationProcess(target);
                sp.GetApplicationProcessServices(source).AddPort(this.OutPort);
                sp.GetApplicationProcessServices(target).AddPort(this.InPort);
                sp.GetApplicationProcessServices(target).AddPort(echoPort);
                sp.GetPortServices(this.OutPort).SetName("Out");
                sp.GetPortServices(this.InPort).SetName("In");
                this.OutSpeed = AddOut(sp, this.OutPort, f.CreateOutSignal<double>(), "Speed");
                this.OutCount = AddOut(sp, this.OutPort, f.CreateOutSignal<int>(), "Count");
                // Flag is an out-signal of the Echo port, not of Out, so bulk connect between Out
                // and In cannot pair it.
                this.OutFlag = AddOut(sp, echoPort, f.CreateOutSignal<bool>(), "Flag");
                this.InSpeed = AddIn(sp, this.InPort, f.CreateInSignal<double>(), "Speed");
                this.InCount = AddIn(sp, this.InPort, f.CreateInSignal<int>(), "Count");
                this.InFlag = AddIn(sp, this.InPort, f.CreateInSignal<bool>(), "Flag");
                t.Commit();
            }

            public IExecutableApplication Ea { get; }

            public IPort OutPort { get; }

            public IPort InPort { get; }

            public IOutSignal OutSpeed { get; }

            public IOutSignal OutCount { get; }

            public IOutSignal OutFlag { get; }

            public IInSignal InSpeed { get; }

            public IInSignal InCount { get; }

            public IInSignal InFlag { get; }

            /// <summary>
            /// Each call opens a new transaction on the fixture's application; callers must dispose
            /// it and commit to keep changes.
            /// </summary>
            public ITransaction Edit() => this.host.ModelController.ServiceFactory.GetTransaction(this.Ea, true, "edit");

            /// <summary>
            /// ToList takes a snapshot, so later messages do not show up in a result already taken.
            /// </summary>
            public IEnumerable<VeosBaseMessage> Messages(int code) =>
                this.host.Messages.Where(x => x.MessageCode == code).ToList();

            /// <summary>
            /// Out-signals get one element, which matches the single element of in-signals.
            /// </summary>
            private static IOutSignal AddOut(Services.IServiceProvider sp, IPort port, IOutSignal signal, string name)
            {
                sp.GetPortServices(port).AddOutSignal(signal);
                sp.GetOutSignalServices(signal).SetName(name);
                sp.GetOutSignalServices(signal).SetNumberOfElements(1);
                return signal;
            }

            /// <summary>
            /// The generic constraint matches that of IInSignal&lt;T&gt;, so the typed in-signal
            /// from the factory can be passed without a cast.
            /// </summary>
            private static IInSignal AddIn<T>(Services.IServiceProvider sp, IPort port, IInSignal<T> signal, string name)
                where T : struct, IConvertible
            {
                sp.GetPortServices(port).AddInSignal(signal);
                sp.GetInSignalServices(signal).SetName(name);
                return signal;
            }
        }
    }
}
