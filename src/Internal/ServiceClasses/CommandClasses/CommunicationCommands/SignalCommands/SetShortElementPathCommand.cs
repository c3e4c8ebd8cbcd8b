/*
 * Sets a signal's ShortElementPath as an undoable command. It saves the previous path at
 * construction and writes it back on undo.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    /// <summary>
    /// Set the ShortElementPath property of a signal.
    /// </summary>
    internal class SetShortElementPathCommand : AbstractCommand
    {
        private readonly string newShortElementPath;

        private readonly string oldShortElementPath;

        public SetShortElementPathCommand(Signal port, string shortElementPath)
            : base(port)
        {
            newShortElementPath = shortElementPath;
            // The old path is read from the argument directly rather than through the Signal
            // property. Undo restores this string unchanged, including null.
            oldShortElementPath = port.ShortElementPath;
        }

        private Signal Signal => (Signal)AffectedObject;

        protected override void InternalExecute()
        {
            Signal.ShortElementPath = newShortElementPath;
        }

        protected override void InternalUndo()
        {
            Signal.ShortElementPath = oldShortElementPath;
        }
    }
}
