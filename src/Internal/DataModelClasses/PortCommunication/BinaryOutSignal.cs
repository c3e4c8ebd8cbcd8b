/*
 * Describes an outgoing signal whose elements are bytes, reporting the Binary data type and a
 * variable size, and carrying a MIME type.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal class BinaryOutSignal : OutSignal<byte>, IBinaryOutSignal {
		public override SignalDataType DataType
		{
			get
			{
				return SignalDataType.Binary;
			}
		}

		/// <summary>
		/// Always reads as true: only the getter is overridden, so a value written through the base
		/// setter is never returned here.
		/// </summary>
		public override bool IsVariableSize
		{
			get
			{
				return true;
			}
		}

		internal override void Initialize()
		{
			base.Initialize();

			MimeType = "";
		}

		public virtual string MimeType { get; set; }
	}
}
