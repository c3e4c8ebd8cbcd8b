/*
 * Connects or disconnects signals in bulk between a source container and a destination container,
 * each being either a port container or a signal container. Connect pairs each unconnected
 * destination in-signal with a source out-signal of the same name and connects the pair through
 * the current transaction. It reports counts through the message forwarder. Name clashes are
 * resolved by FindSingleMatch and the recursive FindSingleMatchingParent, which compare the names
 * of parent groups on both sides level by level. Disconnect removes the connections on one side
 * and reports how many were removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ServiceHelpers;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services;
using torneTec.Veos.Components.ModelController.Services.CommunicationServices;
using torneTec.Veos.Components.ModelController.Services.ServiceFactory;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices
{
    internal class SignalContainerConnectionServices : ServicesBase, ISignalContainerConnectionServices
    {
        private readonly INamedSimulationEntity sourceContainer;
        private readonly INamedSimulationEntity destinationContainer;

        /// <summary>
        /// The destination container is also handed to the base service as its entity; both
        /// containers are kept for Connect and Disconnect.
        /// </summary>
        public SignalContainerConnectionServices(INamedSimulationEntity sourceContainer, INamedSimulationEntity destinationContainer,
            Transaction currentTransaction) : base(destinationContainer, currentTransaction)
        {
            this.sourceContainer = sourceContainer;
            this.destinationContainer = destinationContainer;
        }

        /// <summary>
        /// Port containers and signal containers are tested in turn for their ParentProcess; any
        /// other entity yields null.
        /// </summary>
        private IApplicationProcess SourceParentProcess()
        {
            if (this.sourceContainer is IPortContainer firstpContainer)
                return firstpContainer.ParentProcess;
            return (this.sourceContainer as ISignalContainer)?.ParentProcess;
        }

        private IApplicationProcess DestinationParentProcess()
        {
            if (this.destinationContainer is IPortContainer destinationPortContainer)
                return destinationPortContainer.ParentProcess;
            return (this.destinationContainer as ISignalContainer)?.ParentProcess;
        }

        /// <summary>
        /// Collects the out-signals beneath the source, descending into nested groups; an entity of
        /// neither container kind yields an empty sequence, so Connect then connects nothing.
        /// </summary>
        private IEnumerable<IOutSignal> SourceOutSignals()
        {
            if (this.sourceContainer is IPortContainer sourcePortContainer)
            {
                return sourcePortContainer.GetOutSignalsRecursively();
            }

            if (this.sourceContainer is ISignalContainer sourceSignalContainer)
            {
                return sourceSignalContainer.GetOutSignalsRecursively();
            }

            return Array.Empty<IOutSignal>();
        }

        private IEnumerable<IInSignal> DestinationInSignals()
        {
            if (this.destinationContainer is IPortContainer destinationPortContainer)
            {
                return destinationPortContainer.GetInSignalsRecursively();
            }

            if (this.destinationContainer is ISignalContainer destinationSignalContainer)
            {
                return destinationSignalContainer.GetInSignalsRecursively();
            }

            return Array.Empty<IInSignal>();
        }

        public IEnumerable<ISignalConnection> Connect()
        {
            ICollection<ISignalConnection> createdConnections = new List<ISignalConnection>();

            ServiceProvider.CheckNull<INamedSimulationEntity>(this.sourceContainer);
            ServiceProvider.CheckNull<INamedSimulationEntity>(this.destinationContainer);

            // Connections are made only within one executable application; if the two processes
            // belong to different applications, the empty list is returned and no summary message
            // is submitted.
            IExecutableApplication destinationExecutableApp = this.DestinationParentProcess().Parent;
            IExecutableApplication sourceExecutableApp = this.SourceParentProcess().Parent;
            if (!ReferenceEquals(destinationExecutableApp, sourceExecutableApp))
            {
                return createdConnections;
            }

            IOutSignal[] outSignalLookup = this.SourceOutSignals() as IOutSignal[] ?? this.SourceOutSignals().ToArray();
            // Groups out-signals by name so each in-signal finds its candidates with one lookup,
            // e.g. out-signals A/Speed and B/Speed both land in the list under Speed.
            var sourceOutSignals = new Dictionary<string, List<IOutSignal>>();
            foreach (IOutSignal item in outSignalLookup)
            {
                if (!sourceOutSignals.TryGetValue(item.Name, out List<IOutSignal> entry))
                {
                    entry = new List<IOutSignal>();
                    sourceOutSignals.Add(item.Name, entry);
                }
                entry.Add(item);
            }

            int connectedSignalsCount = 0;
            int inSignalCount = 0;
            foreach (IInSignal inSignal in this.DestinationInSignals())
            {
                // In-signals that are already connected are skipped and not counted, so the
                // summaries only cover in-signals this call tried to connect.
                if (inSignal.SignalConnectionReference.HasValue) continue;
                inSignalCount++;
                IOutSignal match = this.FindSingleMatch(inSignal, this.destinationContainer, sourceOutSignals, this.sourceContainer);
                if (match == null) continue;
                // Connects through the current transaction without the helper's validation; the
                // matching rules above are the only check made here.
                createdConnections.Add(PortConnectionHelper.ConnectWithoutValidation(match, inSignal, this.CurrentTransaction));
                connectedSignalsCount++;
            }

            // Example: 10 unconnected in-signals and 7 matches give a not-connected summary with
            // 10, 7 and 3, followed by the general summary with 7.
            if (connectedSignalsCount < inSignalCount)
            {
                VeosMessageForwarder.Default.Submit(new ConnectGroupNotConnectedPortsSummary(this.sourceContainer.Name,
                    this.destinationContainer.Name, inSignalCount, connectedSignalsCount,
                    inSignalCount - connectedSignalsCount));
            }
            VeosMessageForwarder.Default.Submit(new ConnectGroupSummary(this.sourceContainer.Name, this.destinationContainer.Name, connectedSignalsCount));

            return createdConnections;
        }

        /// <summary>
        /// A unique name match is accepted at once; several out-signals with the same name are
        /// disambiguated by walking upward from the in-signal's parent and the candidates' parents
        /// together.
        /// </summary>
        private IOutSignal FindSingleMatch(IInSignal inSignal, INamedSimulationEntity destinationPortContainer
            , Dictionary<string, List<IOutSignal>> outSignals, INamedSimulationEntity sourcePortContainer)
        {

            if (!outSignals.TryGetValue(inSignal.Name, out List<IOutSignal> sourcePortsGroup))
                return null;

            if (sourcePortsGroup.Count == 1) //if only one match
                return sourcePortsGroup[0];

            ISignalContainer[] sourcePortsParents = sourcePortsGroup.Select(p => p.Parent).ToArray();
            return this.FindSingleMatchingParent(destinationPortContainer, inSignal.Parent, sourcePortsGroup.ToArray(), sourcePortContainer, sourcePortsParents);
        }

        /// <summary>
        /// Each call compares one level: currentInParent2Check is the in-signal's ancestor at this
        /// level, and currentOutParents2Check holds the candidates' ancestors at the same level.
        /// Candidates survive only under an ancestor named like the in-side ancestor. The call
        /// returns once one candidate remains, returns null when none remains or the in side
        /// reaches its top first, and otherwise recurses one level up. Example: in-signal
        /// D/Sub/Speed with candidates S/Sub/Speed and S/Other/Speed keeps only S/Sub/Speed at the
        /// first level and returns it.
        /// </summary>
        private IOutSignal FindSingleMatchingParent<T>(INamedSimulationEntity topInPortContainer,
            INamedSimulationEntity currentInParent2Check, IOutSignal[] matches,
            INamedSimulationEntity topOutPortContainer, T[] currentOutParents2Check)
            where T : INamedSimulationEntity
        {
            var thisAppOutPortsWereSearched = currentOutParents2Check.Any(op => op.Equals(topOutPortContainer));
            // Both walks are at their top containers. When the destination is a process, or when
            // the source container is the only out-side ancestor named like the destination
            // container, GetMatchingSignalUnderVpu makes the choice; otherwise the name comparison
            // below runs.
            if (ReferenceEquals(topInPortContainer, currentInParent2Check) && thisAppOutPortsWereSearched)
            {
                //skiping is needed when a signal has the same name as one of the parent groups(e.g. Group1/Group1) 
                //because in signal must have identical name to corresponding out signal (and not just left out)
                if (topInPortContainer is IApplicationProcess)
                {
                    return GetMatchingSignalUnderVpu(matches, topOutPortContainer, currentOutParents2Check);
                }

                T[] musterLocations = currentOutParents2Check.Where((p) => p.Name == currentInParent2Check.Name)
                    .ToArray();
                if (musterLocations.Length == 1 && musterLocations.Any((t) => t.Equals(topOutPortContainer)))
                {
                    return GetMatchingSignalUnderVpu(matches, topOutPortContainer, currentOutParents2Check);
                }
            }
            else
            {
                // The in side has run out of levels while the source side has not, so no unique
                // pairing exists.
                if (ReferenceEquals(currentInParent2Check, (INamedSimulationEntity) topInPortContainer))
                    return null;

                // Candidates whose chain has already reached the source container are not compared
                // further, so the source container is dropped from this level's ancestors.
                if (thisAppOutPortsWereSearched)
                {
                    currentOutParents2Check =  currentOutParents2Check.Where((p) => !p.Equals(topOutPortContainer))
                        .ToArray();
                }
            }

            //BOTH OUT SIGNALS AND OUT PORTS ARE CONSIDERED
            T[] matchingOutParents = currentOutParents2Check
                .Where((op) => op.Name == currentInParent2Check.Name).ToArray();

            if (matchingOutParents.Length == 0)
            {
                return null;
            }

            // Keeps candidates at or below one of the same-named ancestors; IsSameOrParent climbs
            // each candidate's parents to check this.
            matches = matches.Where((p) => matchingOutParents.Any((pg) => IsSameOrParent(p.Parent, pg))).ToArray();
            if (matchingOutParents.Length == 1)
            {
                matches = matches.Where((o) => IsSameOrParent(o.Parent, matchingOutParents[0])).ToArray();
                switch (matches.Length)
                {
                    case 0:
                        return null;
                    case 1:
                        return matches[0];
                }
            }

            // Several candidates remain, so both sides move one level up; the cast requires each
            // matched ancestor to be a child simulation object.
            INamedSimulationEntity[] outParents = matchingOutParents.Select((op) => ((IChildSimulationObject<INamedSimulationEntity>)op).Parent).ToArray();
            return this.FindSingleMatchingParent(topInPortContainer, ((IChildSimulationObject<INamedSimulationEntity>)currentInParent2Check).Parent, matches, topOutPortContainer,
                outParents);
        }

        /// <summary>
        /// Keeps only candidates not lying under any out-side ancestor other than the source
        /// container, and returns one only if exactly one such candidate exists; a tie or no
        /// candidate gives null.
        /// </summary>
        private static IOutSignal GetMatchingSignalUnderVpu<T>(IOutSignal[] matches, INamedSimulationEntity topOutPortGroup,
            T[] currentOutParents2Check) where T : INamedSimulationEntity
        {
            //Prefer the signal from outself over identically named signals in children
            IEnumerable<T> temp = currentOutParents2Check.Where((p) => !p.Equals(topOutPortGroup));
            IOutSignal[] matchesNotUnderMatchingInParent = matches
                .Where((p) => !temp
                                .Any((parent) =>
                                    IsSameOrParent(p.Parent, parent))).ToArray();
            if (matchesNotUnderMatchingInParent.Length == 1)
                return matchesNotUnderMatchingInParent.First();

            return null;
        }

        /// <summary>
        /// Climbs from son through its parents and reports whether parent is reached. Climbing
        /// stops with false at any entity whose own parent is an executable application, so a
        /// process itself never counts and the walk never leaves the process.
        /// </summary>
        private static bool IsSameOrParent(INamedSimulationEntity son, INamedSimulationEntity parent)
        {
            if (son == null || parent == null)
            {
                return false;
            }

            if (((IChildSimulationObject<INamedSimulationEntity>)son).Parent is IExecutableApplication)
            {
                return false;
            }

            if (son.Equals(parent))
                return true;
            return IsSameOrParent(((IChildSimulationObject<INamedSimulationEntity>)son).Parent, parent);
        }

        /// <summary>
        /// inPorts chooses the side: false removes every connection of the source's out-signals,
        /// and true removes the single connection of each connected destination in-signal. Either
        /// way, one summary with the count and that side's container name is submitted.
        /// </summary>
        public void Disconnect(bool inPorts)
        {
            int disconnectCounter = 0;
            if (!inPorts)
            {
                ServiceProvider.CheckNull<INamedSimulationEntity>(this.sourceContainer);
                foreach (IOutSignal source in this.SourceOutSignals())
                {
                    // Iterates over an array copy so the loop does not run over the live reference
                    // collection while connections are being removed.
                    foreach (var connection in source.SignalConnectionReferences.ToArray())
                    {
                        PortConnectionHelper.Disconnect(source, connection.InSignalReference.Value, this.CurrentTransaction);
                        disconnectCounter++;
                    }
                }

                VeosMessageForwarder.Default.Submit(new DisconnectGroupSummary(disconnectCounter, sourceContainer.Name));
                return;
            }

            ServiceProvider.CheckNull<INamedSimulationEntity>(this.destinationContainer);
            foreach (IInSignal inSignal in this.DestinationInSignals())
            {
                if (!inSignal.SignalConnectionReference.HasValue) continue;
                PortConnectionHelper.Disconnect(
                    inSignal.SignalConnectionReference.Value.OutSignalReference.Value, inSignal, this.CurrentTransaction);
                disconnectCounter++;
            }

            VeosMessageForwarder.Default.Submit(new DisconnectGroupSummary(disconnectCounter, destinationContainer.Name));
        }
    }
}
