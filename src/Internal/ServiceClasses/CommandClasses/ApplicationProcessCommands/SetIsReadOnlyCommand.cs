using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

/// <summary>
/// Command class for the <see cref="ApplicationProcess.IsReadOnly"/> and <see cref="TargetMachine.IsReadOnly"/> property.
/// </summary>
internal class SetIsReadOnlyCommand : AbstractCommand
{
    private readonly bool newIsReadOnly;
    private readonly bool oldIsReadOnly;

    /// <summary>
    /// Initializes a new instance of the <see cref="SetIsReadOnlyCommand" /> class.
    /// </summary>
    /// <param name="vpu"> The <see cref="IApplicationProcess"/> or <see cref="ITargetMachine"/> to modify. </param>
    /// <param name="isReadOnly"> The new value for <see cref="IApplicationProcess.IsReadOnly"/> or <see cref="ITargetMachine.IsReadOnly"/> . </param>
    public SetIsReadOnlyCommand(IVpu vpu, bool isReadOnly)
        : base(vpu)

    {
        newIsReadOnly = isReadOnly;
        // The previous flag is read through IVpu, so the same command serves both application
        // processes and target machines.
        oldIsReadOnly = vpu.IsReadOnly;
    }

    /// <summary>
    /// Execute the command, i.e. change the value for the property <see cref="IApplicationProcess.IsReadOnly"/> or <see cref="ITargetMachine.IsReadOnly"/>.
    /// </summary>
    protected override void InternalExecute()
    {
        if (AffectedObject is ApplicationProcess process)
        {
            process.IsReadOnly = newIsReadOnly;
        }
        else
        {
            // Target machines and simulator extensions (PmSimExtServices) set the flag through
            // their common Vpu base.
            var vpu = (Vpu)AffectedObject;
            vpu.IsReadOnly = newIsReadOnly;
        }
    }

    /// <summary>
    /// Undo the command execution, i.e. revert the value for the property <see cref="IApplicationProcess.IsReadOnly"/> or <see cref="ITargetMachine.IsReadOnly"/>.
    /// </summary>
    protected override void InternalUndo()
    {
        if (AffectedObject is ApplicationProcess process)
        {
            process.IsReadOnly = oldIsReadOnly;
        }
        else
        {
            // Same as execute: any other VPU is reset through the Vpu base.
            var vpu = (Vpu)AffectedObject;
            vpu.IsReadOnly = oldIsReadOnly;
        }
    }
}
