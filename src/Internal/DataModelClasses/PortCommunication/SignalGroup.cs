/*
 * Base for anything that owns signals: direct input and output signals plus nested signal groups,
 * each kept in its own readonly collection and changed only through internal Add/Remove methods.
 * The recursive getters walk the group tree lazily with yield, so each enumeration reads the tree
 * as it is at that moment. SignalGroup adds a back-reference to its enclosing container, which is
 * set only through SetParent.
 */
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication
{
    internal abstract class SignalContainer : NamedSimulationEntity, ISignalContainer
    {
        private readonly ReadOnlyNamedEntityCollection<IInSignal> inSignals;
        private readonly ReadOnlyNamedEntityCollection<IOutSignal> outSignals;
        private readonly ReadOnlyNamedEntityCollection<ISignalGroup> signalGroups;

        /// <summary>
        /// Walks depth-first in post-order, so every group's descendants come before the group
        /// itself. For a container with groups A and B, where A holds A1, the order is A1, A, B.
        /// Nested groups are reached through the ISignalGroup interface, so each implementation's
        /// own traversal is used.
        /// </summary>
        public IEnumerable<ISignalGroup> GetSignalGroupsRecursively()
        {
            foreach (var signalGroup in this.SignalGroups)
            {
                foreach (var child in signalGroup.GetSignalGroupsRecursively())
                {
                    yield return child;
                }

                yield return signalGroup;
            }
        }

        public IEnumerable<IInSignal> GetInSignalsRecursively()
        {
            foreach (var signal in this.InSignals)
            {
                yield return signal;
            }

            // Direct signals come first, followed by the signals of every nested group in the
            // post-order above. With A holding A1, the order is the container's own signals, then
            // A1's, then A's, then B's.
            foreach (var signalGroup in this.GetSignalGroupsRecursively())
            {
                foreach (var signal in signalGroup.InSignals)
                {
                    yield return signal;
                }
            }
        }
        
        /// <summary>
        /// Mirrors GetInSignalsRecursively for output signals, with the same ordering.
        /// </summary>
        public IEnumerable<IOutSignal> GetOutSignalsRecursively()
        {
            foreach (var signal in this.OutSignals)
            {
                yield return signal;
            }

            foreach (var signalGroup in this.GetSignalGroupsRecursively())
            {
                foreach (var signal in signalGroup.OutSignals)
                {
                    yield return signal;
                }
            }
        }

        /// <summary>
        /// Settable from outside with no checks, and separate from the SignalGroup parent link.
        /// </summary>
        public virtual IVpu ParentProcess { get; set; }

        public virtual IReadOnlyNamedEntityCollection<IInSignal> InSignals
        {
            get { return this.inSignals; }
        }

        internal void AddInSignal(IInSignal inSignal)
        {
            this.inSignals.Add(inSignal);
        }

        internal void RemoveInSignal(IInSignal inSignal)
        {
            this.inSignals.Remove(inSignal);
        }

        public virtual IReadOnlyNamedEntityCollection<IOutSignal> OutSignals
        {
            get { return this.outSignals; }
        }

        internal void AddOutSignal(IOutSignal outSignal)
        {
            this.outSignals.Add(outSignal);
        }

        internal void RemoveOutSignal(IOutSignal outSignal)
        {
            this.outSignals.Remove(outSignal);
        }

        public virtual IReadOnlyNamedEntityCollection<ISignalGroup> SignalGroups
        {
            get { return signalGroups; }
        }

        internal void AddSignalGroup(ISignalGroup signalGroup)
        {
            signalGroups.Add(signalGroup);
        }

        internal void RemoveSignalGroup(ISignalGroup signalGroup)
        {
            signalGroups.Remove(signalGroup);
        }

        public SignalContainer()
        {
            this.inSignals = new ReadOnlyNamedEntityCollection<IInSignal>();
            this.outSignals = new ReadOnlyNamedEntityCollection<IOutSignal>();
            this.signalGroups = new ReadOnlyNamedEntityCollection<ISignalGroup>();
        }
    }

    internal class SignalGroup : SignalContainer, ISignalGroup
    {
        /// <summary>
        /// Owning container, null until SetParent is called. Adding a group through AddSignalGroup
        /// does not set it.
        /// </summary>
        private ISignalContainer parent;

        public ISignalContainer Parent
        {
            get { return this.parent; }
        }

        internal void SetParent(ISignalContainer newParent)
        {
            this.parent = newParent;
        }
    }
}
