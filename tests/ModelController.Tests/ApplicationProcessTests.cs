/*
 * Tests the ModelController's application process and smart service configuration services. Each
 * test uses AddProcess to create an executable application holding one process. It then makes
 * changes through host.Edit, which takes the application, a label and a lambda over the services.
 * Finally it checks the process's properties, and sometimes the transaction manager's undo stack,
 * to see which edits became undoable steps and what undo restores.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Tests
{
    public class ApplicationProcessTests
    {
        /// <summary>
        /// Sets every process property in one edit and reads each back. Reset and undo then show
        /// that clearing the import options is a step of its own, which restores the same instance.
        /// </summary>
        [Fact]
        public void ProcessPropertiesAreSetAndImportOptionsResetIsUndoable()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var immutables = host.ModelController.ImmutableFactory;
            string download = Path.Combine(host.Environment.TemporaryDirectory.FullPath, "model.sdf");
            File.WriteAllText(download, "download");
            var fileReferences = immutables.CreateApplicationProcessFileReferences(immutables.CreateFileReference(download, new[] { "bin" }));
            var module = immutables.CreateTargetSimulationModule("Module", "gcc", false, "Board", OsType.VEOS,
                immutables.CreateTargetSimulationFileSettings(".map", ".dbg", ".hex"), (InstructionSetArchitecture)1);
            var software = immutables.CreateTargetSoftware(0.001);
            var configuration = Configuration(host);
            var importOptions = immutables.CreateImportOptions("-O2", "-std=c++17");

            // All nine setters run inside one edit, so the whole configuration is one transaction
            // under the label "configure".
            host.Edit(ea, "configure", services =>
            {
                var processServices = services.GetApplicationProcessServices(process);
                processServices.SetApplicationProcessKind(ApplicationProcessKind.Rtap);
                processServices.SetApplicationProcessSimulationDenialReason("no license");
                processServices.SetFileReferences(fileReferences);
                processServices.SetTargetSimulationModule(module);
                processServices.SetTargetSoftware(software);
                processServices.SetExperimentationConfiguration(configuration);
                processServices.SetNumberOfCosimulationParticipants(8);
                processServices.SetModelConfigurationId(42);
                processServices.SetImportOptions(importOptions);
            });

            Assert.Equal(ApplicationProcessKind.Rtap, process.ApplicationProcessKind);
            Assert.Equal("no license", process.ApplicationProcessSimulationDenialReason);
            Assert.Same(fileReferences, process.FileReferences);
            // The file references and the experimentation configuration are stored as given, with
            // the process set as their parent.
            Assert.Same(process, process.FileReferences.Parent);
            Assert.Same(module, process.TargetSimulationModule);
            Assert.Same(software, process.TargetSoftware);
            // Configuration starts with 3 participants, so reading 8 here means the setter changed
            // the model access service inside the stored configuration, and that service is
            // enabled.
            Assert.Equal(8, process.ExperimentConfiguration.DsModelAccessService.Value.NumberOfCosimulationParticipants);
            Assert.True(process.ExperimentConfiguration.DsModelAccessService.Value.Enabled);
            Assert.Same(process, process.ExperimentConfiguration.Parent);
            // The id is passed as 42 but read back as an unsigned value.
            Assert.Equal(42u, process.ModelConfigurationId);
            Assert.Same(importOptions, process.ImportOptions.Value);

            host.Edit(ea, "reset", services => services.GetApplicationProcessServices(process).ResetImportOptions());
            // After the reset the optional import options hold no value, rather than an empty
            // options object.
            Assert.False(process.ImportOptions.HasValue);

            // Only the reset is undone, so the import options set in the "configure" edit come
            // back as the same object.
            host.ModelController.ServiceFactory.GetTransactionManager(ea).UndoLastTransaction();
            Assert.Same(importOptions, process.ImportOptions.Value);
        }

        /// <summary>
        /// Shows that a smart service toggle swaps in a new configuration object instead of
        /// changing the stored one. Eight toggles in one edit make a single undo step, and undo
        /// brings back the earlier objects with their parent links.
        /// </summary>
        [Fact]
        public void SmartServiceTogglesReplaceTheConfigurationInOneUndoableCommand()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var original = Configuration(host);
            host.Edit(ea, "configure", services => services.GetApplicationProcessServices(process).SetExperimentationConfiguration(original));

            host.Edit(ea, "bypass off", services => services.GetSmartServiceConfigurationServices(process).SetBypassServiceEnabled(false));

            var toggled = process.ExperimentConfiguration;
            // The toggle made a new configuration: the bypass port 4711 from
            // CreateBypassService(1, 4711) is copied over and the new service's parent is the
            // process.
            Assert.NotSame(original, toggled);
            Assert.False(toggled.BypassService.Value.Enabled);
            Assert.Equal((ushort)4711, toggled.BypassService.Value.BypassServicePort);
            Assert.Same(process, toggled.BypassService.Value.Parent);
            // The first configuration object is unchanged, which is what lets undo restore it as
            // it was.
            Assert.True(original.BypassService.Value.Enabled);

            host.Edit(ea, "all others", services =>
            {
                var smart = services.GetSmartServiceConfigurationServices(process);
                smart.SetDsDaqServiceEnabled(false);
                smart.SetRttServiceEnabled(false);
                smart.SetRttTensorFlowEnabled(true);
                smart.SetBusAccessServiceEnabled(false);
                smart.SetDsModelAccessServiceEnabled(false);
                smart.SetMotionServiceEnabled(false);
                smart.SetDsAnimationServiceEnabled(false);
                smart.SetXcpServiceEnabled(false);
            });

            var configuration = process.ExperimentConfiguration;
            // Lists all eight services, including the bypass service switched off in the earlier
            // edit.
            ISmartService[] services =
            {
                configuration.DsDaqService.Value, configuration.RttService.Value, configuration.BusAccessService.Value,
                configuration.BypassService.Value, configuration.DsModelAccessService.Value, configuration.MotionService.Value,
                configuration.DsAnimationService.Value, configuration.XcpService.Value,
            };
            Assert.All(services, service => Assert.False(service.Enabled));
            // Settings other than Enabled are kept: TensorFlow is on, XCP port 1234 and 3
            // participants stay from Configuration.
            Assert.True(configuration.RttService.Value.EnableTensorFlow);
            Assert.Equal((ushort)1234, configuration.XcpService.Value.TcpPort);
            Assert.Equal(3, configuration.DsModelAccessService.Value.NumberOfCosimulationParticipants);

            var transactions = host.ModelController.ServiceFactory.GetTransactionManager(ea);
            // The first undo removes all eight toggles of "all others" at once, giving back the
            // configuration from "bypass off".
            transactions.UndoLastTransaction();
            Assert.Same(toggled, process.ExperimentConfiguration);
            transactions.UndoLastTransaction();
            Assert.Same(original, process.ExperimentConfiguration);
            // After the second undo the first configuration is current again and its bypass
            // service again names the process as parent.
            Assert.Same(process, original.BypassService.Value.Parent);

            // A new configuration that reuses the first configuration's DAQ service object; once
            // it is set, that shared service still reports the process as parent.
            var daq = original.DsDaqService.Value;
            var sharing = host.ModelController.ImmutableFactory.CreateExperimentationConfiguration(daq, null, null, null, null, null, null, null);
            host.Edit(ea, "share", services => services.GetApplicationProcessServices(process).SetExperimentationConfiguration(sharing));
            Assert.Same(process, daq.Parent);
        }

        /// <summary>
        /// A participant count above eight is refused with a ModelControllerException, and the
        /// stored count is left at 3.
        /// </summary>
        [Fact]
        public void MoreThanEightCosimulationParticipantsAreRefused()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            host.Edit(ea, "configure", services => services.GetApplicationProcessServices(process).SetExperimentationConfiguration(Configuration(host)));

            // Uses an open transaction directly instead of host.Edit, so the exception reaches the
            // assert and the value can be read straight after the failed call.
            using var transaction = host.ModelController.ServiceFactory.GetTransaction(ea, true, "nine");
            var processServices = transaction.ServiceProvider.GetApplicationProcessServices(process);

            Assert.Throws<ModelControllerException>(() => processServices.SetNumberOfCosimulationParticipants(9));
            Assert.Equal(3, process.ExperimentConfiguration.DsModelAccessService.Value.NumberOfCosimulationParticipants);
        }

        /// <summary>
        /// Setting a value equal to the current one, or toggling a smart service the configuration
        /// lacks, must add no step to the undo stack.
        /// </summary>
        [Fact]
        public void UnchangedValuesAndAbsentServicesRunNoCommand()
        {
            using var host = new Host();
            var (ea, process) = AddProcess(host);
            var immutables = host.ModelController.ImmutableFactory;
            var importOptions = immutables.CreateImportOptions("-O2", "");
            // This configuration holds only the DAQ, RTT and model access services; motion,
            // bypass, bus access, XCP and animation are absent.
            var partial = immutables.CreateExperimentationConfiguration(immutables.CreateDsDaqService(true), null, null, null,
                immutables.CreateRttService(0.001), null, immutables.CreateDsModelAccessService(3), null);
            host.Edit(ea, "configure", services =>
            {
                services.GetApplicationProcessServices(process).SetExperimentationConfiguration(partial);
                services.GetApplicationProcessServices(process).SetImportOptions(importOptions);
            });
            var transactions = host.ModelController.ServiceFactory.GetTransactionManager(ea);
            // The undo depth is taken after setup so the next edit is measured on its own.
            int undoDepth = transactions.GetUndoStackDescriptions().Length;

            host.Edit(ea, "unchanged", services =>
            {
                var processServices = services.GetApplicationProcessServices(process);
                processServices.SetApplicationProcessKind(process.ApplicationProcessKind);
                processServices.SetApplicationProcessSimulationDenialReason(process.ApplicationProcessSimulationDenialReason);
                processServices.SetFileReferences(process.FileReferences);
                processServices.SetTargetSimulationModule(process.TargetSimulationModule);
                processServices.SetTargetSoftware(process.TargetSoftware);
                processServices.SetExperimentationConfiguration(partial);
                processServices.SetNumberOfCosimulationParticipants(3);
                processServices.SetImportOptions(importOptions);

                var smart = services.GetSmartServiceConfigurationServices(process);
                smart.SetDsDaqServiceEnabled(true);
                smart.SetRttServiceEnabled(true);
                smart.SetRttTensorFlowEnabled(false);
                // These toggles target services that are absent from the partial configuration.
                smart.SetBusAccessServiceEnabled(false);
                smart.SetBypassServiceEnabled(true);
                smart.SetMotionServiceEnabled(true);
                smart.SetDsAnimationServiceEnabled(false);
                smart.SetXcpServiceEnabled(true);
            });

            // An equal undo depth means none of the calls above ran a command.
            Assert.Equal(undoDepth, transactions.GetUndoStackDescriptions().Length);
            // The configuration object is not replaced.
            Assert.Same(partial, process.ExperimentConfiguration);
            // Enabling an absent service does not create it.
            Assert.False(process.ExperimentConfiguration.MotionService.HasValue);
        }

        /// <summary>
        /// Creates an executable application and an application process, then adds the process
        /// under the label "add"; tests use the returned pair throughout.
        /// </summary>
        private static (IExecutableApplication, IApplicationProcess) AddProcess(Host host)
        {
            var ea = host.ModelController.EntityFactory.CreateExecutableApplication();
            var process = host.ModelController.EntityFactory.CreateApplicationProcess();
            host.Edit(ea, "add", services => services.GetExecutableApplicationServices().AddApplicationProcess(process));
            return (ea, process);
        }

        /// <summary>
        /// Builds a configuration with all eight services: DAQ enabled, bypass port 4711, XCP port
        /// 1234 with no memory segments, and 3 cosimulation participants. The tests check these
        /// values after their changes.
        /// </summary>
        private static IExperimentationConfiguration Configuration(Host host)
        {
            var f = host.ModelController.ImmutableFactory;
            return f.CreateExperimentationConfiguration(f.CreateDsDaqService(true), f.CreateMotionService(), f.CreateBypassService(1, 4711),
                f.CreateBusAccessService(), f.CreateRttService(0.001), f.CreateXcpService(1234, Array.Empty<IMemorySegment>()),
                f.CreateDsModelAccessService(3), f.CreateDsAnimationService());
        }
    }
}
