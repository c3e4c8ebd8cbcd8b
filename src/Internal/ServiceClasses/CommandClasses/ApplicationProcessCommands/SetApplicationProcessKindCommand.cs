/*
 * Changes an application process's kind as an undoable command. The constructor records the
 * requested kind and the kind current at that moment; execute writes the new kind and undo writes
 * the recorded one back.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetApplicationProcessKindCommand : AbstractCommand
    {
        #region Constructors

        public SetApplicationProcessKindCommand(
            ApplicationProcess applicationProcess,
            ApplicationProcessKind kind
        ) : base(applicationProcess)
        {
            newKind = kind;
            // Read at construction, so undo overwrites any change made between building and
            // executing the command.
            oldKind = applicationProcess.ApplicationProcessKind;
        }

        #endregion

        #region Properties

        private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // No parent links are touched, unlike the file-references command; only the value is
            // swapped.
            ApplicationProcess.ApplicationProcessKind = newKind;
        }

        protected override void InternalUndo()
        {
            ApplicationProcess.ApplicationProcessKind = oldKind;
        }

        #endregion

        #region Fields

        private readonly ApplicationProcessKind newKind;
        private readonly ApplicationProcessKind oldKind;

        #endregion
    } // class SetApplicationProcessKindCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
