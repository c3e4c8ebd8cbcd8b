/*
 * Abstract base for every signal. The subclass fixes the data type, and everything else is
 * settable metadata such as unit, element count, sampling interval and transmission type. It also
 * holds an optional extension data dictionary and a back-link to its signal container, both
 * changed only through internal methods.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal abstract class Signal : NamedSimulationEntity, ISignal {
		public abstract SignalDataType DataType { get; }

		public virtual string Origin { get; set; }

		public virtual ApplicationPortTransmissionType TransmissionType { get; set; }

		public virtual bool IsVectorial { get; set; }

		public virtual string Description { get; set; }

		public virtual string Unit { get; set; }

		public virtual string FunctionModuleId { get; set; }

		public virtual uint NumberOfElements { get; set; }

		public virtual uint AccessIndex { get; set; }

		public virtual double? SamplingInterval { get; set; }

		public virtual PeriodicState PeriodicState { get; set; }

		public virtual bool IsVariableSize { get; set; }

		public virtual string ShortElementPath { get; set; }

		/// <summary>
		/// Created once in the constructor; SetExtensionData and ResetExtensionData only change its
		/// Value, so the object returned by ExtensionData stays the same.
		/// </summary>
		private readonly SimulationObjectNullable<IExtensionDataDictionary> extensionData;

		public virtual ISimulationObjectNullable<IExtensionDataDictionary> ExtensionData
		{
			get
			{
				return extensionData;
			}
		}

		internal void SetExtensionData(IExtensionDataDictionary extensionData)
		{
			this.extensionData.Value = extensionData;
		}

		internal void ResetExtensionData()
		{
			extensionData.Value = null;
		}

		private ISignalContainer parent;

		public ISignalContainer Parent {
			get
			{
				return parent;
			}
		}

		internal void SetParent(ISignalContainer newParent)
		{
			parent = newParent;
		}

		internal override void Initialize()
		{
			base.Initialize();
		}

		public Signal()
		{
			extensionData = new SimulationObjectNullable<IExtensionDataDictionary>();
		}
	}
}
