/*
 * Replaces a communication package's protocol as an undoable command. The constructor records the
 * package's current protocol, execute writes the new protocol, and undo writes the recorded one
 * back.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands
{
    internal class SetCommunicationPackageProtocolCommand : AbstractCommand
    {
        private readonly CommunicationProtocol protocol;
        private readonly CommunicationProtocol oldProtocol;

        public SetCommunicationPackageProtocolCommand(CommunicationPackage communicationPackage, CommunicationProtocol protocol)
            : base(communicationPackage)
        {
            this.protocol = protocol;
            // The old value is captured at construction, not at execute, so undo restores the
            // protocol the package had when the command was built.
            oldProtocol = communicationPackage.Protocol;
        }

        private CommunicationPackage CommunicationPackage => (CommunicationPackage)AffectedObject;

        protected override void InternalExecute()
        {
            CommunicationPackage.Protocol = protocol;
        }

        protected override void InternalUndo()
        {
            CommunicationPackage.Protocol = oldProtocol;
        }
    }
}
