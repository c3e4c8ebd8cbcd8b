/*
 * Adds a channel to a bus cluster as an undoable command. The channel is the affected object, and
 * the cluster is kept in its own field. Execute adds the channel to the cluster and parents it
 * there; undo removes it and clears its parent.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
{
    internal class AddBusChannelCommand : AbstractAddCommand
    {
        #region Constructors

        public AddBusChannelCommand(
            BusCluster busCluster,
            BusChannel busChannel
        ) : base(busCluster, busChannel)
        {
            // Stored separately because AffectedObject here is the channel, not the cluster.
            this.busCluster = busCluster;
        }

        #endregion

        #region Properties

        private BusChannel BusChannel => (BusChannel)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            busCluster.AddChannel(BusChannel);
            BusChannel.SetParent(busCluster);
        }

        protected override void InternalUndo()
        {
            busCluster.RemoveChannel(BusChannel);
            // Reverse of execute: the channel is removed first, then its parent link is cleared.
            BusChannel.SetParent(null);
        }

        #endregion

        #region Fields

        private readonly BusCluster busCluster;

        #endregion
    } // class AddBusChannelCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
