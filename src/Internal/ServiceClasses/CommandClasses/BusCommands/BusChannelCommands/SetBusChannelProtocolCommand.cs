/*
 * Switches a bus channel's protocol as an undoable command. It stores the requested protocol and
 * the one current at construction; execute and undo each write one of them.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusChannelCommands
{
    internal class SetBusChannelProtocolCommand : AbstractCommand
    {
        #region Construtors

        public SetBusChannelProtocolCommand(
            BusChannel affectedEntity,
            BusProtocol protocol
        ) : base(affectedEntity)
        {
            this.protocol = protocol;
            // Read through the cast property rather than the parameter; this depends on the base
            // constructor having already run, which it has before this body.
            oldProtocol = BusChannel.Protocol;
        }

        #endregion

        #region Properties

        private BusChannel BusChannel => (BusChannel)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            BusChannel.Protocol = protocol;
        }

        protected override void InternalUndo()
        {
            BusChannel.Protocol = oldProtocol;
        }

        #endregion

        #region Fields

        /// <summary>
        /// The field named protocol holds the new value; oldProtocol holds the construction-time
        /// value used by undo.
        /// </summary>
        private readonly BusProtocol protocol;
        private readonly BusProtocol oldProtocol;

        #endregion
    } // class SetBusChannelProtocolCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BusCommands.BusChannelCommands
