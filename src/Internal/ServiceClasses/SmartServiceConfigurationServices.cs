namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses
{
    using torneTec.Veos.Components.Foundation;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
    using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands;
    using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
    using torneTec.Veos.Components.ModelController.Services;
    using torneTec.Veos.Libraries.DataModel;

    /// <summary>
    /// Represents the <see cref="ISmartServiceConfigurationServices"/> object.
    /// Contains all services that are needed to control the smart services of a VEOS ApplicationProcess.
    /// </summary>
    internal class SmartServiceConfigurationServices : ServicesBase, ISmartServiceConfigurationServices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartServiceConfigurationServices"/> class with the specified <see cref="ApplicationProcess"/>.
        /// </summary>
        /// <param name="applicationProcess">ApplicationProcess that configures the smart services.</param>
        /// <param name="currentTransaction">Current transaction</param>
        public SmartServiceConfigurationServices(ApplicationProcess applicationProcess, Transaction currentTransaction)
            : base(applicationProcess, currentTransaction)
        {
        }

        /// <summary>
        /// Casts the serviced object supplied to the base constructor, so every method here assumes
        /// it was built with an ApplicationProcess.
        /// </summary>
        protected ApplicationProcess ApplicationProcess => (ApplicationProcess)this.ServicedObject;

        /// <summary>
        /// Sets the value of the DsDaqService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetDsDaqServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            // Checks the service slot, not its value: an absent service is handled by the HasValue
            // test below.
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.DsDaqService);

            // Returns without creating a command when the service is absent or already has the
            // requested state. Repeated calls with the same value therefore add nothing to the
            // transaction and nothing to undo.
            if ((this.ApplicationProcess.ExperimentConfiguration.DsDaqService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.DsDaqService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Works on the deep copy, never on the live configuration. The previous configuration
            // stays untouched for the command to restore on undo. The cast to the concrete type is
            // what allows Enabled to be written.
            var dsDaqService = (DsDaqService)newExperimentationConfiguration.DsDaqService.Value;
            dsDaqService.Enabled = enabled;
            // Stores the modified service back into the copied configuration, so the copy now
            // differs from the current one only in this flag.
            newExperimentationConfiguration.SetDsDaqService(dsDaqService);

            // The whole configuration is replaced by a single command, so one undo step restores
            // every service setting at once, not just this flag.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            // Nothing is applied until here. Any failure before this line leaves the application
            // process and the transaction unchanged.
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the RttService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetRttServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            // Same check as the other service setters, applied here to the RttService slot.
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.RttService);

            // Compares only Enabled. EnableTensorFlow is left as it is in the copy.
            if ((this.ApplicationProcess.ExperimentConfiguration.RttService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.RttService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Edits the copied RttService, so the live service object keeps its old Enabled value
            // for undo.
            var rttService = (RttService)newExperimentationConfiguration.RttService.Value;
            rttService.Enabled = enabled;
            newExperimentationConfiguration.SetRttService(rttService);

            // Replaces the whole configuration in one undoable command within the current
            // transaction.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the RttService's EnableTensorFlow property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, TensorFlow is enabled in the service. If <c>false</c>, TensorFlow is disabled.</param>
        public void SetRttTensorFlowEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            // The TensorFlow flag lives on the RttService, so the same RttService check applies
            // here as for SetRttServiceEnabled.
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.RttService);

            // Skips when the TensorFlow flag already matches. Enabled is neither checked nor
            // changed, so TensorFlow can be toggled while the service itself is disabled.
            if ((this.ApplicationProcess.ExperimentConfiguration.RttService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.RttService.Value.EnableTensorFlow == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Changes only EnableTensorFlow on the copy. Every other RttService setting is carried
            // over unchanged from the deep copy.
            var rttService = (RttService)newExperimentationConfiguration.RttService.Value;
            rttService.EnableTensorFlow = enabled;
            newExperimentationConfiguration.SetRttService(rttService);

            // Recorded as a whole-configuration replacement, like the other setters.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the BusAccessService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetBusAccessServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.BusAccessService);

            // An absent BusAccessService or an unchanged flag is a silent no-op, with no command
            // executed.
            if ((this.ApplicationProcess.ExperimentConfiguration.BusAccessService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.BusAccessService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Modifies the copy so that the original configuration remains available for undo.
            var busAccessService = (BusAccessService)newExperimentationConfiguration.BusAccessService.Value;
            busAccessService.Enabled = enabled;
            newExperimentationConfiguration.SetBusAccessService(busAccessService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the BypassService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetBypassServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.BypassService);

            // An absent BypassService or an unchanged flag returns early without recording
            // anything.
            if ((this.ApplicationProcess.ExperimentConfiguration.BypassService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.BypassService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // The concrete cast lets Enabled be set on the copied service only.
            var bypassService = (BypassService)newExperimentationConfiguration.BypassService.Value;
            bypassService.Enabled = enabled;
            newExperimentationConfiguration.SetBypassService(bypassService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the DsModelAccessService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetDsModelAccessServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.DsModelAccessService);

            // An absent DsModelAccessService or an unchanged flag returns early, so no redundant
            // command is recorded.
            if ((this.ApplicationProcess.ExperimentConfiguration.DsModelAccessService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.DsModelAccessService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Edits the copied service, so the current configuration keeps its state for undo.
            var dsModelAccessService = (DsModelAccessService)newExperimentationConfiguration.DsModelAccessService.Value;
            dsModelAccessService.Enabled = enabled;
            newExperimentationConfiguration.SetDsModelAccessService(dsModelAccessService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the MotionService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetMotionServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.MotionService);

            // An absent MotionService or an unchanged flag returns early without recording
            // anything.
            if ((this.ApplicationProcess.ExperimentConfiguration.MotionService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.MotionService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Changes the flag on the deep copy only.
            var motionService = (MotionService)newExperimentationConfiguration.MotionService.Value;
            motionService.Enabled = enabled;
            newExperimentationConfiguration.SetMotionService(motionService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the DsAnimationService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetDsAnimationServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.DsAnimationService);

            // An absent DsAnimationService or an unchanged flag returns early without recording
            // anything.
            if ((this.ApplicationProcess.ExperimentConfiguration.DsAnimationService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.DsAnimationService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Changes the flag on the deep copy only.
            var dsAnimationService = (DsAnimationService)newExperimentationConfiguration.DsAnimationService.Value;
            dsAnimationService.Enabled = enabled;
            newExperimentationConfiguration.SetDsAnimationService(dsAnimationService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }

        /// <summary>
        /// Sets the value of the XcpService's Enabled property.
        /// </summary>
        /// <param name="enabled">If <c>true</c>, the service is enabled. If <c>false</c>, the service is disabled.</param>
        public void SetXcpServiceEnabled(bool enabled)
        {
            // Checks
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration);
            ServiceProvider.CheckNull(this.ApplicationProcess.ExperimentConfiguration.XcpService);

            // An absent XcpService or an unchanged flag returns early, leaving the transaction
            // untouched.
            if ((this.ApplicationProcess.ExperimentConfiguration.XcpService.HasValue == false) ||
                (this.ApplicationProcess.ExperimentConfiguration.XcpService.Value.Enabled == enabled))
            {
                return;
            }

            // Execute
            var newExperimentationConfiguration = ApplicationProcessDeepCopyHelper
                .CopyExperimentationConfiguration((ExperimentationConfiguration)this.ApplicationProcess.ExperimentConfiguration);

            // Changes the flag on the deep copy only, so the original stays available for undo.
            var xcpService = (XcpService)newExperimentationConfiguration.XcpService.Value;
            xcpService.Enabled = enabled;
            newExperimentationConfiguration.SetXcpService(xcpService);

            // Replaces the whole configuration in one undoable command.
            SetExperimentationConfigurationCommand command = new SetExperimentationConfigurationCommand(this.ApplicationProcess, newExperimentationConfiguration);
            command.Execute(this.CurrentTransaction);
        }
    }
}
