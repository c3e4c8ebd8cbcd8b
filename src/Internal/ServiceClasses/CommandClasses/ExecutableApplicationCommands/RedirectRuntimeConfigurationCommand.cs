/*
 * Moves a runtime configuration from the application process it currently refers to onto another
 * process, without creating a new configuration instance. The old process is read from the
 * configuration's reference in the constructor. Execute links the new process and the
 * configuration in both directions and then resets the old process; undo performs the mirror
 * steps.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Is used e.g. for VIO because referring process has to be replaced(not a new instance is set)
    /// </summary>
    internal class RedirectRuntimeConfigurationCommand:AbstractCommand
    {
        private readonly RuntimeConfiguration runtimeConfiguration;
        private readonly ApplicationProcess oldReferredProcess;


        public RedirectRuntimeConfigurationCommand(IBusConnectedObject newReferredObject, RuntimeConfiguration runtimeConfiguration)
            : base(newReferredObject)
        {
            this.runtimeConfiguration = runtimeConfiguration;
            // Cast to ApplicationProcess, so the configuration must refer to one when the command
            // is built.
            this.oldReferredProcess = (ApplicationProcess)runtimeConfiguration.BusConnectedObjectReference.Value;
        }

        private ApplicationProcess ApplicationProcess
        {
            get { return (ApplicationProcess)this.AffectedObject; }
        }

        protected override void InternalExecute()
        {
            this.ApplicationProcess.SetRuntimeConfiguration(this.runtimeConfiguration);

            this.runtimeConfiguration.SetBusConnectedObjectReference(this.ApplicationProcess);

            // The old process is reset last, after the configuration already points at the new
            // process.
            this.oldReferredProcess.ResetRuntimeConfiguration();
         }

        protected override void InternalUndo()
        {
            this.oldReferredProcess.SetRuntimeConfiguration(this.runtimeConfiguration);

            this.runtimeConfiguration.SetBusConnectedObjectReference(this.oldReferredProcess);

            this.ApplicationProcess.ResetRuntimeConfiguration();
        }
    }
}
