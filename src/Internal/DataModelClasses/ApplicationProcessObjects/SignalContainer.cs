/*
 * Base for containers holding in-signals, out-signals and nested signal groups, each kept in a
 * collection that the constructor creates and only the internal Add and Remove methods change. The
 * Get...Recursively methods are lazy iterators over the group tree. GetSignalGroupsRecursively
 * lists groups children-first. The signal methods list the container's own signals first, then the
 * direct signals of each group in that same order. Nothing is walked until the result is
 * enumerated, so each enumeration reflects the collections at that time.
 */
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
    internal abstract class SignalContainer : NamedSimulationEntity, ISignalContainer
    {
        /// <summary>
        /// Post-order walk: if top-level group A holds B, B holds C, and D is A's sibling, it
        /// yields C, B, A, D.
        /// </summary>
        public IEnumerable<ISignalGroup> GetSignalGroupsRecursively()
        {
            foreach (var signalGroup in SignalGroups)
            {
                // First we go deep ...
                foreach (var innerSignalGroup in signalGroup.GetSignalGroupsRecursively())
                {
                    yield return innerSignalGroup;
                }

                // ... then we go wide. That feels wrong, but it's COSI1's behavior.
                yield return signalGroup;
            }
        }

        public IEnumerable<IInSignal> GetInSignalsRecursively()
        {
            foreach (var inSignal in InSignals)
            {
                yield return inSignal;
            }

            // Only each group's own InSignals are read, because GetSignalGroupsRecursively already
            // visits nested groups. A recursive call here would return nested signals more than
            // once.
            foreach (var signalGroup in GetSignalGroupsRecursively())
            {
                foreach (var inSignal in signalGroup.InSignals)
                {
                    yield return inSignal;
                }
            }
        }
        
        public IEnumerable<IOutSignal> GetOutSignalsRecursively()
        {
            foreach (var outSignal in OutSignals)
            {
                yield return outSignal;
            }

            // Same order as for in-signals: own out-signals first, then those of C, B, A and D in
            // the example above.
            foreach (var signalGroup in GetSignalGroupsRecursively())
            {
                foreach (var outSignal in signalGroup.OutSignals)
                {
                    yield return outSignal;
                }
            }
        }

        readonly ReadOnlyNamedEntityCollection<IInSignal> inSignals;
        readonly ReadOnlyNamedEntityCollection<IOutSignal> outSignals;
        readonly ReadOnlyNamedEntityCollection<ISignalGroup> signalGroups;

        /// <summary>
        /// Publicly settable, and separate from the Parent back-reference that derived types keep.
        /// </summary>
        public IApplicationProcess ParentProcess { get; set; }

        public IReadOnlyNamedEntityCollection<IInSignal> InSignals
        {
            get { return inSignals; }
        }

        internal void AddInSignal(IInSignal inSignal)
        {
            inSignals.Add(inSignal);
        }

        internal void RemoveInSignal(IInSignal inSignal)
        {
            inSignals.Remove(inSignal);
        }


        public IReadOnlyNamedEntityCollection<IOutSignal> OutSignals
        {
            get { return outSignals; }
        }

        internal void AddOutSignal(IOutSignal outSignal)
        {
            outSignals.Add(outSignal);
        }

        internal void RemoveOutSignal(IOutSignal outSignal)
        {
            outSignals.Remove(outSignal);
        }


        public IReadOnlyNamedEntityCollection<ISignalGroup> SignalGroups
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


        /// <summary>
        /// All three collections start empty, so the recursive methods yield nothing on a fresh
        /// container.
        /// </summary>
        public SignalContainer()
        {
            inSignals = new ReadOnlyNamedEntityCollection<IInSignal>();
            outSignals = new ReadOnlyNamedEntityCollection<IOutSignal>();
            signalGroups = new ReadOnlyNamedEntityCollection<ISignalGroup>();
        }
    }
}
