/*
 * Tests how ports, port groups, signals and signal groups are attached to and detached from an
 * application process, a port group, a simulator extension and a port, through the provider's
 * services run via host.Edit. Each test starts with AddProcess, which gives an executable
 * application holding one process. The tests then edit the tree and read back the Parent and
 * ParentProcess links, the signal properties and the initial values. Unknown or repeated ids are
 * expected to be reported as host messages with code 4 while the model stays unchanged. One undo
 * is expected to restore groups that were removed in a single edit.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class PortTreeTests
    {
        [Fact]
        public void PortsAndPortGroupsAreAddedAndRemovedOnProcessExtensionAndGroup()
        {
            using var host = new Host();
            // AddProcess uses an edit of its own, so the process is already in place here.
            var (ea, process) = AddProcess(host);
            var factory = host.ModelController.EntityFactory;
            IPort port = factory.CreatePort(), groupPort = factory.CreatePort(), extensionPort = factory.CreatePort();
            IPortGroup group = factory.CreatePortGroup(), nestedGroup = factory.CreatePortGroup();
            ISimulatorExtension extension = factory.CreateSimulatorExtension();

            // All six additions share one edit; the extension is added to the application before
            // its port is attached through the extension's services.
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                sp.GetApplicationProcessServices(process).AddPortGroup(group);
                sp.GetPortGroupServices(group).AddPort(groupPort);
                sp.GetPortGroupServices(group).AddPortGroup(nestedGroup);
                sp.GetExecutableApplicationServices().AddSimulatorExtension(extension);
                sp.GetSimExtServices(extension).AddPort(extensionPort);
            });

            Assert.Same(port, Assert.Single(process.Ports));
            Assert.Same(group, Assert.Single(process.PortGroups));
            Assert.Same(groupPort, Assert.Single(group.Ports));
            Assert.Same(nestedGroup, Assert.Single(group.PortGroups));
            // Parent is the direct container, here the group, while ParentProcess reaches the
            // owning process through it; a port on the extension reports the extension itself as
            // its ParentProcess.
            Assert.Same(group, groupPort.Parent);
            Assert.Same(process, groupPort.ParentProcess);
            Assert.Same(process, nestedGroup.ParentProcess);
            Assert.Same(extension, extensionPort.ParentProcess);

            host.Edit(ea, "edit", sp =>
            {
                // Only the port and the nested group are removed; the group with its port, and the
                // extension with its port, stay.
                sp.GetApplicationProcessServices(process).RemovePort(port);
                sp.GetPortGroupServices(group).RemovePortGroup(nestedGroup);
            });

            Assert.Empty(process.Ports);
            Assert.Empty(group.PortGroups);
            // Removal clears the upward link as well, not only the container's list.
            Assert.Null(port.Parent);
            Assert.Null(nestedGroup.ParentProcess);
            // No host message means none of these calls was refused.
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void SignalsAndSignalGroupsAreAddedToPortsAndGroupsAndRemoved()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var factory = host.ModelController.EntityFactory;
            IPort port = factory.CreatePort();
            ISignalGroup group = factory.CreateSignalGroup(), nestedGroup = factory.CreateSignalGroup();
            var intSignal = factory.CreateInSignal<int>();
            var doubleSignal = factory.CreateInSignal<double>();
            var outSignal = factory.CreateOutSignal<int>();
            var binarySignal = factory.CreateBinaryInSignal();

            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                var portServices = sp.GetPortServices(port);
                // One port services object is reused for several additions within the same edit.
                portServices.AddInSignal(intSignal);
                portServices.AddOutSignal(outSignal);
                portServices.AddSignalGroup(group);
                sp.GetSignalGroupServices(group).AddSignalGroup(nestedGroup);
                sp.GetSignalGroupServices(group).AddInSignal(doubleSignal);
                sp.GetSignalGroupServices(nestedGroup).AddInSignal(binarySignal);
            });

            Assert.Same(intSignal, Assert.Single(port.InSignals));
            Assert.Same(outSignal, Assert.Single(port.OutSignals));
            Assert.Same(nestedGroup, Assert.Single(group.SignalGroups));
            Assert.Same(group, nestedGroup.Parent);
            Assert.Same(process, nestedGroup.ParentProcess);
            // The expected order is the port's own in-signal, then the nested group's binary
            // signal, then the group's double signal. The double signal was added to the group
            // before the binary one went into the nested group, so the nested group comes before
            // the group's own signals.
            Assert.Equal(new IInSignal[] { intSignal, binarySignal, doubleSignal }, port.GetInSignalsRecursively());

            host.Edit(ea, "edit", sp =>
            {
                // Only the port's direct signals are removed; its groups and their signals remain.
                sp.GetPortServices(port).RemoveInSignal(intSignal);
                sp.GetPortServices(port).RemoveOutSignal(outSignal);
            });

            Assert.Empty(port.InSignals);
            Assert.Empty(port.OutSignals);
            Assert.Null(outSignal.Parent);
            Assert.Empty(host.Messages);
        }

        [Fact]
        public void SignalPropertiesAndInitialValuesAreSet()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var factory = host.ModelController.EntityFactory;
            IPort port = factory.CreatePort();
            var signal = factory.CreateInSignal<double>();
            var outSignal = factory.CreateOutSignal<int>();
            var binarySignal = factory.CreateBinaryInSignal();
            var extensionData = factory.CreateExtensionDataDictionary();
            // The signals are attached in one edit and configured in a second, so the setters act
            // on entities already in the tree.
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                sp.GetPortServices(port).AddInSignal(signal);
                sp.GetPortServices(port).AddOutSignal(outSignal);
                sp.GetPortServices(port).AddInSignal(binarySignal);
            });

            host.Edit(ea, "edit", sp =>
            {
                var services = sp.GetInSignalServices(signal);
                // The enum values are given as casts of plain integers; the asserts only compare
                // them back.
                services.SetTransmissionType((ApplicationPortTransmissionType)1);
                services.SetIsVectorial(true);
                services.SetOrigin("model");
                services.SetShortElementPath("a/b");
                services.SetDescription("speed");
                services.SetUnit("m/s");
                // The element count is set before the initial values in the same edit, so the
                // three values given below are cut to two.
                services.SetNumberOfElements(2);
                services.SetAccessIndex(1);
                services.SetFunctionModuleId("fm");
                services.SetPeriodicState((PeriodicState)1);
                services.SetSamplingInterval(0.01);
                services.SetExtensionData(extensionData);
                services.SetInitialValues(new[] { 1.5, 2.5, 3.5 });
                sp.GetOutSignalServices(outSignal).SetIsVariableSize(true);
                sp.GetBinaryInSignalServices(binarySignal).SetMimeType("image/png");
            });

            Assert.Equal((ApplicationPortTransmissionType)1, signal.TransmissionType);
            Assert.True(signal.IsVectorial);
            Assert.Equal(("model", "a/b", "speed", "m/s", "fm"), (signal.Origin, signal.ShortElementPath, signal.Description, signal.Unit, signal.FunctionModuleId));
            // Both are unsigned counts, hence the u suffixes.
            Assert.Equal((2u, 1u), (signal.NumberOfElements, signal.AccessIndex));
            Assert.Equal((PeriodicState)1, signal.PeriodicState);
            Assert.Equal(0.01, signal.SamplingInterval);
            Assert.Same(extensionData, signal.ExtensionData.Value);
            // Attaching the dictionary sets its Parent to the signal.
            Assert.Same(signal, extensionData.Parent);
            Assert.Equal(new[] { 1.5, 2.5 }, signal.InitialValues);
            Assert.True(outSignal.IsVariableSize);
            Assert.Equal("image/png", binarySignal.MimeType);

            // ResetSamplingInterval clears the value rather than setting a number, so
            // SamplingInterval reads null.
            host.Edit(ea, "edit", sp => sp.GetInSignalServices(signal).ResetSamplingInterval());
            Assert.Null(signal.SamplingInterval);
        }

        [Fact]
        public void DuplicateOrUnknownIdsAreOnlyReportedWithCode4()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var factory = host.ModelController.EntityFactory;
            IPort port = factory.CreatePort();
            ISignalGroup group = factory.CreateSignalGroup();
            var signal = factory.CreateInSignal<int>();
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                sp.GetPortServices(port).AddInSignal(signal);
                sp.GetPortServices(port).AddSignalGroup(group);
            });

            host.Edit(ea, "edit", sp =>
            {
                // Each of the five calls is a clash or a miss. Three build a new port, signal or
                // signal group with an existing Id, and two remove a fresh port group or
                // out-signal that was never added.
                sp.GetApplicationProcessServices(process).AddPort(factory.CreatePort(port.Id));
                sp.GetApplicationProcessServices(process).RemovePortGroup(factory.CreatePortGroup());
                sp.GetPortServices(port).AddInSignal(factory.CreateInSignal<int>(signal.Id));
                sp.GetPortServices(port).AddSignalGroup(factory.CreateSignalGroup(group.Id));
                sp.GetPortServices(port).RemoveOutSignal(factory.CreateOutSignal<int>());
            });

            // All five calls ran inside one delegate and produced five messages, so none of them
            // threw.
            Assert.Equal(5, host.Messages.Count);
            Assert.All(host.Messages, m => Assert.Equal(4, m.MessageCode));
            // The fourth message belongs to the repeated signal group and names its id as a string
            // together with the collection it clashed in.
            Assert.Equal(new object[] { group.Id.ToString(), "ISignalContainer.SignalGroups" }, host.Messages[3].Parameters);
            // The originals remain as the same instances; the entities with equal ids were not
            // added.
            Assert.Same(port, Assert.Single(process.Ports));
            Assert.Same(signal, Assert.Single(port.InSignals));
            Assert.Same(group, Assert.Single(port.SignalGroups));
        }

        [Fact]
        public void InitialValuesFollowTheNumberOfElements()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            IPort port = host.ModelController.EntityFactory.CreatePort();
            var signal = host.ModelController.EntityFactory.CreateInSignal<int>();
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                sp.GetPortServices(port).AddInSignal(signal);
            });

            // Trace for a fixed-size signal: raising the count to 3 fills zeros, a single value 7
            // is padded to [7,0,0], and lowering the count to 2 cuts the tail to [7,0].
            host.Edit(ea, "edit", sp => sp.GetInSignalServices(signal).SetNumberOfElements(3));
            Assert.Equal(new[] { 0, 0, 0 }, signal.InitialValues);
            host.Edit(ea, "edit", sp => sp.GetInSignalServices(signal).SetInitialValues(new[] { 7 }));
            Assert.Equal(new[] { 7, 0, 0 }, signal.InitialValues);
            host.Edit(ea, "edit", sp => sp.GetInSignalServices(signal).SetNumberOfElements(2));
            Assert.Equal(new[] { 7, 0 }, signal.InitialValues);

            host.Edit(ea, "edit", sp =>
            {
                // Variable size is switched on before the values are set within this edit.
                sp.GetInSignalServices(signal).SetIsVariableSize(true);
                sp.GetInSignalServices(signal).SetInitialValues(new[] { 4 });
            });
            // A variable-size signal keeps fewer values than the element count without padding,
            // yet three values are still cut to the count of 2.
            Assert.Equal(new[] { 4 }, signal.InitialValues);
            host.Edit(ea, "edit", sp => sp.GetInSignalServices(signal).SetInitialValues(new[] { 1, 2, 3 }));
            Assert.Equal(new[] { 1, 2 }, signal.InitialValues);
        }

        [Fact]
        public void RemovingSignalGroupsDetachesThemAndUndoRestoresThem()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var factory = host.ModelController.EntityFactory;
            IPort port = factory.CreatePort();
            ISignalGroup group = factory.CreateSignalGroup(), nestedGroup = factory.CreateSignalGroup();
            host.Edit(ea, "edit", sp =>
            {
                sp.GetApplicationProcessServices(process).AddPort(port);
                sp.GetPortServices(port).AddSignalGroup(group);
                sp.GetSignalGroupServices(group).AddSignalGroup(nestedGroup);
            });

            // The nested group is detached from its group before that group leaves the port, all
            // within one edit.
            host.Edit(ea, "edit", sp =>
            {
                sp.GetSignalGroupServices(group).RemoveSignalGroup(nestedGroup);
                sp.GetPortServices(port).RemoveSignalGroup(group);
            });

            Assert.Empty(host.Messages);
            Assert.Empty(port.SignalGroups);
            Assert.Empty(group.SignalGroups);
            // Both detached groups lose their upward links, not only their places in the lists.
            Assert.Null(group.Parent);
            Assert.Null(nestedGroup.ParentProcess);

            // One undo reverts the whole removal edit, putting the group back on the port and the
            // nested group back in the group.
            host.ModelController.ServiceFactory.GetTransactionManager(ea).UndoLastTransaction();
            Assert.Same(group, Assert.Single(port.SignalGroups));
            Assert.Same(nestedGroup, Assert.Single(group.SignalGroups));
        }

        private static (IExecutableApplication, IApplicationProcess) AddProcess(Host host)
        {
            // Creates the executable application and one process, and adds the process in its own
            // edit so the tests can use both right away.
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var process = host.ModelController.EntityFactory.CreateApplicationProcess();
            host.Edit(ea, "edit", sp => sp.GetExecutableApplicationServices().AddApplicationProcess(process));
            return (ea, process);
        }
    }
}
