/*
 * Changes the MIME type of a binary signal undoably; the old type is read through the interface at
 * construction, while both writes go through the concrete in- or out-signal type.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetMimeTypeCommand : AbstractCommand
    {
        private readonly string newMimeType;
        private readonly string oldMimeType;

        public SetMimeTypeCommand(IBinarySignal signal, string mimeType)
            : base(signal)
        {
            this.newMimeType = mimeType;
            this.oldMimeType = signal.MimeType;
        }

        private IBinarySignal BinarySignal => (IBinarySignal)AffectedObject;

        protected override void InternalExecute()
        {
            // An in-signal is tried first; the return below keeps the out-signal branch from
            // running.
            var binInSignal = this.BinarySignal as BinaryInSignal;
            if (binInSignal != null)
            {
                ((BinaryInSignal)this.BinarySignal).MimeType = this.newMimeType;
                return;
            }

            // A signal of neither concrete type is left unchanged here and in undo, with no error
            // raised.
            var binOutSignal = this.BinarySignal as BinaryOutSignal;
            if (binOutSignal != null)
            {
                ((BinaryOutSignal)this.BinarySignal).MimeType = this.newMimeType;
            }
        }

        protected override void InternalUndo()
        {
            // Undo mirrors execute's type checks and writes the stored old type instead.
            var binInSignal = this.BinarySignal as BinaryInSignal;
            if (binInSignal != null)
            {
                ((BinaryInSignal)this.BinarySignal).MimeType = this.oldMimeType;
                return;
            }

            var binOutSignal = this.BinarySignal as BinaryOutSignal;
            if (binOutSignal != null)
            {
                ((BinaryOutSignal)this.BinarySignal).MimeType = this.oldMimeType;
            }
        }
    }
}
