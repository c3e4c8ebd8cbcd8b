/*
 * Undoable command that sets the Version string of an application process and remembers the
 * version it had when the command was built.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands
{
    internal class SetVersionCommand : AbstractCommand
    {
        private readonly string newVersion;
        private readonly string oldVersion;

        public SetVersionCommand(IApplicationProcess applicationProcess, string version) : base(applicationProcess)
        {
            newVersion = version;
            // Captured at construction rather than at execute, so undo restores this value,
            // including null, even if Version was changed in between.
            oldVersion = applicationProcess.Version;
        }

        private ApplicationProcess ApplicationProcess => (ApplicationProcess) AffectedObject;

        protected override void InternalExecute()
        {
            ApplicationProcess.Version = newVersion;
        }

        protected override void InternalUndo()
        {
            ApplicationProcess.Version = oldVersion;
        }
    }
}
