/*
 * Changes a bus cluster's protocol as an undoable command. The constructor keeps the requested
 * protocol and the one current at that moment; execute writes the first and undo the second.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
{
    internal class SetBusClusterProtocolCommand : AbstractCommand
    {
        #region Constructors

        public SetBusClusterProtocolCommand(
            BusCluster busCluster,
            BusProtocol protocol
        ) : base(busCluster)
        {
            newProtocol = protocol;
            // Captured at construction, so undo restores this value even if the protocol changed
            // before execute ran.
            oldProtocol = busCluster.Protocol;
        }

        #endregion

        #region Properties

        private BusCluster BusCluster => (BusCluster)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // Only the cluster's own value is set; its channels and their connectors are not
            // touched by this command.
            BusCluster.Protocol = newProtocol;
        }

        protected override void InternalUndo()
        {
            BusCluster.Protocol = oldProtocol;
        }

        #endregion

        #region Fields

        private readonly BusProtocol oldProtocol;
        private readonly BusProtocol newProtocol;

        #endregion
    } // class SetBusClusterProtocolCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusClusterCommands
