/*
 * Base for incoming signals: each one holds a single reference to the signal connection that feeds
 * it, set or cleared through internal methods, while callers see it only through the reference
 * wrapper.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal abstract class InSignal : Signal, IInSignal {
		/// <summary>
		/// Created in the constructor and never replaced, so the wrapper returned by
		/// SignalConnectionReference stays the same object and only its Value changes.
		/// </summary>
		private readonly SimulationObjectReference<ISignalConnection> signalConnectionReference;

		public virtual ISimulationObjectReference<ISignalConnection> SignalConnectionReference
		{
			get
			{
				return signalConnectionReference;
			}
		}

		internal void SetSignalConnectionReference(ISignalConnection signalConnectionReference)
		{
			this.signalConnectionReference.Value = signalConnectionReference;
		}

		internal void ResetSignalConnectionReference()
		{
			signalConnectionReference.Value = null;
		}

		public InSignal()
		{
			signalConnectionReference = new SimulationObjectReference<ISignalConnection>();
		}
	}
}
