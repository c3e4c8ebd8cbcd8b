using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands
{
    /// <summary>
    /// command to add a <see cref="BusCluster"/> to a <see cref="ExecutableApplication"/>
    /// </summary>
    internal class AddBusClusterCommand : AbstractAddCommand
    {
        /// <summary>
        /// <see cref="ExecutableApplication"/> reference to be manipulated
        /// </summary>
        private readonly ExecutableApplication executableApplication;

        /// <summary>
        /// default ctor used for initialization
        /// </summary>
        /// <param name="executableApplication">executable application which will contain the added bus cluster</param>
        /// <param name="busCluster"> bus cluster to be added</param>
        public AddBusClusterCommand(ExecutableApplication executableApplication, BusCluster busCluster) : base(executableApplication, busCluster)
        {
            // The bus cluster is passed to the base and read back through AffectedObject.
            this.executableApplication = executableApplication;
        }
        private BusCluster BusCluster => (BusCluster)AffectedObject;

        /// <inheritdoc cref="AbstractCommand.InternalExecute"/>
        protected override void InternalExecute()
        {
            // The parent is set before adding, and undo clears it before removing.
            BusCluster.SetParent(executableApplication);
            executableApplication.AddBusCluster(BusCluster);
        }

        /// <inheritdoc cref="AbstractCommand.InternalUndo"/>
        protected override void InternalUndo()
        {
            BusCluster.SetParent(null);
            executableApplication.RemoveBusCluster(BusCluster);
        }
    }
}
