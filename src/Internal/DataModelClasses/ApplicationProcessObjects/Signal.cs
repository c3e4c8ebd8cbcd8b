/*
 * Describes one named signal with its data type, unit, vector shape, sampling interval and
 * periodic state, plus a back-reference to the signal container holding it. Every property is a
 * plain settable value with no validation.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
    internal class Signal : NamedSimulationEntity, ISignal
    {
        public string Origin { get; set; }
        public ApplicationPortTransmissionType TransmissionType { get; set; }

        /// <summary>
        /// IsVectorial, NumberOfElements and AccessIndex are independent properties, and nothing in
        /// this class makes them agree.
        /// </summary>
        public bool IsVectorial { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }

        public string FunctionModuleId { get; set; }

        public uint NumberOfElements { get; set; }
        public uint AccessIndex { get; set; }

        public SignalDataType DataType { get; set; }

        /// <summary>
        /// Nullable, so null is stored as distinct from an interval of 0.0.
        /// </summary>
        public double? SamplingInterval { get; set; }

        public PeriodicState PeriodicState { get; set; }

        ISignalContainer parent;

        public ISignalContainer Parent
        {
            get { return parent; }
        }
        
        internal void SetParent(ISignalContainer newParent)
        {
            parent = newParent;
        }
    }
}
