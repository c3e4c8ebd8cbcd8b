/*
 * Services for a binary input signal whose base InSignalServices is typed on byte. The only
 * addition changes the MIME type through a command executed in the current transaction.
 */
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
	internal class BinaryInSignalServices : InSignalServices<byte>, IBinaryInSignalServices
	{
		public BinaryInSignalServices(IBinaryInSignal binarySignal, Transaction currentTransaction) : base(binarySignal, currentTransaction)
		{
		}

		private IBinaryInSignal BinarySignal => (IBinaryInSignal)ServicedObject;

		/// <inheritdoc />
		public void SetMimeType(string mimeType)
		{
			// Plain string inequality, so null is an accepted value, and the same value, null
			// included, issues no command.
			if (mimeType != BinarySignal.MimeType)
			{
				var command = new SetMimeTypeCommand(BinarySignal, mimeType);
				command.Execute(CurrentTransaction);
			}
		}
	}
}
