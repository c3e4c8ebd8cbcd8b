using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

using libraries = Libraries.DataModel;

/// <summary>
/// The command class for setting simulation module.
/// </summary>
internal class SetTargetSimulationModuleCommand : AbstractCommand
{
    // Save the TargetSimulationModule instance before command execution
    private readonly TargetSimulationModule? oldSimulationModule;

    // Save the new TargetSimulationModule instance for execution
    private readonly TargetSimulationModule? newSimulationModule;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetTargetSimulationModuleCommand"/> class.
    /// </summary>
    /// <param name="app">The <see cref="ApplicationProcess"/> instance to modify.</param>
    /// <param name="targetSimulationModule">The TargetSimulationModule instance.</param>
    public SetTargetSimulationModuleCommand(ApplicationProcess app, TargetSimulationModule? targetSimulationModule)
        : base(app)
    {
        this.newSimulationModule = targetSimulationModule;
        // The previous module is captured at construction and cast to the internal type, which
        // fails for any other implementation. Null means no module was set.
        this.oldSimulationModule = (TargetSimulationModule?)app.TargetSimulationModule;
    }

    /// <summary>
    /// Gets the affected <see cref="ApplicationProcess"/>.
    /// </summary>
    private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

    /// <summary>
    /// Set the Target Simulation Module and the parents of new and old targetSimulationModule.
    /// </summary>
    protected override void InternalExecute()
    {
        ApplicationProcess.TargetSimulationModule = newSimulationModule;
        // The old module is released, then the new one gains the process as parent. Passing
        // the same instance as old and new leaves it parented.
        oldSimulationModule?.SetParent(null);
        newSimulationModule?.SetParent(ApplicationProcess);
    }

    /// <summary>
    /// Set the Target Simulation Module and the parents of new and old targetSimulationModule.
    /// </summary>
    protected override void InternalUndo()
    {
        ApplicationProcess.TargetSimulationModule = oldSimulationModule;
        // The new module is detached before the old one is re-attached. If both are the same
        // instance, it ends up parented.
        newSimulationModule?.SetParent(null);
        oldSimulationModule?.SetParent(ApplicationProcess);
    }
}
