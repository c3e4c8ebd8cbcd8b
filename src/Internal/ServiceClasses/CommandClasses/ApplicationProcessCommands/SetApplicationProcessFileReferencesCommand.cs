using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    /// <summary>
    /// Replaces an application process's file references and moves the parent link from the old
    /// object to the new one.
    /// </summary>
    internal class SetApplicationProcessFileReferencesCommand : AbstractCommand
    {
        #region Constructors

        public SetApplicationProcessFileReferencesCommand(
            ApplicationProcess app,
            ApplicationProcessFileReferences references
        ) : base(app)
        {
            // Either value may be null; the null-conditional calls skip parenting for a missing
            // object.
            oldReferences = (ApplicationProcessFileReferences)(object)app.FileReferences;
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

            // Parent the new object first, then detach the old one; undo does the reverse.
            newReferences?.SetParent(ApplicationProcess);
            oldReferences?.SetParent(null);
        }

        protected override void InternalUndo()
        {
            ApplicationProcess.FileReferences = oldReferences;

            oldReferences?.SetParent(ApplicationProcess);
            newReferences?.SetParent(null);
        }

        #endregion

        #region Fields

        private readonly ApplicationProcessFileReferences oldReferences;
        private readonly ApplicationProcessFileReferences newReferences;

        #endregion
    } // class SetApplicationProcessFileReferencesCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
