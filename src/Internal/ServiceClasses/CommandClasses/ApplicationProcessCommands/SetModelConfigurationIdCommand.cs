using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

/// <summary>
/// Class for modifying the model configuration id for one <see cref="ApplicationProcess"/>.
/// </summary>
internal class SetModelConfigurationIdCommand : AbstractCommand
{
    private readonly uint newModelConfigurationId;
    private readonly uint oldModelConfigurationId;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetModelConfigurationIdCommand" /> class.
    /// </summary>
    /// <param name="applicationProcess"> The <see cref="ApplicationProcess"/> for setting new id. </param>
    /// <param name="modelConfigurationId"> New value of model configuration Id</param>
    public SetModelConfigurationIdCommand(IApplicationProcess applicationProcess, uint modelConfigurationId)
        : base(applicationProcess)

    {
        // The old id is captured when the command is built, so undo returns to that value even if
        // the id changed between construction and execution.
        newModelConfigurationId = modelConfigurationId;
        oldModelConfigurationId = applicationProcess.ModelConfigurationId;
    }

    /// <summary>
    /// Gets the affected <see cref="ApplicationProcess"/>.
    /// </summary>
    private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

    /// <summary>
    /// Set new model configuration id.
    /// </summary>
    protected override void InternalExecute()
    {
        ApplicationProcess.ModelConfigurationId = newModelConfigurationId;
    }

    /// <summary>
    /// Restore the previous model configuration id.
    /// </summary>
    protected override void InternalUndo()
    {
        ApplicationProcess.ModelConfigurationId = oldModelConfigurationId;
    }
}
