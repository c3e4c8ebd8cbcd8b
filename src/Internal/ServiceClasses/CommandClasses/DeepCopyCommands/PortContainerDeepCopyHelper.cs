using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.CommunicationPackageCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.PortContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalContainerCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ValidationController;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
    /// <summary>
    /// Contains helper functions for port container copy.
    /// </summary>
    internal static class PortContainerDeepCopyHelper
    {
        /// <summary>
        /// Maps each in-signal about to be imported to the in-signal with the same Id that already
        /// exists in the target application. The map is static, so it is shared by every caller.
        /// BuildRequiredConnectionInstructions clears and refills it, and
        /// GetCorrespondingPortInExistingSystem reads it, so the lookup only reflects the most
        /// recent build.
        /// </summary>
        private static readonly Dictionary<IInSignal, IInSignal> ImportedExistingPortDictionary = new();

        /// <summary>
        /// Copies the port container recursively.
        /// </summary>
        /// <param name="oldPortContainer">The application process which shall be copied.</param>
        /// <param name="newPortContainer">The new parent for the copy.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        internal static void CopyPortContainer(IPortContainer oldPortContainer, IPortContainer newPortContainer,
            Transaction currentTransaction, IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // Port groups are copied before loose ports, so the copy keeps the source's order of
            // groups and ports.
            foreach (var portGroup in oldPortContainer.PortGroups)
            {
                CopyPortGroup(newPortContainer, portGroup, currentTransaction, initialSignalValues);
            }

            foreach (var port in oldPortContainer.Ports)
            {
                CopyPort(newPortContainer, port, currentTransaction, initialSignalValues);
            }
        }

        /// <summary>
        /// Copies the given port to the new parent.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="port">The port which shall be copied.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        private static void CopyPort(IPortContainer newParent, IPort port, Transaction currentTransaction,
            IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // A port without a parent is taken as an inconsistent source model and aborts the
            // copy.
            if (port.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            // The port keeps its source Id, so connections can later find it by Id.
            var newPort = new Port
            {
                Id = port.Id,
                Name = port.Name,
                ForeignReference = port.ForeignReference
            };

            var addCommand = new AddPortCommand(newParent, newPort);
            // The port must be in its parent before its signals and signal groups are added
            // beneath it.
            addCommand.Execute(currentTransaction);

            CopySignals(newPort, port, currentTransaction, initialSignalValues);

            // Copy Port's subgroup recursively
            foreach (var signalGroup in port.SignalGroups)
            {
                CopySignalGroup(newPort, signalGroup, currentTransaction, initialSignalValues);
            }
        }

        /// <summary>
        /// Gets the corresponding package in the result system.
        /// </summary>
        /// <param name="communicationPackage">The old package in the current system.</param>
        /// <param name="newParent">The parent object of the new copy.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <returns>The corresponding package in the result system.</returns>
        private static CommunicationPackage? GetCorrespondingPackageInResultSystem(CommunicationPackage communicationPackage,
            ExecutableApplication newParent,
            Transaction currentTransaction)
        {
            // The package already belongs to the target application, so it is reused unchanged.
            if (communicationPackage.Parent == newParent)
            {
                return communicationPackage;
            }

            switch (communicationPackage.PackageType)
            {
                // The standard package maps to the target's standard package. A protocol mismatch
                // returns null so the caller can report the connection. A target without a standard
                // package falls through and gets a new standard package.
                case CommunicationPackageType.Standard:
                    if (newParent.StandardCommunicationPackage.HasValue)
                    {
                        if (newParent.StandardCommunicationPackage.Value.Protocol == communicationPackage.Protocol)
                        {
                            return newParent.StandardCommunicationPackage.Value as CommunicationPackage;
                        }
                        else
                        {
                            return null;
                        }
                    }

                    break;

                // A user package is matched by name. Same name with a different protocol returns
                // null. No match falls through and a new package is created.
                case CommunicationPackageType.User:
                    var existingPackage =
                        newParent.CommunicationPackages.FirstOrDefault(c => c.Name == communicationPackage.Name);

                    if (existingPackage != null)
                    {
                        if (existingPackage.Protocol == communicationPackage.Protocol)
                        {
                            return existingPackage as CommunicationPackage;
                        }
                        else
                        {
                            return null;
                        }
                    }

                    break;

                default:
                    // Only Standard and User packages can be resolved or created here.
                    throw new ArgumentOutOfRangeException();
            }

            return CreateCommunicationPackage(communicationPackage, newParent, currentTransaction);
        }

        /// <summary>
        /// Creates the communication package.
        /// </summary>
        /// <param name="communicationPackage">The communication package.</param>
        /// <param name="newParent">The new parent.</param>
        /// <param name="currentTransaction">The current transaction.</param>
        /// <returns>The newly created communication package.</returns>
        private static CommunicationPackage CreateCommunicationPackage(CommunicationPackage communicationPackage,
            ExecutableApplication newParent, Transaction currentTransaction)
        {
            // The package gets a fresh Id, while name, foreign reference and protocol are taken
            // from the source.
            var resultCommunicationPackage = new CommunicationPackage
            {
                Id = Guid.NewGuid(),
                Name = communicationPackage.Name,
                ForeignReference = communicationPackage.ForeignReference,
                Protocol = communicationPackage.Protocol
            };

            var addCommunicationPackageCommand =
                new AddCommunicationPackageCommand(resultCommunicationPackage, newParent);

            // Adding comes first, because the next command casts the package's Parent to
            // ExecutableApplication, and that Parent is only set once the package is in the
            // target.
            addCommunicationPackageCommand.Execute(currentTransaction);

            var setCommunicationTypeUpdateNameAndProtocolCommand =
                new SetCommunicationTypeUpdateNameAndProtocolCommand(resultCommunicationPackage,
                    (ExecutableApplication)resultCommunicationPackage.Parent,
                    communicationPackage.PackageType);

            setCommunicationTypeUpdateNameAndProtocolCommand.Execute(currentTransaction);

            // Only for a user package is the source name applied again after the type command has
            // run. This keeps it matchable by name in GetCorrespondingPackageInResultSystem.
            if (communicationPackage.PackageType == CommunicationPackageType.User)
            {
                var setNamedEntityNameCommand =
                    new SetNamedEnitityNameCommand(resultCommunicationPackage, communicationPackage.Name);
                setNamedEntityNameCommand.Execute(currentTransaction);
            }

            return resultCommunicationPackage;
        }

        /// <summary>
        /// Gets the initial value for a signal, which is read from the old existing system.
        /// </summary>
        /// <typeparam name="T">The signal data type type.</typeparam>
        /// <param name="initialSignalValues">The signal values cache.</param>
        /// <param name="guid">The id of the signal.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The existing initial values if the actual value can't be determined, the default value.</returns>
        private static T[] GetInitialValueForSignal<T>(
            IReadOnlyDictionary<Guid, IInSignal> initialSignalValues, Guid guid, T[] defaultValue)
            where T : struct, IConvertible
        {
            // The cached value is used only when its signal has exactly element type T. A cached
            // signal of another type, or a missing entry, falls back to the source signal's own
            // initial values.
            if (initialSignalValues.TryGetValue(guid, out var inSignal) &&
                inSignal is IInSignal<T> newInSignalWithInitialValue)
            {
                return newInSignalWithInitialValue.InitialValues;
            }

            return defaultValue;
        }

        /// <summary>
        /// Copies the given InSignal to the new parent.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="inSignal">The in signal which shall be copied.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        private static void CopyInSignal(SignalContainer newParent, InSignal inSignal, Transaction currentTransaction,
            IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            if (inSignal.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            InSignal newInSignal;
            AddInSignalCommand addInSignalCommand;

            switch (inSignal)
            {
                // BinaryInSignal is matched before the generic cases so that its MimeType is
                // carried over.
                case BinaryInSignal binaryInSignal:
                    newInSignal = new BinaryInSignal
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, binaryInSignal.Id,
                            binaryInSignal.InitialValues),
                        MimeType = binaryInSignal.MimeType,
                    };
                    break;

                case InSignal<bool> booleanInSignal:
                    newInSignal = new InSignal<bool>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, booleanInSignal.Id,
                            booleanInSignal.InitialValues)
                    };
                    break;

                case InSignal<byte> byteInSignal:
                    newInSignal = new InSignal<byte>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, byteInSignal.Id,
                            byteInSignal.InitialValues)
                    };
                    break;

                case InSignal<sbyte> sByteInSignal:
                    newInSignal = new InSignal<sbyte>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, sByteInSignal.Id,
                            sByteInSignal.InitialValues)
                    };
                    break;

                case InSignal<ushort> uint16InSignal:
                    newInSignal = new InSignal<ushort>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, uint16InSignal.Id,
                            uint16InSignal.InitialValues)
                    };
                    break;

                case InSignal<short> int16InSignal:
                    newInSignal = new InSignal<short>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, int16InSignal.Id,
                            int16InSignal.InitialValues)
                    };
                    break;

                case InSignal<uint> uint32InSignal:
                    newInSignal = new InSignal<uint>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, uint32InSignal.Id,
                            uint32InSignal.InitialValues)
                    };
                    break;

                case InSignal<int> int32InSignal:
                    newInSignal = new InSignal<int>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, int32InSignal.Id,
                            int32InSignal.InitialValues)
                    };
                    break;

                case InSignal<ulong> uint64InSignal:
                    newInSignal = new InSignal<ulong>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, uint64InSignal.Id,
                            uint64InSignal.InitialValues)
                    };
                    break;

                case InSignal<long> int64InSignal:
                    newInSignal = new InSignal<long>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, int64InSignal.Id,
                            int64InSignal.InitialValues)
                    };
                    break;

                case InSignal<float> singleInSignal:
                    newInSignal = new InSignal<float>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, singleInSignal.Id,
                            singleInSignal.InitialValues)
                    };
                    break;

                case InSignal<double> doubleInSignal:
                    newInSignal = new InSignal<double>
                    {
                        InitialValues = GetInitialValueForSignal(initialSignalValues, doubleInSignal.Id,
                            doubleInSignal.InitialValues),
                    };
                    break;

                default:
                    // Any element type not listed above aborts the copy. A new data type needs a
                    // case here and in CopyOutSignal.
                    throw new ModelControllerException("Unknown signal data type");
            }

            // The copy keeps the source Id. Later lookups by Id, such as in ReconnectPorts, depend
            // on that.
            newInSignal.Id = inSignal.Id;
            newInSignal.TransmissionType = inSignal.TransmissionType;
            newInSignal.IsVectorial = inSignal.IsVectorial;
            newInSignal.Origin = inSignal.Origin;
            newInSignal.ShortElementPath = inSignal.ShortElementPath;
            newInSignal.Description = inSignal.Description;
            newInSignal.Unit = inSignal.Unit;
            newInSignal.NumberOfElements = inSignal.NumberOfElements;
            newInSignal.AccessIndex = inSignal.AccessIndex;
            newInSignal.FunctionModuleId = inSignal.FunctionModuleId;
            newInSignal.Name = inSignal.Name;
            newInSignal.ForeignReference = inSignal.ForeignReference;
            newInSignal.PeriodicState = inSignal.PeriodicState;
            newInSignal.SamplingInterval = inSignal.SamplingInterval;
            newInSignal.IsVariableSize = inSignal.IsVariableSize;

            // Extension data is copied with the new signal as its owner instead of being shared
            // with the source.
            if (inSignal.ExtensionData.HasValue)
            {
                newInSignal.SetExtensionData(DeepCopyHelper.CopyExtensionDataDictionary(inSignal.ExtensionData.Value,
                    newInSignal));
            }

            // The signal is added only after all of its properties are set.
            addInSignalCommand = new AddInSignalCommand(newParent, newInSignal);
            addInSignalCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Copies the given OutSignal to the new parent.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="outSignal">The out signal which shall be copied.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        private static void CopyOutSignal(SignalContainer newParent, OutSignal outSignal,
            Transaction currentTransaction)
        {
            if (outSignal.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            OutSignal newOutSignal;
            AddOutSignalCommand addOutSignalCommand;

            switch (outSignal)
            {
                // BinaryOutSignal is matched before the generic cases so that its MimeType is
                // carried over. Out-signals carry no initial values.
                case BinaryOutSignal binaryOutSignal:
                    newOutSignal = new BinaryOutSignal {MimeType = binaryOutSignal.MimeType};
                    break;

                case OutSignal<bool>:
                    newOutSignal = new OutSignal<bool>();
                    break;

                case OutSignal<byte>:
                    newOutSignal = new OutSignal<byte>();
                    break;

                case OutSignal<sbyte>:
                    newOutSignal = new OutSignal<sbyte>();
                    break;

                case OutSignal<ushort>:
                    newOutSignal = new OutSignal<ushort>();
                    break;

                case OutSignal<short>:
                    newOutSignal = new OutSignal<short>();
                    break;

                case OutSignal<uint>:
                    newOutSignal = new OutSignal<uint>();
                    break;

                case OutSignal<int>:
                    newOutSignal = new OutSignal<int>();
                    break;

                case OutSignal<ulong>:
                    newOutSignal = new OutSignal<ulong>();
                    break;

                case OutSignal<long>:
                    newOutSignal = new OutSignal<long>();
                    break;

                case OutSignal<float>:
                    newOutSignal = new OutSignal<float>();
                    break;

                case OutSignal<double>:
                    newOutSignal = new OutSignal<double>();
                    break;

                default:
                    throw new ModelControllerException("Unknown signal data type");
            }

            // The copy keeps the source Id, as for in-signals.
            newOutSignal.Id = outSignal.Id;
            newOutSignal.TransmissionType = outSignal.TransmissionType;
            newOutSignal.IsVectorial = outSignal.IsVectorial;
            newOutSignal.Origin = outSignal.Origin;
            newOutSignal.ShortElementPath = outSignal.ShortElementPath;
            newOutSignal.Description = outSignal.Description;
            newOutSignal.Unit = outSignal.Unit;
            newOutSignal.NumberOfElements = outSignal.NumberOfElements;
            newOutSignal.AccessIndex = outSignal.AccessIndex;
            newOutSignal.FunctionModuleId = outSignal.FunctionModuleId;
            newOutSignal.Name = outSignal.Name;
            newOutSignal.ForeignReference = outSignal.ForeignReference;
            newOutSignal.PeriodicState = outSignal.PeriodicState;
            newOutSignal.SamplingInterval = outSignal.SamplingInterval;
            newOutSignal.IsVariableSize = outSignal.IsVariableSize;

            if (outSignal.ExtensionData.HasValue)
            {
                newOutSignal.SetExtensionData(DeepCopyHelper.CopyExtensionDataDictionary(outSignal.ExtensionData.Value,
                    newOutSignal));
            }

            addOutSignalCommand = new AddOutSignalCommand(newParent, newOutSignal);
            addOutSignalCommand.Execute(currentTransaction);
        }

        /// <summary>
        /// Copies the given SignalGroup to the new parent.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="signalGroup">The signal group which shall be copied.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        private static void CopySignalGroup(SignalContainer newParent, ISignalGroup signalGroup,
            Transaction currentTransaction, IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // A signal group without a parent is taken as an inconsistent source model and aborts
            // the copy.
            if (signalGroup.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            var newSignalGroup = new SignalGroup
            {
                Id = signalGroup.Id,
                Name = signalGroup.Name,
                ForeignReference = signalGroup.ForeignReference
            };

            var addCommand = new AddSignalGroupCommand(newParent, newSignalGroup);
            // The group is added before its signals and subgroups so they have a parent in the
            // transaction.
            addCommand.Execute(currentTransaction);

            CopySignals(newSignalGroup, signalGroup, currentTransaction, initialSignalValues);

            // Copy SignalGroup's subgroup recursively
            foreach (var subGroup in signalGroup.SignalGroups)
            {
                // Subgroups are expected to be SignalGroup instances; any other implementation
                // makes the cast throw.
                CopySignalGroup(newSignalGroup, (SignalGroup)subGroup, currentTransaction, initialSignalValues);
            }
        }

        /// <summary>
        /// Copies the given PortGroup to the new parent.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="portGroup">The port group which shall be copied.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        private static void CopyPortGroup(IPortContainer newParent, IPortGroup portGroup,
            Transaction currentTransaction, IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // A port group without a parent is taken as an inconsistent source model and aborts
            // the copy.
            if (portGroup.Parent == null)
            {
                throw new ModelControllerException(DeepCopyHelper.NullParent);
            }

            var newPortGroup = new PortGroup
            {
                Id = portGroup.Id,
                Name = portGroup.Name,
                ForeignReference = portGroup.ForeignReference
            };

            var addCommand = new AddPortGroupCommand(newParent, newPortGroup);
            // The group is added before its ports and nested groups, which are copied into it
            // recursively.
            addCommand.Execute(currentTransaction);

            foreach (var port in portGroup.Ports)
            {
                CopyPort(newPortGroup, port, currentTransaction, initialSignalValues);
            }

            // Copy PortGroup's subgroup recursively
            foreach (var subPortGroup in portGroup.PortGroups)
            {
                CopyPortGroup(newPortGroup, subPortGroup, currentTransaction, initialSignalValues);
            }
        }

        /// <summary>
        /// Copies all signals of a given signal container.
        /// </summary>
        /// <param name="newParent">The new parent for the copy.</param>
        /// <param name="currentParent">The original parent of the signals.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        /// <param name="initialSignalValues">The initial values for the signals of the copy source.</param>
        private static void CopySignals(SignalContainer newParent, ISignalContainer currentParent,
            Transaction currentTransaction, IReadOnlyDictionary<Guid, IInSignal> initialSignalValues)
        {
            // Copy InSignals of given parent
            foreach (var inSignal in currentParent.InSignals)
            {
                // Source signals are expected to be InSignal instances; the cast throws for any
                // other implementation.
                CopyInSignal(newParent, (InSignal)inSignal, currentTransaction, initialSignalValues);
            }

            // Copy OutSignals of given parent
            foreach (var outSignal in currentParent.OutSignals)
            {
                // Source signals are expected to be OutSignal instances; the cast throws for any
                // other implementation.
                CopyOutSignal(newParent, (OutSignal)outSignal, currentTransaction);
            }
        }

        /// <summary>
        /// Builds the required connection instructions.
        /// </summary>
        /// <param name="portContainers">The port containers.</param>
        /// <param name="executableApplication">The executable application.</param>
        /// <returns></returns>
        internal static IDictionary<Guid, ConnectionInstruction> BuildRequiredConnectionInstructions(
            IEnumerable<IPortContainer> portContainers,
            IExecutableApplication executableApplication)
        {
            // Materialises the sequence once, because it is enumerated several times below and
            // Count is needed later.
            var containers = portContainers as IList<IPortContainer> ?? portContainers.ToList();
            ImportedExistingPortDictionary.Clear();
            // These are all in-signals already present in the target application, compared by Id
            // with the ones to be imported.
            var allExistingInSignals = executableApplication.PortContainers
                .SelectMany(app => app.GetInSignalsRecursively()).ToArray();

            var allToBeImportedInSignals = containers.SelectMany(app => app.GetInSignalsRecursively()).ToList();
            var allToBeImportedOutSignals = containers.SelectMany(app => app.GetOutSignalsRecursively()).ToList();

            // The key is the imported signal object and the value is the existing one. Add throws
            // if the same object shows up twice while enumerating the containers.
            foreach (var inSignal in containers.SelectMany(app => app.GetInSignalsRecursively()))
            {
                var currentInSignal = allExistingInSignals
                    .FirstOrDefault(p => p.Id == inSignal.Id);

                if (currentInSignal != null)
                {
                    ImportedExistingPortDictionary.Add(inSignal, currentInSignal);
                }
            }

            var requiredConnections = new Dictionary<Guid, ConnectionInstruction>();

            // First pass: connections held by the target application where at least one end lies
            // in an imported container.
            foreach (var communicationPackage in executableApplication.CommunicationPackages)
            {
                // Copies of communication relations within one application process
                foreach (var signalConnection in communicationPackage.SignalConnections)
                {
                    var inSignalToImport = ToBeImported(signalConnection.InSignalReference.Value, containers,
                        out var processOfInSignal);

                    var outSignalToImport = ToBeImported(signalConnection.OutSignalReference.Value, containers,
                        out var processOfOutSignal);

                    // Communication within application process container , should not be handled cause the communication can't be left, because the in or out signal is not available

                    if (!inSignalToImport && !outSignalToImport)
                    {
                        continue;
                    }

                    // ToBeImported can find the owning process without finding the signal in it.
                    // In that case ToBeRemovedFromApp is true, and a connection whose endpoint is
                    // absent from the imported process is dropped rather than rebuilt.
                    if (processOfInSignal != null &&
                        ToBeRemovedFromApp(signalConnection.InSignalReference.Value, processOfInSignal))
                    {
                        continue;
                    }

                    if (processOfOutSignal != null &&
                        ToBeRemovedFromApp(signalConnection.OutSignalReference.Value, processOfOutSignal))
                    {
                        continue;
                    }

                    // The instruction keeps the source signals and package. ReconnectPorts maps
                    // them onto the target later.
                    var connectionInstruction = new ConnectionInstruction
                    {
                        InSignal = (InSignal)signalConnection.InSignalReference.Value,
                        OutPort = (OutSignal)signalConnection.OutSignalReference.Value,
                        CommunicationPackage = (CommunicationPackage)signalConnection.Parent
                    };

                    requiredConnections.Add(signalConnection.Id, connectionInstruction);
                }
            }

            // The cross-container pass runs only when more than one container is imported and the
            // first of them is an IVpu. The connections it looks at are those held by that VPU's
            // parent, so containers under a different parent are not searched here.
            if (containers.Count > 1)
            {
                var parentExecutableApplication =
                    containers.FirstOrDefault() is IVpu virtualProcessingTarget
                        ? virtualProcessingTarget.Parent
                        : null;

                if (parentExecutableApplication != null)
                {
                    foreach (var communicationPackage in parentExecutableApplication.CommunicationPackages)
                    {
                        foreach (var signalConnection in communicationPackage.SignalConnections)
                        {
                            var connectedInSignal =
                                GetCorrespondingPortInExistingSystem(signalConnection.InSignalReference.Value);

                            // && binds tighter than ||. A connection qualifies when its in-signal
                            // has no counterpart in the target and is itself being imported, or
                            // when it has a counterpart that is not yet connected. An existing
                            // in-signal that is already connected is never reconnected here.
                            if (connectedInSignal == null &&
                                allToBeImportedInSignals.Contains(signalConnection.InSignalReference.Value) ||
                                connectedInSignal != null &&
                                connectedInSignal.SignalConnectionReference.HasValue == false)
                            {
                                if (allToBeImportedOutSignals.Contains(signalConnection.OutSignalReference.Value))
                                {
                                    // build connection
                                    var connectionInstruction = new ConnectionInstruction
                                    {
                                        InSignal = (InSignal)signalConnection.InSignalReference.Value,
                                        OutPort = (OutSignal)signalConnection.OutSignalReference.Value,
                                        CommunicationPackage = (CommunicationPackage)signalConnection.Parent
                                    };

                                    if (!requiredConnections.ContainsKey(signalConnection.Id))
                                    {
                                        requiredConnections.Add(signalConnection.Id, connectionInstruction);
                                    }
                                    else
                                    {
                                        // An entry from the cross-container pass replaces the one
                                        // the first pass made for the same connection Id. This way
                                        // each connection is rebuilt exactly once.
                                        requiredConnections[signalConnection.Id] = connectionInstruction;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return requiredConnections;
        }

        /// <summary>
        /// Gets the corresponding port in existing system.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static IInSignal GetCorrespondingPortInExistingSystem(IInSignal value)
        {
            // Returns null when the in-signal has no counterpart with the same Id in the target,
            // or when the map was built for other containers.
            return ImportedExistingPortDictionary.TryGetValue(value, out var result) ? result : null;
        }

        /// <summary>
        /// Determines whether [is to be removed from application] [the specified port].
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="applicationProcess">The application process.</param>
        /// <returns></returns>
        /// <exception cref="torneTec.Veos.Components.ModelController.Exceptions.ModelControllerException"></exception>
        private static bool ToBeRemovedFromApp(ISignal port, IPortContainer applicationProcess)
        {
            // The signal must belong to the process it was resolved with. A mismatch means
            // ToBeImported and this method disagree, so the copy aborts.
            var applicationProcessId = port.Parent.ParentProcess.Id;
            var portId = port.Id;

            if (applicationProcess.Id != applicationProcessId)
            {
                throw new ModelControllerException(Resources.WrongDeepCopyImplementation);
            }

            // Returns true when no signal with this Id is found anywhere in the process, including
            // nested groups.
            if (port is IInSignal)
            {
                return applicationProcess.GetInSignalsRecursively()
                    .All(toBeImportedInPort => toBeImportedInPort.Id != portId);
            }

            return applicationProcess.GetOutSignalsRecursively()
                .All(toBeImportedOutPort => toBeImportedOutPort.Id != portId);
        }

        /// <summary>
        /// Determines whether [is to be imported] [the specified signal].
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <param name="applicationProcesses">The application processes.</param>
        /// <param name="toBeImportedProcess">The current to be imported process.</param>
        /// <returns></returns>
        private static bool ToBeImported(ISignal signal, IEnumerable<IPortContainer> applicationProcesses,
            out IPortContainer toBeImportedProcess)
        {
            var processId = signal.Parent.ParentProcess.Id;
            var portId = signal.Id;

            // The owning process is resolved even when the signal itself is not found in it, and
            // the caller uses that case.
            toBeImportedProcess = applicationProcesses.FirstOrDefault(applicationProcess =>
                applicationProcess.Id == processId);

            if (signal is IInSignal)
            {
                // Returns false when the owning process is not among those being imported.
                return toBeImportedProcess?.GetInSignalsRecursively().Any(inPort => inPort.Id == portId) ?? false;
            }

            return toBeImportedProcess?.GetOutSignalsRecursively().Any(outPort => outPort.Id == portId) ?? false;
        }

        /// <summary>
        /// Reconnects the ports.
        /// </summary>
        /// <param name="newParent">The new parent.</param>
        /// <param name="requiredConnections">The required connections.</param>
        /// <param name="oldNewIdDictionary">The old new identifier dictionary.</param>
        /// <param name="validationController">The validation controller.</param>
        /// <param name="currentTransaction">The transaction which is currently open.</param>
        public static void ReconnectPorts(ExecutableApplication newParent,
            IDictionary<Guid, ConnectionInstruction> requiredConnections,
            IDictionary<Guid, Guid> oldNewIdDictionary, IValidationController validationController,
            Transaction currentTransaction)
        {
            var inSignals =
                new Dictionary<Guid, IDictionary<Guid, IInSignal>>();
            var outSignals =
                new Dictionary<Guid, IDictionary<Guid, IOutSignal>>();

            // Builds per-container lookups from signal Id to signal. ToDictionary throws if two
            // signals in one container share an Id.
            foreach (var app in newParent.PortContainers)
            {
                inSignals[app.Id] = app.GetInSignalsRecursively().ToDictionary(s => s.Id, s => s);
                outSignals[app.Id] = app.GetOutSignalsRecursively().ToDictionary(s => s.Id, s => s);
            }

            foreach (var connection in requiredConnections)
            {
                var oldInSignal = connection.Value.InSignal;
                var oldOutSignal = connection.Value.OutPort;
                // Maps the source endpoints onto the signals of the copied containers, or keeps
                // them unchanged when they already belong to the target application.
                var newInSignal = GetCorrespondingPortInResultSystem(oldInSignal, oldNewIdDictionary, newParent,
                    inSignals);
                var newOutSignal = GetCorrespondingPortInResultSystem(oldOutSignal, oldNewIdDictionary, newParent,
                    outSignals);

                // Both endpoints are expected to exist after the copy. A missing one means the
                // copy and the instruction list disagree, so the whole reconnection is aborted.
                if (newInSignal == null || newOutSignal == null)
                {
                    throw new ModelControllerException(
                        Resources.WrongDeepCopyImplementation);
                }

                var currentPackage =
                    GetCorrespondingPackageInResultSystem(connection.Value.CommunicationPackage, newParent,
                        currentTransaction);

                // A null package means the protocol did not match. A package that already holds
                // this connection Id must not take a second connection with that Id. Either way
                // the connection is reported as not restorable and the loop moves on instead of
                // failing.
                if (currentPackage == null || currentPackage.SignalConnections.Contains(connection.Key))
                {
                    VeosMessageForwarder.Default.Submit(new NotPossibleToReconnectPorts(connection.Value.OutPort.Name,
                        connection.Value.InSignal.Name, Resources.NotPossible2ReconnectPortsReason));
                    continue;
                }

                PortConnectionHelper.Connect(connection.Key, newOutSignal, newInSignal, validationController,
                    currentTransaction, currentPackage);
            }
        }

        /// <summary>
        /// Gets the corresponding port in result system.
        /// </summary>
        /// <param name="outPort">The out port.</param>
        /// <param name="oldNewIdDictionary">The old new identifier dictionary.</param>
        /// <param name="newParent">The new parent.</param>
        /// <param name="vpuToOutSignals">The vpu to out signals.</param>
        /// <returns></returns>
        private static OutSignal GetCorrespondingPortInResultSystem(OutSignal outPort,
            IDictionary<Guid, Guid> oldNewIdDictionary, ExecutableApplication newParent,
            Dictionary<Guid, IDictionary<Guid, IOutSignal>> vpuToOutSignals)
        {
            // An endpoint already inside the target application is used directly.
            if (outPort.Parent.ParentProcess.Parent == newParent)
            {
                return outPort;
            }

            // Ids missing from the old-to-new map are assumed to be kept by the copy. For example,
            // a container copied with its Id unchanged is looked up under the same Id.
            if (!oldNewIdDictionary.TryGetValue(outPort.Parent.ParentProcess.Id, out var newVpuId))
            {
                newVpuId = outPort.Parent.ParentProcess.Id;
            }

            if (!oldNewIdDictionary.TryGetValue(outPort.Id, out var newPortId))
            {
                newPortId = outPort.Id;
            }

            // Returns null when the container or the signal cannot be found among the target's
            // containers.
            if (!vpuToOutSignals.TryGetValue(newVpuId, out var outSignalDictionary) ||
                !outSignalDictionary.TryGetValue(newPortId, out var newOutSignal))
            {
                return null;
            }

            return (OutSignal)newOutSignal;
        }

        /// <summary>
        /// Gets the corresponding port in result system.
        /// </summary>
        /// <param name="inSignal">The in signal.</param>
        /// <param name="oldNewIdDictionary">The old new identifier dictionary.</param>
        /// <param name="newParent">The new parent.</param>
        /// <param name="vpuToInSignals">The vpu to in signals.</param>
        /// <returns></returns>
        private static InSignal GetCorrespondingPortInResultSystem(InSignal inSignal,
            IDictionary<Guid, Guid> oldNewIdDictionary, ExecutableApplication newParent,
            Dictionary<Guid, IDictionary<Guid, IInSignal>> vpuToInSignals)
        {
            // An endpoint already inside the target application is used directly.
            if (inSignal.Parent.ParentProcess.Parent == newParent)
            {
                return inSignal;
            }

            // Ids missing from the old-to-new map are assumed to be kept by the copy.
            if (!oldNewIdDictionary.TryGetValue(inSignal.Parent.ParentProcess.Id, out var newVpuId))
            {
                newVpuId = inSignal.Parent.ParentProcess.Id;
            }

            if (!oldNewIdDictionary.TryGetValue(inSignal.Id, out var newPortId))
            {
                newPortId = inSignal.Id;
            }

            // Returns null when the container or the signal cannot be found among the target's
            // containers.
            if (!vpuToInSignals.TryGetValue(newVpuId, out var inSignalDictionary) ||
                !inSignalDictionary.TryGetValue(newPortId, out var newInSignal))
            {
                return null;
            }

            return (InSignal)newInSignal;
        }
    }
}
