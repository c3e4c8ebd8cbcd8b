/*
 * Connects and disconnects signals between a source container and a destination container, where
 * each is treated as an IPortContainer or an ISignalContainer. Connect gathers the source's out
 * signals recursively and groups them by name. For each unconnected in signal of the destination,
 * it picks one compatible out signal by name, variable size, element count and data type. When
 * several candidates remain, it compares parent names level by level up the hierarchy. Connections
 * and disconnections run in the transaction passed to the constructor, and each operation ends by
 * submitting summary messages through VeosMessageForwarder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices
{
    /// <summary>
    /// Connect all available signals between in port container and out port container 
    /// </summary>
    /// <seealso cref="ServicesBase" />
    /// <seealso cref="ISignalContainerConnectionServices" />
    internal class SignalContainerConnectionServices : ServicesBase, ISignalContainerConnectionServices
    {
        /// <summary>
        /// Held as the general entity type and cast at each use, so a container that is neither a
        /// port container nor a signal container yields no signals.
        /// </summary>
        private readonly INamedSimulationEntity sourceContainer;
        private readonly INamedSimulationEntity destinationContainer;

        /// <summary>
        /// The base service receives the destination container together with the transaction, and
        /// CurrentTransaction is later used for every connect and disconnect.
        /// </summary>
        public SignalContainerConnectionServices(INamedSimulationEntity sourceContainer, INamedSimulationEntity destinationContainer,
                                             Transaction currentTransaction) : base(destinationContainer, currentTransaction)
        {
            this.sourceContainer = sourceContainer;
            this.destinationContainer = destinationContainer;
        }

        /// <summary>
        /// Returns the parent process from whichever of the two container interfaces the source
        /// implements, or null if it implements neither.
        /// </summary>
        private IVpu SourceParentProcess()
        {
            return (sourceContainer as IPortContainer)?.ParentProcess ??
                   (sourceContainer as ISignalContainer)?.ParentProcess;
        }

        private IVpu DestinationParentProcess()
        {
            return (destinationContainer as IPortContainer)?.ParentProcess ??
                   (destinationContainer as ISignalContainer)?.ParentProcess;
        }

        /// <summary>
        /// The port container interface is checked first, so an entity implementing both
        /// contributes its port container signals; an entity implementing neither gives an empty
        /// array.
        /// </summary>
        private IEnumerable<IOutSignal> SourceOutSignals()
        {
            var portContainer = sourceContainer as IPortContainer;
            if (portContainer != null)
            {
                return portContainer.GetOutSignalsRecursively();
            }

            var signalContainer = sourceContainer as ISignalContainer;
            return signalContainer != null ? signalContainer.GetOutSignalsRecursively() : new IOutSignal[0];
        }

        private IEnumerable<IInSignal> DestinationInSignals()
        {
            var portContainer = destinationContainer as IPortContainer;
            if (portContainer != null)
            {
                return portContainer.GetInSignalsRecursively();
            }

            var signalContainer = destinationContainer as ISignalContainer;
            return signalContainer != null ? signalContainer.GetInSignalsRecursively() : new IInSignal[0];
        }

        /// <summary>
        /// Returns only the connections created in this call; in signals that were already
        /// connected are neither changed nor counted.
        /// </summary>
        public IEnumerable<ISignalConnection> Connect()
        {
            ICollection<ISignalConnection> result = new List<ISignalConnection>();
            ServiceProvider.CheckNull(sourceContainer);
            ServiceProvider.CheckNull(destinationContainer);

            // Both containers must yield a parent process here, because the result is dereferenced
            // directly.
            IExecutableApplication curExcutableApplication = DestinationParentProcess().Parent;
            IExecutableApplication parentExcutableApplication = SourceParentProcess().Parent;

            // Containers in different executable applications are never connected, and in that
            // case no summary message is sent.
            if (curExcutableApplication != parentExcutableApplication)
            {
                return result;
            }

            // Reuses the sequence when it is already an array, otherwise materializes it by
            // enumerating SourceOutSignals a second time.
            var out2Connect = SourceOutSignals() as IOutSignal[] ?? SourceOutSignals().ToArray();

            // Groups candidates by name so each in signal finds its candidates with one lookup;
            // for example, two out signals named Speed in different subgroups share one list.
            Dictionary<string, List<IOutSignal>> outSignals2Class = new Dictionary<string, List<IOutSignal>>();
            foreach (IOutSignal sig in out2Connect)
            {
                List<IOutSignal> outSignals;
                if (!outSignals2Class.TryGetValue(sig.Name, out outSignals))
                {
                    outSignals = new List<IOutSignal>();
                    outSignals2Class.Add(sig.Name, outSignals);
                }

                outSignals.Add(sig);
            }

            // not2Connect counts the unconnected in signals that were tried, and connects counts
            // those that got a match; the difference is reported below.
            int connects = 0;
            int not2Connect = 0;
            foreach (var inSignal in DestinationInSignals())
            {
                // An in signal that already has a connection is skipped entirely.
                if (!inSignal.SignalConnectionReference.HasValue)
                {
                    not2Connect++;
                    IOutSignal match = FindSingleMatch(inSignal, destinationContainer, outSignals2Class, sourceContainer);
                    if (match == null)
                    {
                        continue;
                    }

                    // No validation is done at connect time, so the filtering in FindSingleMatch
                    // is the only compatibility check applied.
                    result.Add(PortConnectionHelper.ConnectWithoutValidation(match, inSignal, CurrentTransaction));
                    connects++;
                }
            }

            // Example: 5 unconnected in signals with 3 matches produce a summary reporting 5, 3
            // and 2 not connected.
            if (connects < not2Connect)
            {
                VeosMessageForwarder.Default.Submit(new ConnectGroupNotConnectedPortsSummary(
                    sourceContainer.Name, destinationContainer.Name, not2Connect, connects, not2Connect - connects));
            }

            // Sent whenever the same-application check passed, even when no connection was made.
            VeosMessageForwarder.Default.Submit(new ConnectGroupSummary(sourceContainer.Name, destinationContainer.Name,
                                                                 connects));
            return result;
        }

        /// <summary>
        /// Returns a <see cref="IOutSignal"/> if there is single match for signal to connect with Name , DataType, NumberOfElements
        /// selected in <see cref="destinationContainer"/> and <see cref="sourceContainer"/>
        /// </summary>
        /// <param name="inSignal"><see cref="IInSignal"/> to connect</param>
        /// <param name="destinationPortContainer">Destination Port Container</param>
        /// <param name="outSignals">All Out Signals</param>
        /// <param name="sourcePortContainer">Source Port Container</param>
        /// <returns></returns>
        private IOutSignal FindSingleMatch(IInSignal inSignal, INamedSimulationEntity destinationPortContainer,
                                           Dictionary<string, List<IOutSignal>> outSignals, INamedSimulationEntity sourcePortContainer)
        {
            List<IOutSignal> matchingSignals;

            if (!outSignals.TryGetValue(inSignal.Name, out matchingSignals))
            {
                return null;
            }

            // Keeps only the same-named candidates that pass the size and type rules below.
            matchingSignals = matchingSignals.Where(outSignal =>
            {
                // A variable-size out signal may only feed a variable-size in signal.
                if (outSignal.IsVariableSize && !inSignal.IsVariableSize)
                {
                    return false;
                }

                // If either side is variable size, the out signal must not have more elements than
                // the in signal: out 8 into in 10 passes, out 12 does not. Two fixed-size signals
                // are not compared by element count here.
                if ((inSignal.IsVariableSize || outSignal.IsVariableSize) &&
                    outSignal.NumberOfElements > inSignal.NumberOfElements)
                {
                    return false;
                }

                // A side with an Undefined type is accepted only if the other side is Undefined,
                // Variant or Int32. When neither side is Undefined, this filter does not compare
                // the data types.
                if ((inSignal.DataType == SignalDataType.Undefined &&
                     outSignal.DataType != SignalDataType.Undefined &&
                     outSignal.DataType != SignalDataType.Variant &&
                     outSignal.DataType != SignalDataType.Int32) |
                    (outSignal.DataType == SignalDataType.Undefined &&
                     inSignal.DataType != SignalDataType.Undefined &&
                     inSignal.DataType != SignalDataType.Variant &&
                     inSignal.DataType != SignalDataType.Int32))
                {
                    return false;
                }

                return true;
            }).ToList();

            if (!matchingSignals.Any())
            {
                return null;
            }

            // A single surviving candidate is returned without looking at its parents.
            if (matchingSignals.Count == 1)
            {
                return matchingSignals[0];
            }

            // The candidates' direct parents are the starting level for the name comparison that
            // climbs the hierarchy.
            var outParents = matchingSignals.Select(p => p.Parent).ToArray();

            //find a single path for higher level containers.
            return FindSingleMatchingParent(destinationPortContainer, inSignal.Parent, matchingSignals.ToArray(),
                                            sourcePortContainer, outParents);
        }

        /// <summary>
        /// returns a <see cref="IOutSignal"/> if there is single matching parent with Name selected in matches array
        /// </summary>
        /// <param name="topInPortContainer"> <see cref="INamedSimulationEntity"/> to connect </param>
        /// <param name="currentInParent2Check"> <see cref="INamedSimulationEntity"/> to specify unique parent name</param>
        /// <param name="matches"> Array of <see cref="INamedSimulationEntity"/> to find single matched <see cref="INamedSimulationEntity"/></param>
        /// <param name="topOutPortContainer"> <see cref="INamedSimulationEntity"/> to connect</param>
        /// <param name="currentOutParents2Check">  Array of <see cref="INamedSimulationEntity"/> to find single matched <see cref="INamedSimulationEntity"/></param>
        /// <returns></returns>
        private IOutSignal FindSingleMatchingParent<T>(INamedSimulationEntity topInPortContainer,
                                                       INamedSimulationEntity currentInParent2Check, IOutSignal[] matches,
                                                       INamedSimulationEntity topOutPortContainer, T[] currentOutParents2Check)
            where T : INamedSimulationEntity
        {
            // True when at least one candidate's current parent is the source top container
            // itself.
            bool check4SelfReferenceSingle = currentOutParents2Check.Any(op => op.Equals(topOutPortContainer));

            //Equals if both top containers and containers to check are top containers (same reference)
            if (ReferenceEquals(topInPortContainer, currentInParent2Check) && check4SelfReferenceSingle)
            {
                // When the destination top container is an application process, the match is the
                // single candidate that lies under no parent other than the source top.
                if (topInPortContainer is IApplicationProcess)
                {
                    return GetMatchingSignalUnderVpu(matches, topOutPortContainer, currentOutParents2Check);
                }

                // Otherwise, at the top level, a match is only accepted when exactly one out
                // parent carries the in parent's name and that parent is the source top container.
                var updatedParents =
                    currentOutParents2Check.Where(p => p.Name == currentInParent2Check.Name).ToArray();

                if (updatedParents.Length == 1 && updatedParents.Any(t => t.Equals(topOutPortContainer)))
                {
                    //in/out belong to the selected node -> found the match.
                    return GetMatchingSignalUnderVpu(matches, topOutPortContainer, currentOutParents2Check);
                }
            }
            else
            {
                //in and out are not on the same level -> we found the max matching level (not found the max match but the max match we can find).
                if (ReferenceEquals(currentInParent2Check, topInPortContainer))
                {
                    // The in side has reached its top container while the out side has not, so the
                    // candidates cannot be told apart and null is returned.
                    return null;
                }

                if (check4SelfReferenceSingle)
                {
                    // The source top container is dropped so that it cannot be matched by name
                    // while the in side is still below its own top.
                    currentOutParents2Check = currentOutParents2Check
                                              .Where(p => !p.Equals(topOutPortContainer)).ToArray();
                }
            }

            // Only out parents with the same name as the current in parent stay in play; if there
            // are none, no match exists.
            var matchingOutParents = currentOutParents2Check
                                     .Where(op => op.Name == currentInParent2Check.Name).ToArray();

            if (matchingOutParents.Length == 0)
            {
                return null;
            }

            // Narrows the candidates to those lying under any of the name-matched out parents.
            matches = matches.Where(p => matchingOutParents.Any(pg => IsSameOrParent(p.Parent, pg))).ToArray();

            // A single name-matched parent can settle the choice: zero candidates under it gives
            // null, and exactly one gives the match.
            if (matchingOutParents.Length == 1)
            {
                matches = matches
                          .Where(o => IsSameOrParent(o.Parent, matchingOutParents[0]))
                          .ToArray();

                if (matches.Length == 0)
                {
                    return null;
                }

                if (matches.Length == 1)
                {
                    return matches[0];
                }
            }

            // Climbs one level on both sides and repeats. For example, if the in signal is under
            // destination/A/B and the candidates are x under source/A/B and y under source/C/B,
            // both B parents match first; at the next level only A matches, so x is returned.
            return FindSingleMatchingParent(topInPortContainer, ((IChildSimulationObject<INamedSimulationEntity>) currentInParent2Check).Parent,
                                            matches, topOutPortContainer, matchingOutParents
                                                .Select(op => ((IChildSimulationObject<INamedSimulationEntity>) op).Parent).ToArray());
        }

        private static IOutSignal GetMatchingSignalUnderVpu<T>(IOutSignal[] matches, INamedSimulationEntity topOutPortGroup,
                                                               T[] currentOutParents2Check)
            where T : INamedSimulationEntity
        {
            //remove top container from matching parents
            var temp = currentOutParents2Check.Where(p => !p.Equals(topOutPortGroup));

            // Keeps the candidates that lie under none of the remaining non-top parents; only a
            // single such candidate counts as a match.
            var nonMatchingOutSignal = matches.Where(p => !temp.Any(parent => IsSameOrParent(p.Parent, parent))).ToArray();

            if (nonMatchingOutSignal.Length == 1)
            {
                return nonMatchingOutSignal.First();
            }

            return null;
        }

        private static bool IsSameOrParent(INamedSimulationEntity son, INamedSimulationEntity parent)
        {
            // A null entity on either side never matches.
            if (son == null || parent == null)
            {
                return false;
            }

            // The climb stops below the executable application, so an entity whose parent is an
            // IExecutableApplication never matches, not even against itself.
            if (((IChildSimulationObject<INamedSimulationEntity>) son).Parent is IExecutableApplication)
            {
                return false;
            }

            // Walks up the parent chain until it finds the given parent or hits one of the stop
            // conditions above.
            return son.Equals(parent) ? true : IsSameOrParent(((IChildSimulationObject<INamedSimulationEntity>) son).Parent, parent);
        }

        /// <summary>
        /// With inPorts false, every connection of the source's out signals is removed; with true,
        /// every connection of the destination's in signals is removed.
        /// </summary>
        public void Disconnect(bool inPorts)
        {
            int amount = 0;
            if (!inPorts)
            {
                ServiceProvider.CheckNull(sourceContainer);
                foreach (IOutSignal out2Disconnect in SourceOutSignals())
                {
                    // Loops over a copy of the references, so the live collection is not being
                    // enumerated while Disconnect runs.
                    foreach (
                        ISignalConnection signalConnection in
                            out2Disconnect.SignalConnectionReferences.ToArray())
                    {
                        // Each removed connection is counted, and the total is reported in the
                        // summary message.
                        PortConnectionHelper.Disconnect(out2Disconnect, signalConnection.InSignalReference.Value, CurrentTransaction);
                        amount++;
                    }
                }

                VeosMessageForwarder.Default.Submit(new DisconnectGroupSummary(amount, sourceContainer.Name));
            } else
            {
                ServiceProvider.CheckNull(destinationContainer);
                foreach (IInSignal inSignal in DestinationInSignals())
                {
                    // In signals without a connection are skipped and not counted.
                    if (inSignal.SignalConnectionReference.HasValue)
                    {
                        PortConnectionHelper.Disconnect(inSignal.SignalConnectionReference.Value.OutSignalReference.Value,
                                                    inSignal, CurrentTransaction);
                        amount++;
                    }
                }

                VeosMessageForwarder.Default.Submit(new DisconnectGroupSummary(amount, destinationContainer.Name));
            }
        }
    }
}
