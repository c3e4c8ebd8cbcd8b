/*
 * Services for a binary output signal built on OutSignalServices. The only addition changes the
 * MIME type through a command executed in the current transaction.
 */
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
	internal class BinaryOutSignalServices : OutSignalServices, IBinaryOutSignalServices
	{
		public BinaryOutSignalServices(IBinaryOutSignal binarySignal, Transaction currentTransaction) : base(binarySignal, currentTransaction)
		{
		}

		private IBinaryOutSignal BinarySignal => (IBinaryOutSignal)ServicedObject;

		/// <inheritdoc />
		public void SetMimeType(string mimeType)
		{
			// Only a differing value, compared as plain strings with two nulls counted equal,
			// produces a command, so an unchanged type leaves the transaction untouched.
			if (mimeType != BinarySignal.MimeType)
			{
				var command = new SetMimeTypeCommand(BinarySignal, mimeType);
				command.Execute(CurrentTransaction);
			}
		}
	}
}
