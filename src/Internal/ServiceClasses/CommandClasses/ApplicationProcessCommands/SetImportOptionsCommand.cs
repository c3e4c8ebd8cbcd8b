/*
 * Swaps an application process's import options as an undoable command and keeps the options'
 * parent link in line with that swap. The constructor reads the current options as the old value.
 * Execute sets the new options through SetImportOptions and then updates the parents. Undo
 * restores the old options, detaches the new ones and re-attaches the old ones. A null on either
 * side skips that side's parent update.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;

internal class SetImportOptionsCommand : AbstractCommand
{
    private readonly Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ImportOptions? importOptions;
    private readonly Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ImportOptions? oldImportOptions;

    public SetImportOptionsCommand(IApplicationProcess affectedObject, Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ImportOptions? importOptions)
        : base(affectedObject)
    {
        this.importOptions = importOptions;
        // This reads ImportOptions.Value and casts it to the internal type. A non-null value of
        // another implementation throws InvalidCastException.
        oldImportOptions = (Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.ImportOptions?)affectedObject.ImportOptions.Value;
    }

    private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

    protected override void InternalExecute()
    {
        ApplicationProcess.SetImportOptions(importOptions);
        // The old options are detached before the new ones are attached. If both are the same
        // instance, it stays attached.
        oldImportOptions?.SetParent(null);
        importOptions?.SetParent(ApplicationProcess);
    }

    protected override void InternalUndo()
    {
        ApplicationProcess.SetImportOptions(oldImportOptions);
        // Detaching before re-attaching means an instance passed as both new and old is still
        // attached after undo.
        importOptions?.SetParent(null);
        oldImportOptions?.SetParent(ApplicationProcess);
    }
}
