/*
 * Gathers the editing operations for a simulator extension. Its own settings are changed by
 * building a command and executing it in the current transaction, while bus connector and port
 * operations are forwarded to two helper services. The constructor builds both helpers over the
 * same extension and transaction, so all changes made through one instance land in one
 * transaction. The step size, extension type and file reference setters issue no command when the
 * stored value already matches; extension data is written on every call.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CoSimCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.SimExtCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CoSimServices
{
    internal class SimExtServices : VpuServices, ISimExtServices
    {
        /// <summary>
        /// The <see cref="BusServices.BusConnectorContainerServices" /> of the server.
        /// </summary>
        private readonly BusConnectorContainerServices busServices;

        /// <summary>
        /// Target of the port and port group operations in the IPortContainerServices region.
        /// </summary>
        private readonly PortContainerServices portContainerServices;

        internal SimExtServices(SimulatorExtension simulatorExtension, Transaction currentTransaction)
            : base(simulatorExtension, currentTransaction)
        {
            portContainerServices = new PortContainerServices(simulatorExtension, currentTransaction);
            busServices = new BusConnectorContainerServices(simulatorExtension, currentTransaction);
        }

        /// <summary>
        /// The <see cref="SimulatorExtension" /> as egress type.
        /// </summary>
        protected SimulatorExtension CoSimulationServer => (SimulatorExtension)ServicedObject;

        #region ISimExtServices

        /// <inheritdoc />
        public void SetStepSize(double? stepsize)
        {
            // Returns early when both values are null, or when both are set and differ by less
            // than double.Epsilon, the smallest positive double, so only an exact match is
            // skipped. A stored 0.01 with a requested 0.01 returns; null versus 0.01, or 0.01
            // versus 0.02, issues a command.
            if ((!stepsize.HasValue && !CoSimulationServer.StepSize.HasValue) || (stepsize.HasValue && CoSimulationServer.StepSize.HasValue && Math.Abs(stepsize.Value - CoSimulationServer.StepSize.Value) < double.Epsilon))
                return;

            var command = new SetStepSizeCommand(CoSimulationServer, stepsize);
            command.Execute(CurrentTransaction);
        }

        /// <inheritdoc />
        public void SetExtensionType(string extensionType)
        {
            // String == compares ordinally and treats two nulls as equal, so a null request
            // against a null stored type issues nothing.
            if (extensionType == CoSimulationServer.ExtensionType)
                return;

            var command = new SetExtensionTypeCommand(CoSimulationServer, extensionType);
            command.Execute(CurrentTransaction);
        }

        /// <inheritdoc />
        public void SetSimExtFileReferences(ISimulatorExtensionFileReferences fileReferences)
        {
            ServiceProvider.CheckNull(fileReferences);

            // This comes after the null check, so a null argument throws instead of being
            // compared; when == reports a match, the call does nothing.
            if (fileReferences == CoSimulationServer.FileReferences)
                return;

            // The cast requires the concrete SimulatorExtensionFileReferences type.
            var command = new SetSimResourceFileReferencesCommand(CoSimulationServer, (SimulatorExtensionFileReferences)fileReferences);
            command.Execute(CurrentTransaction);
        }

        #endregion

        #region IBusConnectorContainerServices

        /// <inheritdoc />
        public void AddBusConnector(IBusConnector busConnector) => busServices.AddBusConnector(busConnector);

        /// <inheritdoc />
        public void RemoveBusConnector(IBusConnector busConnector) => busServices.RemoveBusConnector(busConnector);

        #endregion

        #region IPortContainerServices

        /// <inheritdoc />
        public void AddPortGroup(IPortGroup portGroup) => portContainerServices.AddPortGroup(portGroup);

        /// <inheritdoc />
        public void AddPort(IPort port) => portContainerServices.AddPort(port);

        /// <inheritdoc />
        public void RemovePortGroup(IPortGroup portGroup) => portContainerServices.RemovePortGroup(portGroup);

        /// <inheritdoc />
        public void RemovePort(IPort port) => portContainerServices.RemovePort(port);

        #endregion

        #region Extension Data

        /// <inheritdoc />
        public void SetExtensionData(IExtensionDataDictionary extensionData)
        {
            // No null check or equality test precedes this command, so it runs on every call.
            var command = new SetExtensionDataCommand(CoSimulationServer, extensionData);
            command.Execute(CurrentTransaction);
        }

        #endregion
    }
}
