/*
 * Base for outgoing signals: unlike an incoming signal, which holds one connection reference, each
 * one keeps a collection of references, so one output can feed several signal connections.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal abstract class OutSignal : Signal, IOutSignal {
		private readonly ReadOnlyReferenceCollection<ISignalConnection> signalConnectionReferences;

		public virtual IReadOnlyReferenceCollection<ISignalConnection> SignalConnectionReferences
		{
			get
			{
				return signalConnectionReferences;
			}
		}

		/// <summary>
		/// Adds to the collection behind SignalConnectionReferences, so readers see the change
		/// through the same read-only view without getting a new object.
		/// </summary>
		internal void AddSignalConnectionReference(ISignalConnection signalConnectionReference)
		{
			signalConnectionReferences.Add(signalConnectionReference);
		}

		internal void RemoveSignalConnectionReference(ISignalConnection signalConnectionReference)
		{
			signalConnectionReferences.Remove(signalConnectionReference);
		}

		public OutSignal()
		{
			signalConnectionReferences = new ReadOnlyReferenceCollection<ISignalConnection>();
		}
	}
}
