/*
 * Removes an application process from its executable application as an undoable command. The
 * constructor queues commands in PreCommands that clear the channel reference of each connected
 * bus connector and delete every signal connection on the process's in- and out-signals, which are
 * gathered recursively. InternalExecute detaches the process and records its file references, and
 * InternalUndo reattaches it to the same application. Dispose destroys the process and deletes its
 * working directory only while the removal is in effect, so an undone removal leaves both in
 * place.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortConnectionCommands;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Remove an application process.
    /// </summary>
    internal class RemoveApplicationProcessCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// Parent the process is removed from and re-added to on undo. It is fixed at construction.
        /// </summary>
        private readonly ExecutableApplication executableApplication;

        /// <summary>
        /// Set only by InternalExecute. It stays null if the command is disposed without having
        /// executed, and the null-conditional check in Dispose covers that case.
        /// </summary>
        private ApplicationProcessFileReferences fileReferences;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveApplicationProcessCommand"/> class.
        /// </summary>
        /// <param name="executableApplication">Executable application.</param>
        /// <param name="applicationProcess">Application process.</param>
        public RemoveApplicationProcessCommand(ExecutableApplication executableApplication, ApplicationProcess applicationProcess) :
            base(executableApplication, applicationProcess)
        {
            this.executableApplication = executableApplication;

            // Only connectors that currently point at a channel get a reset command. A connector
            // without a channel reference is skipped.
            foreach (var busConnector in applicationProcess.BusConnectors)
            {
                if (busConnector.ChannelReference.HasValue)
                {
                    var command = new SetBusConnectorReferenceCommand((BusConnector)busConnector, null);
                    PreCommands.Add(command);
                }
            }

            // An in-signal holds at most one connection through a nullable reference, so each one
            // yields at most one delete command.
            foreach (var inSignal in applicationProcess.GetInSignalsRecursively())
            {
                if (inSignal.SignalConnectionReference.HasValue)
                {
                    var pc = new DeletePortConnectionCommand((SignalConnection)inSignal.SignalConnectionReference.Value);
                    PreCommands.Add(pc);
                }
            }

            // An out-signal can fan out to several connections, so each reference gets its own
            // delete command. An out-signal with no connections adds nothing.
            foreach (var outSignal in applicationProcess.GetOutSignalsRecursively())
            {
                foreach (var signalConnectionReference in outSignal.SignalConnectionReferences)
                {
                    var pc = new DeletePortConnectionCommand((SignalConnection)signalConnectionReference);
                    PreCommands.Add(pc);
                }
            }
        }

        private ApplicationProcess ApplicationProcess
        {
            get { return (ApplicationProcess)AffectedObject; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            // The parent link is cleared before the application drops the process. InternalUndo
            // keeps the same order, setting the parent before re-adding.
            ApplicationProcess.SetParent(null);
            executableApplication.RemoveApplicationProcess(ApplicationProcess);
            // Captured at execute time for Dispose, which reads the working directory only from
            // this field.
            fileReferences = (ApplicationProcessFileReferences)ApplicationProcess.FileReferences;
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            ApplicationProcess.SetParent(executableApplication);
            executableApplication.AddApplicationProcess(ApplicationProcess);
        }

        /// <summary>
        /// Clean up the deleted object.
        /// </summary>
        public override void Dispose()
        {
            // Cleanup happens only while the removal stands, in the Executed or Redone status. In
            // any other status, such as after an undo, the process is back in the application and
            // is neither destroyed nor stripped of its files.
            if ((CurrentStatus == CommandCurrentStatus.Redone) || (CurrentStatus == CommandCurrentStatus.Executed))
            {
                ApplicationProcess.Destroy();

                // Skipped when execute never ran and the field is null, or when the references
                // carry no working directory.
                if (fileReferences?.WorkingDirectory != null)
                {
                    var workingDirectory = new DirectoryAccess(fileReferences.WorkingDirectory);
                    if (workingDirectory.Exists)
                    {
                        workingDirectory.Delete(true);
                    }
                }
            }

            // Base disposal runs in every status, after the cleanup above.
            base.Dispose();
        }
    }
}
