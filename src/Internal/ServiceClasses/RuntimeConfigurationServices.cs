using System.Collections.Immutable;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses;

/// <summary>
/// Class for run-time configuration services.
/// </summary>
internal class RuntimeConfigurationServices : ServicesBase, IRuntimeConfigurationServices
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RuntimeConfigurationServices"/> class.
    /// </summary>
    /// <param name="vpu">The VEOS processing unit that the services belong to.</param>
    /// <param name="currentTransaction">The transaction that the services belong to.</param>
    public RuntimeConfigurationServices(Vpu vpu, Transaction currentTransaction) : base(vpu, currentTransaction)
    {
    }

    /// <summary>
    /// Gets the VEOS processing unit, the services belong to.
    /// </summary>
    protected Vpu Vpu => (Vpu)ServicedObject;

    /// <inheritdoc/>
    public void SetRuntimeConfiguration(IRuntimeConfiguration runtimeConfiguration)
    {
        // A null argument is rejected here; clearing goes through ResetRuntimeConfiguration
        // instead.
        ServiceProvider.CheckNull(runtimeConfiguration);

        // Unmap the existing referenced object, if available.
        if (Vpu.RuntimeConfiguration.HasValue)
        {
            // Clearing first records a separate reset command in the transaction, so a replacement
            // is always stored as a reset followed by a set rather than a single overwrite.
            ResetRuntimeConfiguration();
        }

        // The cast keeps the configuration as a nullable value, so the same command type can both
        // set a value and, given null, clear it. The argument must be of the concrete
        // RuntimeConfiguration type for the cast to succeed.
        var setRuntimeConfigurationCommand = new SetRuntimeConfigurationCommand(Vpu, (RuntimeConfiguration?)runtimeConfiguration);
        setRuntimeConfigurationCommand.Execute(CurrentTransaction);
    }

    /// <inheritdoc/>
    public void ResetRuntimeConfiguration()
    {
        // Without a configuration, nothing is recorded, so repeated resets add no commands to the
        // transaction.
        if (Vpu.RuntimeConfiguration.HasValue)
        {
            var setRuntimeConfigurationCommand = new SetRuntimeConfigurationCommand(Vpu, null);
            setRuntimeConfigurationCommand.Execute(CurrentTransaction);
        }
    }
}
