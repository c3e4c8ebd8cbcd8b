/*
 * Removes a bus cluster from its executable application as an undoable command. For each channel
 * of the cluster, the constructor queues a command in PreCommands that clears the channel
 * reference of every connector listed on that channel. InternalExecute detaches the cluster and
 * drops it from the application, and InternalUndo puts it back. There is no Dispose override, so
 * the cluster is not destroyed here.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusConnectorCommands;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// Remove a bus cluster.
    /// </summary>
    internal class RemoveBusClusterCommand : AbstractRemoveCommand
    {
        /// <summary>
        /// Stored separately because AffectedObject holds the cluster, not the application.
        /// </summary>
        private readonly ExecutableApplication executableApplication;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBusClusterCommand"/> class.
        /// </summary>
        /// <param name="executableApplication">Executable application.</param>
        /// <param name="busCluster">Bus cluster.</param>
        public RemoveBusClusterCommand(ExecutableApplication executableApplication, BusCluster busCluster) : base(executableApplication, busCluster)
        {
            this.executableApplication = executableApplication;

            foreach (var busChannel in busCluster.Channels)
            {
                // There is no HasValue check here, so every connector listed on a channel gets a
                // reset command.
                foreach (var busConnector in busChannel.ConnectorReferences)
                {
                    var command = new SetBusConnectorReferenceCommand((BusConnector)busConnector, null);
                    PreCommands.Add(command);
                }
            }
        }

        private BusCluster BusCluster
        {
            get { return (BusCluster)AffectedObject; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void InternalExecute()
        {
            // The parent is cleared first and then the cluster is removed. Undo sets the parent
            // before re-adding.
            BusCluster.SetParent(null);
            executableApplication.RemoveBusCluster(BusCluster);
        }

        /// <summary>
        /// Un-does the command.
        /// </summary>
        protected override void InternalUndo()
        {
            BusCluster.SetParent(executableApplication);
            executableApplication.AddBusCluster(BusCluster);
        }
    }
}
