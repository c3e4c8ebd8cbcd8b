using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to add an application process to an executable application
    /// </summary>
    internal class AddApplicationProcessCommand : AbstractAddCommand
    {
        /// <summary>
        /// <see cref="ExecutableApplication"/> reference to be manipulated
        /// </summary>
        private readonly ExecutableApplication ea;

        /// <summary>
        /// <see cref="ExecutableApplication"/> object used to re-establish old state
        /// </summary>
        private readonly ExecutableApplication oldParent;

        /// <summary>
        /// <see cref="ApplicationProcessFileReferences"/> object used to store information about generated folder structure for deletion
        /// </summary>
        private ApplicationProcessFileReferences fileReferences;

        /// <summary>
        /// default ctor to initialize the command
        /// </summary>
        /// <param name="applicationProcess">application process to be added</param>
        /// <param name="ea">executable application which will contain the added application process</param>
        public AddApplicationProcessCommand(ApplicationProcess applicationProcess, ExecutableApplication ea) : base(ea, applicationProcess)
        {
            // Target container, which may differ from the process's parent at construction.
            this.ea = ea;
            // The parent at construction, possibly null, is restored on undo instead of clearing
            // it.
            this.oldParent = (ExecutableApplication)applicationProcess.Parent;
        }

        /// <summary>
        /// Contains the <see cref="ApplicationProcess"/> which was injected via constructor
        /// </summary>
        private ApplicationProcess ApplicationProcess => (ApplicationProcess)AffectedObject;

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // The process is set as its own ParentProcess, making it the root of its process
            // hierarchy.
            ea.AddApplicationProcess(ApplicationProcess);
            ApplicationProcess.SetParent(ea);
            ApplicationProcess.ParentProcess = ApplicationProcess;
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            ea.RemoveApplicationProcess(ApplicationProcess);
            ApplicationProcess.SetParent(oldParent);
            // The file references are read after removal, so Dispose can find the working
            // directory created while the command was in effect.
            ApplicationProcess.ParentProcess = null;

            // store here to prevent a null ref exception if FileReferences was not set yet. In this case not creating folders while executing saves the folder from being deleted
            this.fileReferences = (ApplicationProcessFileReferences)ApplicationProcess.FileReferences;
        }

        /// <inheritdoc cref="AbstractCommand.Dispose"/>
        public override void Dispose()
        {
            // Cleanup happens only when the process is not in the model, either undone or never
            // executed; otherwise only the base dispose runs.
            if (CurrentStatus != CommandCurrentStatus.Undone && CurrentStatus != CommandCurrentStatus.NotExecuted)
            {
                base.Dispose();
                return;
            }

            // The process is destroyed before its working directory is deleted.
            ApplicationProcess.Destroy();

            // Delete working directory if it exists
            if (fileReferences?.WorkingDirectory != null)
            {
                // fileReferences is set only by undo, so a never-executed command deletes no
                // directory.
                DirectoryAccess workingDirectory = new DirectoryAccess(fileReferences.WorkingDirectory);
                if (workingDirectory.Exists)
                {
                    // Deletes recursively, with all contents.
                    workingDirectory.Delete(true);
                }
            }

            base.Dispose();
        }
    }
}
