/*
 * Replaces an application process's experimentation configuration as an undoable command and keeps
 * the parent links of the configuration, its services and its XCP memory segments in line with
 * that swap. The constructor stores the process's current configuration as the old value. Execute
 * assigns the new configuration, clears the parents of the old configuration, its seven services
 * and its segments, and then parents the new ones to the process. Undo assigns the old
 * configuration back, detaches the new set and re-attaches the old set. If either configuration is
 * null, every parent step for that side is skipped.
 */
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

/// <summary>
/// The old value is read when the command is built, so undo restores whatever the process held at
/// construction time.
/// </summary>
internal class SetExperimentationConfigurationCommand : AbstractCommand
{
    /// <summary>
    /// May be null, which means the command clears the process's configuration.
    /// </summary>
    private readonly Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.ExperimentationConfiguration? newExperimentationConfiguration;
    /// <summary>
    /// Stored as the internal type so that SetParent can be called on it and on its services.
    /// </summary>
    private readonly Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.ExperimentationConfiguration? oldExperimentationConfiguration;

    public SetExperimentationConfigurationCommand(
        IApplicationProcess applicationProcess,
        Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.ExperimentationConfiguration? newExperimentationConfiguration)
        : base(applicationProcess)
    {
        this.newExperimentationConfiguration = newExperimentationConfiguration;
        // The cast to the internal type throws InvalidCastException at construction for a non-null
        // configuration of any other implementation.
        this.oldExperimentationConfiguration = (Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.ExperimentationConfiguration?)applicationProcess.ExperimentConfiguration;
    }

    /// <summary>
    /// AffectedObject must be the internal ApplicationProcess, or this cast throws.
    /// </summary>
    private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

    protected override void InternalExecute()
    {
        // The property is assigned first, and the parent links are updated afterwards.
        ApplicationProcess.ExperimentConfiguration = newExperimentationConfiguration;

        // Each line uses ?. on the configuration, so nothing runs when the old configuration is
        // null. The as cast skips any service value that is not of the matching internal type.
        oldExperimentationConfiguration?.SetParent(null);
        (oldExperimentationConfiguration?.BusAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BusAccessService)?.SetParent(null);
        (oldExperimentationConfiguration?.BypassService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BypassService)?.SetParent(null);
        (oldExperimentationConfiguration?.DsDaqService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsDaqService)?.SetParent(null);
        (oldExperimentationConfiguration?.DsModelAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsModelAccessService)?.SetParent(null);
        (oldExperimentationConfiguration?.MotionService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.MotionService)?.SetParent(null);
        (oldExperimentationConfiguration?.RttService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.RttService)?.SetParent(null);
        (oldExperimentationConfiguration?.XcpService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.XcpService)?.SetParent(null);
        // The old services and XCP segments are detached before the new ones are attached, so a
        // service or segment that both configurations share stays parented to the process.
        if (oldExperimentationConfiguration?.XcpService.HasValue ?? false)
        {
            // Cast<MemorySegment> throws InvalidCastException if any segment is not a
            // MemorySegment. The HasValue check above keeps Value from being read when there is no
            // XCP service.
            foreach (var item in oldExperimentationConfiguration.XcpService.Value.MemorySegments.Cast<MemorySegment>())
            {
                item.SetParent(null);
            }
        }

        // The new configuration is attached only after the old configuration and all of its
        // children have been detached.
        newExperimentationConfiguration?.SetParent(ApplicationProcess);

        (newExperimentationConfiguration?.BusAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BusAccessService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.BypassService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BypassService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.DsDaqService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsDaqService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.DsModelAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsModelAccessService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.MotionService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.MotionService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.RttService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.RttService)?.SetParent(ApplicationProcess);
        (newExperimentationConfiguration?.XcpService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.XcpService)?.SetParent(ApplicationProcess);
        // The new XCP service's memory segments are parented here, after the service itself, and
        // only when an XCP service is present.
        if (newExperimentationConfiguration?.XcpService.HasValue ?? false)
        {
            foreach (var item in newExperimentationConfiguration.XcpService.Value.MemorySegments.Cast<MemorySegment>())
            {
                item.SetParent(ApplicationProcess);
            }
        }
    }

    /// <summary>
    /// Undo mirrors execute: the new items are detached before the old ones are re-attached. Any
    /// configuration, service or segment that both sides share therefore ends up parented to the
    /// process.
    /// </summary>
    protected override void InternalUndo()
    {
        // This assigns the exact instance read in the constructor, which may be null.
        ApplicationProcess.ExperimentConfiguration = oldExperimentationConfiguration;

        // At configuration level, the new configuration is detached before the old one is
        // re-attached, so a single instance passed as both old and new stays parented.
        newExperimentationConfiguration?.SetParent(null);
        oldExperimentationConfiguration?.SetParent(ApplicationProcess);

        (newExperimentationConfiguration?.BusAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BusAccessService)?.SetParent(null);
        (newExperimentationConfiguration?.BypassService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BypassService)?.SetParent(null);
        (newExperimentationConfiguration?.DsDaqService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsDaqService)?.SetParent(null);
        (newExperimentationConfiguration?.DsModelAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsModelAccessService)?.SetParent(null);
        (newExperimentationConfiguration?.MotionService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.MotionService)?.SetParent(null);
        (newExperimentationConfiguration?.RttService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.RttService)?.SetParent(null);
        (newExperimentationConfiguration?.XcpService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.XcpService)?.SetParent(null);
        // Segments of the new XCP service are released only when that service has a value.
        if (newExperimentationConfiguration?.XcpService.HasValue ?? false)
        {
            foreach (var item in newExperimentationConfiguration.XcpService.Value.MemorySegments.Cast<MemorySegment>())
            {
                item.SetParent(null);
            }
        }


        (oldExperimentationConfiguration?.BusAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BusAccessService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.BypassService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.BypassService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.DsDaqService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsDaqService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.DsModelAccessService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.DsModelAccessService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.MotionService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.MotionService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.RttService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.RttService)?.SetParent(ApplicationProcess);
        (oldExperimentationConfiguration?.XcpService.Value as Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices.XcpService)?.SetParent(ApplicationProcess);
        // The old XCP segments are re-parented last, after the old XCP service, which matches the
        // order used in execute.
        if (oldExperimentationConfiguration?.XcpService.HasValue ?? false)
        {
            foreach (var item in oldExperimentationConfiguration.XcpService.Value.MemorySegments.Cast<MemorySegment>())
            {
                item.SetParent(ApplicationProcess);
            }
        }
    }
}
