/*
 * Applies edits to an application process as commands executed in the current transaction. Most
 * setters first compare the incoming value with the one the process already holds and return
 * without creating a command when they match, so unchanged values add nothing to the transaction.
 * Name, metadata and file-system identifier edits come from the VpuServices and
 * NamedEntityServices base classes. Bus connector and port edits are forwarded to helper services
 * built over the same process and transaction. Changing the cosimulation participant count works
 * by passing an edited copy of the configuration to SetExperimentationConfiguration.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices;

internal class ApplicationProcessServices : VpuServices,
                                            IApplicationProcessServices
{
    /// <summary>
    /// Helper that adds and removes bus connectors for this process; it is created once in the
    /// constructor.
    /// </summary>
    private readonly BusConnectorContainerServices busServices;
    private readonly PortContainerServices portContainerServices;

    #region == Constructor ==

    public ApplicationProcessServices(ApplicationProcess applicationProcess,
                                      Transaction currentTransaction)
        : base(applicationProcess, currentTransaction)
    {
        // Both helpers get the same process and transaction as this object, so port and bus
        // connector edits are recorded in the same transaction as the direct setters. They keep
        // the transaction reference given here even if CurrentTransaction is later reassigned.
        this.portContainerServices = new PortContainerServices(applicationProcess, currentTransaction);
        this.busServices = new BusConnectorContainerServices(applicationProcess, currentTransaction);
    }

    #endregion

    #region == Private Content ==

    /// <summary>
    /// Typed view of ServicedObject; the cast holds because the constructor only accepts an
    /// ApplicationProcess.
    /// </summary>
    protected ApplicationProcess ApplicationProcess
    {
        get
        {
            return (ApplicationProcess) this.ServicedObject;
        }
    }

    #endregion

    #region == IApplicationProcessServices ==

    /// <inheritdoc />
    public void SetApplicationProcessSimulationDenialReason(string reason)
    {
        // Uses ordinary string equality, so null is an allowed reason and is compared like any
        // other value.
        if (reason == this.ApplicationProcess.ApplicationProcessSimulationDenialReason)
        {
            return;
        }

        var command = new SetApplicationProcessSimulationDenialReasonCommand(this.ApplicationProcess, reason);

        command.Execute(this.CurrentTransaction);
    }

    public void SetFileReferences(IApplicationProcessFileReferences fileReferences)
    {
        ServiceProvider.CheckNull(fileReferences);
        // Returns early when the passed object already equals the current file references, so no
        // command is created for an unchanged value.
        if (fileReferences == this.ApplicationProcess.FileReferences)
        {
            return;
        }

        // The command takes the concrete ApplicationProcessFileReferences type, so the interface
        // argument is converted with as.
        var command = new SetApplicationProcessFileReferencesCommand(
                                                              this.ApplicationProcess,
                                                              fileReferences as ApplicationProcessFileReferences);
        command.Execute(this.CurrentTransaction);
    }

    public void SetApplicationProcessKind(ApplicationProcessKind kind)
    {
        if (this.ApplicationProcess.ApplicationProcessKind == kind)
        {
            return;
        }

        var command = new SetApplicationProcessKindCommand(this.ApplicationProcess, kind);
        command.Execute(this.CurrentTransaction);
    }

    public void SetTargetSimulationModule(ITargetSimulationModule targetSimulationModule)
    {
        ServiceProvider.CheckNull(targetSimulationModule);
        if (targetSimulationModule == this.ApplicationProcess.TargetSimulationModule)
        {
            return;
        }

        // This follows the same pattern as the file references: the interface argument is
        // converted to the concrete TargetSimulationModule that the command expects.
        var command = new SetTargetSimulationModuleCommand(this.ApplicationProcess,
                                                           targetSimulationModule as TargetSimulationModule);
        command.Execute(this.CurrentTransaction);
    }

    #endregion

    #region Implementation of IBusConnectorContainerServices

    /// <inheritdoc />
    public void AddBusConnector(IBusConnector busConnector)
    {
        // Duplicate checks and their reporting happen in BusConnectorContainerServices, not here.
        this.busServices.AddBusConnector(busConnector);
    }

    /// <inheritdoc />
    public void RemoveBusConnector(IBusConnector busConnector)
    {
        this.busServices.RemoveBusConnector(busConnector);
    }

    #endregion

    #region Implementation of ISimulatorServices

    public void SetTargetSoftware(ITargetSoftware targetSoftware)
    {
        ServiceProvider.CheckNull(targetSoftware);
        if (this.ApplicationProcess.TargetSoftware == targetSoftware)
        {
            return;
        }

        var command = new SetTargetSoftwareCommand(this.ApplicationProcess, targetSoftware as TargetSoftware);
        command.Execute(this.CurrentTransaction);
    }

    /// <inheritdoc />
    public void SetExperimentationConfiguration(IExperimentationConfiguration experimentationConfiguration)
    {
        ServiceProvider.CheckNull(experimentationConfiguration);
        if (this.ApplicationProcess.ExperimentConfiguration == experimentationConfiguration)
        {
            return;
        }

        var command = new SetExperimentationConfigurationCommand(this.ApplicationProcess,
                                                                 experimentationConfiguration as
                                                                     ExperimentationConfiguration);
        command.Execute(this.CurrentTransaction);
    }

    /// <inheritdoc />
    public void SetNumberOfCosimulationParticipants(byte numberOfCosimulationParticipants)
    {
        // Without a model access service there is nothing to update, so the call returns silently.
        // The range check below is then never reached, so even an out-of-range count raises no
        // exception.
        if (!ApplicationProcess.ExperimentConfiguration.DsModelAccessService.HasValue)
        {
            return;
        }

        // An unchanged count returns before validation and creates no command.
        if (numberOfCosimulationParticipants ==
            ApplicationProcess.ExperimentConfiguration.DsModelAccessService.Value.NumberOfCosimulationParticipants)
        {
            return;
        }

        // Valid counts are 0 to 8. For example, 9 throws a ModelControllerException whose message
        // names the parameter, while 8 passes.
        if (numberOfCosimulationParticipants > 8)
        {
            throw new ModelControllerException(
                string.Format(Resources.InvalidPropertyValueDetected,
                              nameof(numberOfCosimulationParticipants)));
        }

        // The edit is made on a deep copy, so the configuration the process currently holds is
        // left untouched until the command runs.
        var experimentationConfiguration
            = ApplicationProcessDeepCopyHelper.CopyExperimentationConfiguration(
                                                                                ApplicationProcess
                                                                                    .ExperimentConfiguration as
                                                                                    ExperimentationConfiguration);
        // Only the participant count changes; Enabled is carried over from the current service.
        var newDsModelAccessService
            = new DsModelAccessService
            {
                NumberOfCosimulationParticipants = numberOfCosimulationParticipants,
                Enabled = ApplicationProcess.ExperimentConfiguration.DsModelAccessService.Value.Enabled
            };

        experimentationConfiguration.SetDsModelAccessService(newDsModelAccessService);
        // Routes the copy through the normal setter, which creates the command. The earlier
        // equality check ensures the copy differs from the current configuration.
        SetExperimentationConfiguration(experimentationConfiguration);
    }

    /// <inheritdoc />
    public void SetModelConfigurationId(uint modelConfigurationId)
    {
        // There is no comparison with the current id, so a command is executed even when the value
        // is unchanged.
        var command = new SetModelConfigurationIdCommand(this.ApplicationProcess, modelConfigurationId);
        command.Execute(this.CurrentTransaction);
    }

    #endregion

    #region ImportOptions

    public void SetImportOptions(IImportOptions importOptions)
    {
        ServiceProvider.CheckNull(importOptions);
        // Compares against the value held in ImportOptions; equal options leave the transaction
        // unchanged.
        if (this.ApplicationProcess.ImportOptions.Value == importOptions)
        {
            return;
        }

        var command = new SetImportOptionsCommand(this.ApplicationProcess, importOptions as ImportOptions);
        command.Execute(this.CurrentTransaction);
    }

    public void ResetImportOptions()
    {
        // Passes null as the new options instead of a value. Unlike the setter there is no
        // comparison, so a command is executed on every call.
        var command = new SetImportOptionsCommand(this.ApplicationProcess, null);
        command.Execute(this.CurrentTransaction);
    }

    #endregion

    #region Implementation of IPortContainerServices

    /// <inheritdoc />
    public void AddPortGroup(IPortGroup portGroup)
    {
        // Forwarded unchanged to PortContainerServices, which shares this object's process and
        // transaction.
        this.portContainerServices.AddPortGroup(portGroup);
    }

    /// <inheritdoc />
    public void AddPort(IPort port)
    {
        this.portContainerServices.AddPort(port);
    }

    /// <inheritdoc />
    public void RemovePortGroup(IPortGroup portGroup)
    {
        this.portContainerServices.RemovePortGroup(portGroup);
    }

    /// <inheritdoc />
    public void RemovePort(IPort port)
    {
        this.portContainerServices.RemovePort(port);
    }

    #endregion
}
