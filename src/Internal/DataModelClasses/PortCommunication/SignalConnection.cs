/*
 * Connection entry that links one input signal to one output signal and belongs to a communication
 * package. Both ends are held in reference wrappers that are created once in the constructor and
 * changed only through the internal Set/Reset pairs. The public properties therefore always return
 * the same wrapper objects, while each wrapper's Value moves between a signal and null.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication
{
    internal class SignalConnection : SimulationEntity, ISignalConnection
    {
        private readonly SimulationObjectReference<IInSignal> inSignalReference;
        private readonly SimulationObjectReference<IOutSignal> outSignalReference;
        /// <summary>
        /// Back-reference to the owning package, kept in a plain field. It is null until SetParent
        /// is called and is not tied to any package collection here.
        /// </summary>
        private ICommunicationPackage parent;

        public virtual ISimulationObjectReference<IInSignal> InSignalReference
        {
            get { return this.inSignalReference; }
        }

        internal void SetInSignalReference(IInSignal inSignalReference)
        {
            this.inSignalReference.Value = inSignalReference;
        }

        internal void ResetInSignalReference()
        {
            this.inSignalReference.Value = null;
        }

        public virtual ISimulationObjectReference<IOutSignal> OutSignalReference
        {
            get { return this.outSignalReference; }
        }

        internal void SetOutSignalReference(IOutSignal outSignalReference)
        {
            this.outSignalReference.Value = outSignalReference;
        }

        internal void ResetOutSignalReference()
        {
            this.outSignalReference.Value = null;
        }

        public ICommunicationPackage Parent
        {
            get { return this.parent; }
        }

        internal void SetParent(ICommunicationPackage newParent)
        {
            this.parent = newParent;
        }

        public SignalConnection()
        {
            this.inSignalReference = new SimulationObjectReference<IInSignal>();
            this.outSignalReference = new SimulationObjectReference<IOutSignal>();
        }
    }
}
