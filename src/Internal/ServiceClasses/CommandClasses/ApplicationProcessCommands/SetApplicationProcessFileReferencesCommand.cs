/*
 * Replaces an application process's file-references object as an undoable command. The constructor
 * captures the current object and the replacement. Execute assigns the replacement and moves the
 * parent link from the old object to the new one. Undo assigns the old object back and moves the
 * link back. Either side may be null, and then only the non-null side has its parent changed.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetApplicationProcessFileReferencesCommand : AbstractCommand
    {
        #region Constructors

        public SetApplicationProcessFileReferencesCommand(
            ApplicationProcess app,
            ApplicationProcessFileReferences references
        ) : base(app)
        {
            // Captured when the command is built, not when it runs, so undo restores whatever was
            // current at construction. The explicit cast throws if the stored object is of another
            // type; null passes through.
            oldReferences = (ApplicationProcessFileReferences)app.FileReferences;
            newReferences = references;
        }

        #endregion

        #region Properties

        private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            ApplicationProcess.FileReferences = newReferences;

            // Detach the old object first, then parent the new one, so the same object stays parented;
            // undo does the reverse.
            oldReferences?.SetParent(null);
            newReferences?.SetParent(ApplicationProcess);
        }

        protected override void InternalUndo()
        {
            ApplicationProcess.FileReferences = oldReferences;

            newReferences?.SetParent(null);
            oldReferences?.SetParent(ApplicationProcess);
        }

        #endregion

        #region Fields

        private readonly ApplicationProcessFileReferences oldReferences;
        private readonly ApplicationProcessFileReferences newReferences;

        #endregion
    } // class SetApplicationProcessFileReferencesCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
