// Stand-in for the ValidationController component of the product: its port interface, the validator
// interfaces, the result level enum and a small working ValidationControllerPart the host (example program,
// tests) creates, written from the ModelController's callers (ServiceProvider, SignalConnectionServices,
// PortConnectionHelper, PmCommunicationPackageServices, ExecutableApplicationServices).
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Components.ValidationController.Enums;
using torneTec.Veos.Components.ValidationController.ET;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ValidationController.Enums
{
    /// <summary>
    /// Level of a validation result. Valid and Success are the same value.
    /// </summary>
    public enum ValidationResultLevelsEnum
    {
        Success = 0,
        Valid = Success,
        Warning,
        Error,
        Critical,
    }
}

namespace torneTec.Veos.Components.ValidationController.Interfaces
{
    /// <summary>
    /// Outcome of a validation: its level and, when not valid, the reason.
    /// </summary>
    public interface IValidationResult
    {
        ValidationResultLevelsEnum Level { get; }

        string Reason { get; }
    }

    /// <summary>
    /// Checks a new connection between an out-signal and an in-signal.
    /// </summary>
    public interface ISignalConnectionValidator
    {
        IValidationResult ValidateConsistentNewConnection(IOutSignal source, IInSignal destination);
    }

    /// <summary>
    /// Checks a new connection between an out-signal and an in-signal in a given communication
    /// package.
    /// </summary>
    public interface ICommunicationPackageValidator
    {
        IValidationResult ValidateConsistentNewConnection(ICommunicationPackage container, IOutSignal source, IInSignal destination);
    }

    /// <summary>
    /// Checks names in an executable application and makes names for new bus clusters.
    /// </summary>
    public interface IExecutableApplicationValidator
    {
        IValidationResult ValidateNewFileSystemIdentifier(IExecutableApplication executableApplication, string fileSystemIdentifier);

        string GetNextAutoClusterName(IExecutableApplication executableApplication, BusProtocol protocol);
    }

    /// <summary>
    /// Makes names for new bus channels.
    /// </summary>
    public interface IBusClusterValidator
    {
        string GetNextAutoChannelName(IBusCluster busCluster);
    }
}

namespace torneTec.Veos.Components.ValidationController.ET
{
    /// <summary>
    /// Port of the ValidationController component.
    /// </summary>
    public interface IValidationController
    {
        /// <summary>
        /// Gets the name given to standard communication packages, which users may not use.
        /// </summary>
        string StandardCommunicationPackageReservedName { get; }

        ISignalConnectionValidator GetSignalConnectionValidator();

        ICommunicationPackageValidator GetCommunicationPackageValidator();

        IExecutableApplicationValidator GetExecutableApplicationValidator();

        IBusClusterValidator GetBusClusterValidator();
    }
}

namespace torneTec.Veos.Components.ValidationController
{
    /// <summary>
    /// The ValidationController component as the host hands it to the ModelController's
    /// RpValidationController port.
    /// <para>Signal connections are valid when both signals belong to the same executable
    /// application and have the same data type and number of elements; a pair that is already
    /// connected stays valid. A connection into a given communication package additionally needs
    /// the package to belong to that application.</para>
    /// </summary>
    public sealed class ValidationControllerPart : IValidationController
    {
        private readonly SignalConnectionValidator signalConnectionValidator = new SignalConnectionValidator();
        private readonly CommunicationPackageValidator communicationPackageValidator = new CommunicationPackageValidator();
        private readonly ExecutableApplicationValidator executableApplicationValidator = new ExecutableApplicationValidator();
        private readonly BusClusterValidator busClusterValidator = new BusClusterValidator();

        public string StandardCommunicationPackageReservedName => "VEOS-STANDARD";

        public ISignalConnectionValidator GetSignalConnectionValidator()
        {
            return this.signalConnectionValidator;
        }

        public ICommunicationPackageValidator GetCommunicationPackageValidator()
        {
            return this.communicationPackageValidator;
        }

        public IExecutableApplicationValidator GetExecutableApplicationValidator()
        {
            return this.executableApplicationValidator;
        }

        public IBusClusterValidator GetBusClusterValidator()
        {
            return this.busClusterValidator;
        }

        /// <summary>
        /// Walks up the Parent chain (signal, signal group, port, port group, process) to the
        /// executable application; null when the chain ends before one.
        /// </summary>
        private static IExecutableApplication FindExecutableApplication(object simulationObject)
        {
            object current = simulationObject;
            while (current is IChildSimulationObject<object> child)
            {
                current = child.Parent;
            }

            return current as IExecutableApplication;
        }

        /// <summary>
        /// Checks that both signals exist and belong to the same executable application. Returns
        /// an Error result, or null when the checks pass.
        /// </summary>
        private static IValidationResult CheckSameApplication(IOutSignal source, IInSignal destination, out IExecutableApplication application)
        {
            application = null;
            if (source == null)
            {
                return ValidationResult.Error("The out-signal of the connection is missing.");
            }

            if (destination == null)
            {
                return ValidationResult.Error("The in-signal of the connection is missing.");
            }

            IExecutableApplication sourceApplication = FindExecutableApplication(source);
            if (sourceApplication == null)
            {
                return ValidationResult.Error($"The out-signal '{source.Name}' does not belong to an executable application.");
            }

            IExecutableApplication destinationApplication = FindExecutableApplication(destination);
            if (destinationApplication == null)
            {
                return ValidationResult.Error($"The in-signal '{destination.Name}' does not belong to an executable application.");
            }

            if (!ReferenceEquals(sourceApplication, destinationApplication))
            {
                return ValidationResult.Error($"The out-signal '{source.Name}' and the in-signal '{destination.Name}' belong to different executable applications.");
            }

            application = sourceApplication;
            return null;
        }

        /// <summary>
        /// Checks data type and number of elements: Valid when both match, Error otherwise.
        /// </summary>
        private static IValidationResult CheckCompatibleSignals(IOutSignal source, IInSignal destination)
        {
            if (source.DataType != destination.DataType)
            {
                return ValidationResult.Error($"The out-signal '{source.Name}' has the data type {source.DataType}, but the in-signal '{destination.Name}' has the data type {destination.DataType}.");
            }

            if (source.NumberOfElements != destination.NumberOfElements)
            {
                return ValidationResult.Error($"The out-signal '{source.Name}' has {source.NumberOfElements} elements, but the in-signal '{destination.Name}' has {destination.NumberOfElements}.");
            }

            return ValidationResult.Valid;
        }

        private static ISignalConnection GetConnection(IInSignal destination)
        {
            ISimulationObjectReference<ISignalConnection> reference = destination.SignalConnectionReference;
            return reference != null && reference.HasValue ? reference.Value : null;
        }

        private static bool IsConnectedPair(IOutSignal source, IInSignal destination)
        {
            ISignalConnection connection = GetConnection(destination);
            ISimulationObjectReference<IOutSignal> outReference = connection?.OutSignalReference;
            return outReference != null && outReference.HasValue && ReferenceEquals(outReference.Value, source);
        }

        /// <summary>
        /// Returns a name "prefix1", "prefix2", ... that is not among <paramref name="usedNames"/>
        /// (compared ignoring case).
        /// </summary>
        private static string GetFreeName(string prefix, IEnumerable<string> usedNames)
        {
            var used = new HashSet<string>(usedNames.Where(name => name != null), StringComparer.OrdinalIgnoreCase);
            for (int counter = 1; ; counter++)
            {
                string name = prefix + counter;
                if (!used.Contains(name))
                {
                    return name;
                }
            }
        }

        private sealed class ValidationResult : IValidationResult
        {
            internal static readonly ValidationResult Valid = new ValidationResult(ValidationResultLevelsEnum.Valid, string.Empty);

            private ValidationResult(ValidationResultLevelsEnum level, string reason)
            {
                this.Level = level;
                this.Reason = reason;
            }

            public ValidationResultLevelsEnum Level { get; }

            public string Reason { get; }

            internal static ValidationResult Error(string reason)
            {
                return new ValidationResult(ValidationResultLevelsEnum.Error, reason);
            }
        }

        private sealed class SignalConnectionValidator : ISignalConnectionValidator
        {
            public IValidationResult ValidateConsistentNewConnection(IOutSignal source, IInSignal destination)
            {
                IValidationResult result = CheckSameApplication(source, destination, out _);
                if (result != null)
                {
                    return result;
                }

                // An existing connection of this very pair stays valid, so its services can still
                // be got to disconnect or move it.
                if (IsConnectedPair(source, destination))
                {
                    return ValidationResult.Valid;
                }

                return CheckCompatibleSignals(source, destination);
            }
        }

        private sealed class CommunicationPackageValidator : ICommunicationPackageValidator
        {
            public IValidationResult ValidateConsistentNewConnection(ICommunicationPackage container, IOutSignal source, IInSignal destination)
            {
                if (container == null)
                {
                    return ValidationResult.Error("The communication package of the connection is missing.");
                }

                IValidationResult result = CheckSameApplication(source, destination, out IExecutableApplication application);
                if (result != null)
                {
                    return result;
                }

                if (!ReferenceEquals(container.Parent, application))
                {
                    return ValidationResult.Error($"The communication package '{container.Name}' does not belong to the executable application of the out-signal '{source.Name}' and the in-signal '{destination.Name}'.");
                }

                return CheckCompatibleSignals(source, destination);
            }
        }

        private sealed class ExecutableApplicationValidator : IExecutableApplicationValidator
        {
            public IValidationResult ValidateNewFileSystemIdentifier(IExecutableApplication executableApplication, string fileSystemIdentifier)
            {
                if (string.IsNullOrWhiteSpace(fileSystemIdentifier))
                {
                    return ValidationResult.Error("The file system identifier must not be empty.");
                }

                if (!FileSystemHelper.IsValidFileSystemIdentifier(fileSystemIdentifier, true))
                {
                    return ValidationResult.Error($"The file system identifier '{fileSystemIdentifier}' is not a valid file name.");
                }

                return ValidationResult.Valid;
            }

            public string GetNextAutoClusterName(IExecutableApplication executableApplication, BusProtocol protocol)
            {
                return GetFreeName(protocol + "_Cluster_", executableApplication.BusClusters.Select(cluster => cluster.Name));
            }
        }

        private sealed class BusClusterValidator : IBusClusterValidator
        {
            public string GetNextAutoChannelName(IBusCluster busCluster)
            {
                return GetFreeName("Channel_", busCluster.Channels.Select(channel => channel.Name));
            }
        }
    }
}
