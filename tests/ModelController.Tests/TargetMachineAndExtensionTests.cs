/*
 * Tests configuring a target machine and a simulator extension through their services in committed
 * transactions, and editing a signal's extension data through the dictionary and list services.
 * SmallFile writes a file into the host's temporary directory and wraps it in a file reference.
 * SignalWithExtensionData builds a process, a port and an in-signal with filled extension data,
 * committed in its own transaction. The tests check that passed objects are kept as the same
 * instances with their Parent set to the owner. They also check that updates on non-primitive or
 * out-of-range entries throw and log code 7.
 */
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class TargetMachineAndExtensionTests
    {
        [Fact]
        public void TargetMachineTakesCoresMemoryHypervisorSettingsFilesAndStepSize()
        {
            using var host = new Host();
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var tm = host.ModelController.EntityFactory.CreateTargetMachine();
            var files = host.ModelController.ImmutableFactory.CreateTargetMachineFileReferences(new[] { SmallFile(host, "machine.bin") });
            // The settings are built before the transaction and compared later both by identity
            // and by their byte content.
            var settings = host.ModelController.ImmutableFactory.CreateHypervisorConnectionSettings(ConnectionType.Ptp, new byte[] { 0x02, 0x00, 0x5E, 0x10 });

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "configure"))
            {
                // The machine is added to the application first, then configured through its own
                // services in the same transaction.
                transaction.ServiceProvider.GetExecutableApplicationServices().AddTargetMachine(tm);
                var services = transaction.ServiceProvider.GetTargetMachineServices(tm);
                services.SetNumberOfCpuCores(4);
                services.SetMemorySize(8192);
                services.SetHypervisorConnectionSettings(settings);
                services.SetTargetMachineFileReferences(files);
                services.SetStepSize(0.001);
                transaction.Commit();
            }

            Assert.Equal(4, tm.NumberOfCpuCores);
            Assert.Equal(8192u, tm.MemorySize);
            Assert.Equal(0.001, tm.StepSize);
            Assert.Same(settings, tm.HypervisorConnectionSettings);
            Assert.Equal(new byte[] { 0x02, 0x00, 0x5E, 0x10 }, tm.HypervisorConnectionSettings.MacRange);
            // The file references object is kept as passed and gets the machine as Parent. Its
            // single file also reports the machine as Parent, exists, and lies under the host's
            // temporary directory.
            Assert.Same(files, tm.FileReferences);
            Assert.Same(tm, files.Parent);
            var copy = Assert.Single(tm.FileReferences.MachineApplicationFiles);
            Assert.True(copy.Exists);
            Assert.Same(tm, copy.Parent);
            Assert.StartsWith(host.Environment.TemporaryDirectory.FullPath, copy.FullName);
        }

        [Fact]
        public void SimulatorExtensionTakesTypeFilesDataAndPortsAndItsStepSizeCanBeCleared()
        {
            using var host = new Host();
            var factory = host.ModelController.EntityFactory;
            var ea = factory.CreateExecutableApplication();
            var se = factory.CreateSimulatorExtension();
            var port = factory.CreatePort();
            var data = factory.CreateExtensionDataDictionary();
            var files = host.ModelController.ImmutableFactory.CreateSimExtFileReferences(new[] { SmallFile(host, "resource.bin") });

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "configure"))
            {
                transaction.ServiceProvider.GetExecutableApplicationServices().AddSimulatorExtension(se);
                var services = transaction.ServiceProvider.GetSimExtServices(se);
                // A step size is set here so that the second transaction can show that null clears
                // it.
                services.SetStepSize(0.01);
                services.SetExtensionType("FMU");
                services.SetSimExtFileReferences(files);
                services.SetExtensionData(data);
                services.AddPort(port);
                transaction.Commit();
            }

            Assert.Equal(0.01, se.StepSize);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "clear step size"))
            {
                // Passing null in a separate transaction clears the step size, while the rest of
                // the configuration stays.
                transaction.ServiceProvider.GetSimExtServices(se).SetStepSize(null);
                transaction.Commit();
            }

            Assert.Null(se.StepSize);
            Assert.Equal("FMU", se.ExtensionType);
            Assert.Same(files, se.FileReferences);
            Assert.True(Assert.Single(se.FileReferences.ResourceFiles).Exists);
            Assert.Same(data, se.ExtensionData.Value);
            Assert.Same(se, data.Parent);
            Assert.Same(port, Assert.Single(se.Ports));
            // The metadata's creation time is expected to carry the UTC kind.
            Assert.Equal(DateTimeKind.Utc, se.MetaData.ModelCreationDateTimeUtc.Kind);
        }

        [Fact]
        public void ExtensionDataOfSignalIsEditedThroughDictionaryAndListServices()
        {
            using var host = new Host();
            var (ea, signal, data, list) = SignalWithExtensionData(host);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "edit"))
            {
                var dictionary = transaction.ServiceProvider.GetExtensionDataDictionaryServices(data);
                // Trace: the number 1 becomes 5 and the text key goes. The list goes from [a] to
                // [a, b], then to [A, b], and removing index 1 leaves [A].
                dictionary.UpdatePrimitiveValue("number", 5);
                dictionary.RemoveExtensionProperty("text");
                var items = transaction.ServiceProvider.GetExtensionDataListServices(list);
                items.AddExtensionProperty("b");
                items.UpdatePrimitiveValue(0, "A");
                items.RemoveExtensionProperty(1);
                transaction.Commit();
            }

            Assert.Same(data, signal.ExtensionData.Value);
            // The keys are sorted before comparing, since the dictionary's order is not relied on.
            Assert.Equal(new[] { "list", "number" }, data.Values.Keys.OrderBy(k => k));
            Assert.Equal(5, ((IExtensionPrimitive)data.Values["number"]).Value);
            Assert.Same(list, data.Values["list"]);
            // The list nested in the dictionary reports the signal, not the dictionary, as its
            // Parent.
            Assert.Same(signal, list.Parent);
            Assert.Equal("A", ((IExtensionPrimitive)Assert.Single(list.Values)).Value);
        }

        [Fact]
        public void UpdatingANonPrimitiveOrMissingElementIsRefused()
        {
            using var host = new Host();
            var (ea, _, data, list) = SignalWithExtensionData(host);

            using (var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "refused"))
            {
                var dictionary = transaction.ServiceProvider.GetExtensionDataDictionaryServices(data);
                var items = transaction.ServiceProvider.GetExtensionDataListServices(list);
                // A nested list is appended at index 1, so the list holds a primitive at index 0
                // and a non-primitive at index 1.
                items.AddExtensionProperty(host.ModelController.EntityFactory.CreateExtensionDataList());
                // Clearing the messages leaves only the refusals below to be counted.
                host.Messages.Clear();

                // Four refusals: the dictionary key holding a list, index 1 holding the nested
                // list, index 2 past the end, and index -1.
                Assert.Throws<NoServiceAvailableException>(() => dictionary.UpdatePrimitiveValue("list", 1));
                Assert.Throws<NoServiceAvailableException>(() => items.UpdatePrimitiveValue(1, 1));
                Assert.Throws<NoServiceAvailableException>(() => items.UpdatePrimitiveValue(2, 1));
                Assert.Throws<NoServiceAvailableException>(() => items.UpdatePrimitiveValue(-1, 1));
                Assert.Equal(new[] { 7, 7, 7, 7 }, host.Messages.Select(m => (int)m.MessageCode));

                // An unknown key is passed over without a refusal.
                dictionary.UpdatePrimitiveValue("missing", 1);
                Assert.Equal(4, host.Messages.Count);
                // The unknown key is not added either.
                Assert.False(data.Values.ContainsKey("missing"));
            }

            // The transaction was disposed without Commit, and the list is back to its single "a",
            // so the nested list added above is not kept.
            Assert.Same(list, data.Values["list"]);
            Assert.Equal("a", ((IExtensionPrimitive)Assert.Single(list.Values)).Value);
        }

        private static IFileReference SmallFile(Host host, string name)
        {
            // The content is fixed; the reference is created with the sub-path "files".
            var path = Path.Combine(host.Environment.TemporaryDirectory.FullPath, name);
            File.WriteAllText(path, "content");
            return host.ModelController.ImmutableFactory.CreateFileReference(path, new[] { "files" });
        }

        /// <summary>
        /// An in-signal of a process whose extension data holds a number, a string and a list with one string.
        /// </summary>
        private static (IExecutableApplication, IInSignal<double>, IExtensionDataDictionary, IExtensionDataList) SignalWithExtensionData(Host host)
        {
            var factory = host.ModelController.EntityFactory;
            var ea = factory.CreateExecutableApplication();
            var process = factory.CreateApplicationProcess();
            var port = factory.CreatePort();
            var signal = factory.CreateInSignal<double>();
            var data = factory.CreateExtensionDataDictionary();
            var list = factory.CreateExtensionDataList();

            // All building steps share one transaction, committed before returning so the tests
            // start with the data in place.
            using var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "build");
            var provider = transaction.ServiceProvider;
            provider.GetExecutableApplicationServices().AddApplicationProcess(process);
            provider.GetApplicationProcessServices(process).AddPort(port);
            provider.GetPortServices(port).AddInSignal(signal);
            provider.GetInSignalServices(signal).SetExtensionData(data);
            var dictionary = provider.GetExtensionDataDictionaryServices(data);
            dictionary.SetExtensionProperty("number", 1);
            dictionary.SetExtensionProperty("text", "x");
            dictionary.SetExtensionProperty("list", list);
            provider.GetExtensionDataListServices(list).AddExtensionProperty("a");
            transaction.Commit();
            return (ea, signal, data, list);
        }
    }
}
