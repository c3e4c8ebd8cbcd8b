using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

/// <summary>
/// Class for modifying the target software for one <see cref="ApplicationProcess"/>.
/// </summary>
internal class SetTargetSoftwareCommand : AbstractCommand
{
    // Save the new TargetSoftware instance for execution
    private readonly TargetSoftware? newTargetSoftware;

    // Save the TargetSoftware instance before command execution
    private readonly TargetSoftware? oldTargetSoftware;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetTargetSoftwareCommand" /> class.
    /// </summary>
    /// <param name="applicationProcess"> The <see cref="ApplicationProcess"/> for setting new targetSoftware reference. </param>
    /// <param name="newTargetSoftware"> The new target software. </param>
    public SetTargetSoftwareCommand(ApplicationProcess applicationProcess, TargetSoftware? newTargetSoftware)
        : base(applicationProcess)

    {
        this.newTargetSoftware = newTargetSoftware;
        // The current software is captured for undo and must be the internal TargetSoftware type,
        // or the cast throws.
        this.oldTargetSoftware = (TargetSoftware?)applicationProcess.TargetSoftware;
    }

    /// <summary>
    /// Gets the affected <see cref="ApplicationProcess"/>.
    /// </summary>
    private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

    /// <summary>
    /// Set new target software.
    /// </summary>
    protected override void InternalExecute()
    {
        // Null clears the target software. The parent updates below skip absent values.
        ApplicationProcess.TargetSoftware = newTargetSoftware;
        oldTargetSoftware?.SetParent(null);
        newTargetSoftware?.SetParent(ApplicationProcess);
    }

    /// <summary>
    /// Restore the previous target software.
    /// </summary>
    protected override void InternalUndo()
    {
        ApplicationProcess.TargetSoftware = oldTargetSoftware;
        // Here the new software is detached before the old one is re-attached, so a shared
        // instance ends up parented to the process.
        newTargetSoftware?.SetParent(null);
        oldTargetSoftware?.SetParent(ApplicationProcess);
    }
}
