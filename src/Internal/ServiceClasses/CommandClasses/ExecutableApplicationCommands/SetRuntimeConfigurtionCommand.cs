/*
 * Replaces the runtime configuration of an application process or target machine and keeps three
 * links consistent: the configuration's parent executable application, the configuration's back
 * reference to the bus connected object, and the application's list of configurations. The old
 * configuration and the parent application are captured in the constructor. Execute detaches the
 * old configuration before attaching the new one, and undo swaps the roles. Either configuration
 * may be null, so the command can also set a first configuration or clear one.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    internal class SetRuntimeConfigurtionCommand : AbstractCommand
    {
        /// <summary>
        /// Static, so every instance of this command serializes its add and remove calls on an
        /// executable application's configuration list through the same lock.
        /// </summary>
        private static readonly object lockObject = new object();

        private readonly ExecutableApplication parentExecutableApplication;
        private readonly RuntimeConfiguration newRuntimeConfiguration;
        private readonly RuntimeConfiguration oldRuntimeConfiguration;

        public SetRuntimeConfigurtionCommand(IBusConnectedObject applicationProcess, RuntimeConfiguration runtimeConfiguration)
            : base(applicationProcess)
        {
            // The affected object's parent is cast to ExecutableApplication; this one application
            // receives both the removed and the added configuration.
            this.parentExecutableApplication = (ExecutableApplication)this.BusConnectedObject.Parent;
            this.newRuntimeConfiguration = runtimeConfiguration;
            // A null value means the object had no configuration, and execute then skips the
            // detach step.
            this.oldRuntimeConfiguration = (RuntimeConfiguration)applicationProcess.RuntimeConfiguration.Value;
        }

        private IBusConnectedObject BusConnectedObject
        {
            get { return (IBusConnectedObject)this.AffectedObject; }
        }

        protected override void InternalExecute()
        {
            if (this.oldRuntimeConfiguration != null)
            {
                this.oldRuntimeConfiguration.SetParent(null);
                this.oldRuntimeConfiguration.ResetBusConnectedObjectReference();

                lock (lockObject)
                {
                    this.parentExecutableApplication.RemoveRuntimeConfiguration(this.oldRuntimeConfiguration);
                }
            }

            if (this.newRuntimeConfiguration != null)
            {
                this.newRuntimeConfiguration.SetParent(this.parentExecutableApplication);
                this.newRuntimeConfiguration.SetBusConnectedObjectReference(this.BusConnectedObject);

                lock (lockObject)
                {
                    this.parentExecutableApplication.AddRuntimeConfiguration(this.newRuntimeConfiguration);
                }
            }

            // Runs even when the new configuration is null, so the object's own reference is
            // cleared in that case; an object that is not an ApplicationProcess is cast to
            // TargetMachine.
            if (this.BusConnectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) this.BusConnectedObject).SetRuntimeConfiguration(this.newRuntimeConfiguration);
            }
            else
            {
                ((TargetMachine) this.BusConnectedObject).SetRuntimeConfiguration(this.newRuntimeConfiguration);
            }
        }

        protected override void InternalUndo()
        {
            if (this.newRuntimeConfiguration != null)
            {
                this.newRuntimeConfiguration.SetParent(null);
                this.newRuntimeConfiguration.ResetBusConnectedObjectReference();
                lock (lockObject)
                {
                    this.parentExecutableApplication.RemoveRuntimeConfiguration(this.newRuntimeConfiguration);
                }
            }

            // Restores the old configuration only after the new one is detached, mirroring the
            // order used in execute.
            if (this.oldRuntimeConfiguration != null)
            {
                this.oldRuntimeConfiguration.SetParent(this.parentExecutableApplication);
                this.oldRuntimeConfiguration.SetBusConnectedObjectReference(this.BusConnectedObject);
                lock (lockObject)
                {
                    this.parentExecutableApplication.AddRuntimeConfiguration(this.oldRuntimeConfiguration);
                }
            }

            if (this.BusConnectedObject is ApplicationProcess)
            {
                ((ApplicationProcess) this.BusConnectedObject).SetRuntimeConfiguration(this.oldRuntimeConfiguration);
            }
            else
            {
                ((TargetMachine) this.BusConnectedObject).SetRuntimeConfiguration(this.oldRuntimeConfiguration);
            }
        }
    }
}
