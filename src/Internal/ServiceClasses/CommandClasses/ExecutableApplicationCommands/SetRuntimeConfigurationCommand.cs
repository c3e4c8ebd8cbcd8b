/*
 * Replaces the runtime configuration of the affected Vpu as an undoable command. The constructor
 * snapshots the current configuration, so undo restores what the Vpu held when the command was
 * built, not when it executed. Execute and undo mirror each other: the outgoing configuration
 * loses its parent, the incoming one is parented to the Vpu, and then the setter of the matching
 * concrete type is called under a lock shared by all instances. A null old or new configuration
 * skips its reparenting step, and the setter is still called with that null.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;
using System;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    internal class SetRuntimeConfigurationCommand : AbstractCommand
    {
        /// <summary>
        /// Static, so one lock serializes the setter calls across every instance of this command,
        /// not only within one instance.
        /// </summary>
        private static readonly object lockObject = new object();

        private readonly RuntimeConfiguration newRuntimeConfiguration;
        private readonly RuntimeConfiguration oldRuntimeConfiguration;
        private readonly ExecutableApplication parentExecutableApplication;

        public SetRuntimeConfigurationCommand(IVpu vpu, RuntimeConfiguration runtimeConfiguration) : base(vpu)
        {
            // Direct cast: a parent of another type throws InvalidCastException here, while a null
            // parent gives null.
            parentExecutableApplication = (ExecutableApplication)Vpu.Parent;
            newRuntimeConfiguration = runtimeConfiguration;
            // Snapshot taken at construction. InternalUndo restores exactly this value.
            oldRuntimeConfiguration = (RuntimeConfiguration)vpu.RuntimeConfiguration.Value;
        }

        /// <summary>
        /// Casts AffectedObject, set through the base constructor from vpu, back to IVpu for both
        /// the reparenting and the dispatch.
        /// </summary>
        private IVpu Vpu
        {
            get { return (IVpu)AffectedObject; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            if (oldRuntimeConfiguration != null)
            {
                oldRuntimeConfiguration.SetParent(null);
            }

            if (newRuntimeConfiguration != null)
            {
                newRuntimeConfiguration.SetParent(Vpu);
            }

            lock (lockObject)
            {
                // Type patterns are tried from top to bottom and the first match wins. Each case
                // returns, which also releases the lock.
                switch (Vpu)
                {
                    case ApplicationProcess applicationProcess:
                        applicationProcess.SetRuntimeConfiguration(newRuntimeConfiguration);
                        return;
                    case TargetMachine targetMachine:
                        targetMachine.SetRuntimeConfiguration(newRuntimeConfiguration);
                        return;
                    case SimulatorExtension simulatorExtension:
                        simulatorExtension.SetRuntimeConfiguration(newRuntimeConfiguration);
                        return;
                    default:
                        // Any other Vpu type throws, with the type's name passed as the
                        // exception's parameter name.
                        throw new ArgumentOutOfRangeException(Vpu.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            if (newRuntimeConfiguration != null)
            {
                newRuntimeConfiguration.SetParent(null);
            }

            if (oldRuntimeConfiguration != null)
            {
                oldRuntimeConfiguration.SetParent(Vpu);
            }

            lock (lockObject)
            {
                // Uses the same dispatch as InternalExecute, but passes the configuration snapshot
                // taken in the constructor.
                switch (Vpu)
                {
                    case ApplicationProcess applicationProcess:
                        applicationProcess.SetRuntimeConfiguration(oldRuntimeConfiguration);
                        return;
                    case TargetMachine targetMachine:
                        targetMachine.SetRuntimeConfiguration(oldRuntimeConfiguration);
                        return;
                    case SimulatorExtension simulatorExtension:
                        simulatorExtension.SetRuntimeConfiguration(oldRuntimeConfiguration);
                        return;
                    default:
                        throw new ArgumentOutOfRangeException(Vpu.GetType().Name);
                }
            }
        }
    }
}
