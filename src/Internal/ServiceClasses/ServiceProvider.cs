using torneTec.Veos.Components.ApplicationCoreServices.Environment;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.BusCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Components.ModelController.Internal.NotificationManagementClasses;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CoSimServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.SimulatorExtensionServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.TargetMachineServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Components.ModelController.Services.SimExtServices;
using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
using torneTec.Veos.Components.ValidationController.Interfaces;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses
{
    /// <summary>
    /// Services of a given <see cref="IExecutableApplication"/> as parameter. The type is used with composition.
    /// </summary>
    /// <seealso cref="torneTec.Veos.Components.ModelController.Services.IServiceProvider"/>
    internal sealed class ServiceProvider : torneTec.Veos.Components.ModelController.Services.IServiceProvider
    {
        private readonly IApplicationEnvironment applicationEnvironment;
        private readonly IValidationController validationController;

        internal readonly ExecutableApplication ExecutableApplication;

        internal readonly TransactionManager TransactionManager;

        /// <summary>
        /// Every services object is given the transaction current when it is created, which may be
        /// null; changing this property later does not affect services already handed out.
        /// </summary>
        internal Transaction CurrentTransaction { get; set; }

        internal readonly NotificationProviderImpl NotificationProvider = new NotificationProviderImpl();

        /// <summary>
        ///  Initializes a new instance of the <see cref="ServiceProvider"/> class.
        /// </summary>
        /// <param name="executableApplication">The <see cref="ExecutableApplication" /> the <see cref="ServiceProvider"/> is created for.</param>
        /// <param name="applicationEnvironment">The Application Environment</param>
        /// <param name="validationController">The validation controller to validate model elements.</param>
        public ServiceProvider(ExecutableApplication executableApplication,
            IApplicationEnvironment applicationEnvironment,
            IValidationController validationController)
        {
            ExecutableApplication = executableApplication;
            // The transaction manager gets this provider, so it must be created after
            // ExecutableApplication has been assigned, since it receives the same instance.
            TransactionManager = new TransactionManager(executableApplication, this);
            this.applicationEnvironment = applicationEnvironment;
            this.validationController = validationController;
        }

        /// <summary>
        /// Returns the <see cref="IExecutableApplicationServices" /> an executable application as an object.
        /// </summary>
        public IExecutableApplicationServices GetExecutableApplicationServices()
        {
            // No ownership or read-only check applies, since these services are always for the
            // provider's own application.
            return new ExecutableApplicationServices(ExecutableApplication, applicationEnvironment,
                validationController, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IApplicationProcessServices" /> for an application process as an object.
        /// </summary>
        /// <param name="applicationProcess">The application process for which to return the services.</param>
        /// <returns>
        /// The services object for the application process.
        /// </returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given application process does not belong to the same executable application as the service provider.
        /// </exception>
        public IApplicationProcessServices GetApplicationProcessServices(IApplicationProcess applicationProcess)
        {
            CheckNull(applicationProcess);

            if (ExecutableApplication == applicationProcess.Parent)
            {
                // The persistence-manager check must come before CheckVpuReadOnly, so that
                // read-only processes can still be loaded and written by the persistence layer;
                // moving it below would block that path with ServiceForPersistenceManagerOnly.
                if (IsCalledFromPersistenceManager())
                {
                    // The cast assumes that every process in this application is the concrete
                    // ApplicationProcess type; any other implementation throws
                    // InvalidCastException.
                    return new PmApplicationProcessServices((ApplicationProcess)applicationProcess,
                        CurrentTransaction);
                }

                CheckVpuReadOnly(applicationProcess);

                return new ApplicationProcessServices.ApplicationProcessServices((ApplicationProcess)applicationProcess, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "ApplicationProcess",
                applicationProcess.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(IApplicationProcess).Name, applicationProcess.Id));
        }


        /// <summary>
        /// Returns the <see cref="ITargetMachineServices" /> for a target machine as an object.
        /// </summary>
        /// <param name="targetMachine">The target machine for which to return the services.</param>
        /// <returns>
        /// The services object for the target machine.
        /// </returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given target machine does not belong to the same executable application as the service provider.
        /// </exception>
        public ITargetMachineServices GetTargetMachineServices(ITargetMachine targetMachine)
        {
            CheckNull(targetMachine);

            if (ExecutableApplication == targetMachine.Parent)
            {
                // Same order as for processes: the persistence-manager branch skips the read-only
                // check and returns the Pm variant of the services.
                if (IsCalledFromPersistenceManager())
                {
                    return new PmTargetMachineServices((TargetMachine)targetMachine, CurrentTransaction);
                }

                CheckVpuReadOnly(targetMachine);

                return new TargetMachineServices.TargetMachineServices((TargetMachine)targetMachine, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "TargetMachine",
                targetMachine.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(ITargetMachine).Name, targetMachine.Id));
        }

        /// <summary>
        /// Returns the <see cref="ISimExtServices" /> for a given extension as an object.
        /// </summary>
        /// <param name="coSimulationServer">The extension for which to return the services.</param>
        /// <returns>The services object for the extension.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given target machine does not belong to the same executable application as the service provider.
        /// </exception>
        public ISimExtServices GetSimExtServices(ISimulatorExtension coSimulationServer)
        {
            CheckNull(coSimulationServer);

            if (ExecutableApplication == coSimulationServer.Parent)
            {
                // Same order as for processes: the persistence-manager branch skips the read-only
                // check and returns the Pm variant of the services.
                if (IsCalledFromPersistenceManager())
                {
                    return new PmSimExtServices((SimulatorExtension)coSimulationServer, CurrentTransaction);
                }

                CheckVpuReadOnly(coSimulationServer);

                return new SimExtServices((SimulatorExtension)coSimulationServer, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "SimulatorExtension",
                coSimulationServer.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(ISimulatorExtension).Name, coSimulationServer.Id));
        }

        /// <summary>
        /// Returns the <see cref="ISmartServiceConfigurationServices" /> of the application process.
        /// </summary>
        /// <param name="applicationProcess">The application process</param>
        /// <returns> the smart service configuration services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given target machine does not belong to the same executable application as the service provider.
        /// </exception>
        public ISmartServiceConfigurationServices GetSmartServiceConfigurationServices(
            IApplicationProcess applicationProcess)
        {
            CheckNull(applicationProcess);

            // No read-only or persistence-manager check is made; only membership in the model is
            // required.
            if (ExecutableApplication != applicationProcess.Parent)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, "ApplicationProcess", applicationProcess.Id)));
                throw new NoServiceAvailableException(string.Format(Properties.Resources.EntityNotAdded2System,
                    "IApplicationProcess",
                    applicationProcess.Id));
            }

            return new SmartServiceConfigurationServices((ApplicationProcess)applicationProcess,
                CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IRuntimeConfigurationServices" /> of the application process.
        /// </summary>
        /// <param name="vpu">The VPU</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given target machine does not belong to the same executable application as the service provider.
        /// </exception>
        public IRuntimeConfigurationServices GetRuntimeConfigurationServices(IVpu vpu)
        {
            CheckNull(vpu);

            // No read-only or persistence-manager check is made; only membership in the model is
            // required.
            if (ExecutableApplication != vpu.Parent)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, "Vpu", vpu.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, "IVpu",
                    vpu.Id));
            }

            return new RuntimeConfigurationServices((Vpu)vpu, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IBusClusterServices" /> of the bus cluster.
        /// </summary>
        /// <param name="busCluster">The bus cluster</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given bus cluster does not belong to the same executable application as the service provider.
        /// </exception>
        public IBusClusterServices GetBusClusterServices(IBusCluster busCluster)
        {
            CheckNull(busCluster);

            // Bus clusters are found by Id in the model's collection rather than through a parent
            // link.
            if (!ExecutableApplication.BusClusters.Contains(busCluster.Id))
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, typeof(IBusCluster).Name, busCluster.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    typeof(IBusCluster).Name, busCluster.Id));
            }

            // No persistence-manager branch and no read-only check are made for bus clusters.
            return new BusClusterServices((BusCluster)busCluster, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IBusConnectorServices" /> of the bus connector.
        /// </summary>
        /// <param name="busConnector">The bus connector</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given bus cluster does not belong to the same executable application as the service provider.
        /// </exception>
        public IBusConnectorServices GetBusConnectorServices(IBusConnector busConnector)
        {
            CheckNull(busConnector);

            // Ownership is checked through the grandparent, so busConnector.Parent must not be
            // null or this throws NullReferenceException rather than NoServiceAvailableException.
            if (busConnector.Parent.Parent == ExecutableApplication)
            {
                // The connector's parent is checked for read-only, not the connector itself; the
                // "as IVpu" cast gives null for a parent that is not a VPU, and CheckVpuReadOnly
                // then refuses with a null-entity error.
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(busConnector.Parent as IVpu);
                }

                return new BusConnectorServices((BusConnector)busConnector, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "BusConnector", busConnector.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "BusConnector", busConnector.Id));
        }

        /// <summary>
        /// Returns the <see cref="IBusChannelServices" /> of the bus channel.
        /// </summary>
        /// <param name="busChannel">The bus connector</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given bus connector does not belong to the same executable application as the service provider.
        /// </exception>
        public IBusChannelServices GetBusChannelServices(IBusChannel busChannel)
        {
            CheckNull(busChannel);

            // Ownership is checked through the grandparent; a channel with a null parent throws
            // NullReferenceException here, and no read-only check is made for channels.
            if (busChannel.Parent.Parent == ExecutableApplication)
            {
                return new BusChannelServices((BusChannel)busChannel, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "BusChannel", busChannel.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "BusChannel", busChannel.Id));
        }

        /// <summary>
        /// Returns the <see cref="IBusConnectorChannelServices" /> of the bus connector for a given channel.
        /// </summary>
        /// <param name="busConnector">The bus connector</param>
        /// <param name="busChannel">The bus connector</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given bus channel does not belong to the same executable application as the service provider.
        /// </exception>
        public IBusConnectorChannelServices GetBusConnectorChannelServices(IBusConnector busConnector,
            IBusChannel busChannel)
        {
            CheckNull(busConnector);
            CheckNull(busChannel);

            // Both sides are checked for ownership, connector first, so a request where both are
            // foreign reports only the connector; neither side is checked for read-only.
            if (busConnector.Parent.Parent != ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, "BusConenctor", busConnector.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    "BusConnector", busConnector.Id));
            }

            if (busChannel.Parent.Parent != ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, "BusChannel", busChannel.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    "BusChannel", busChannel.Id));
            }

            return new BusConnectorChannelServices((BusConnector)busConnector, (BusChannel)busChannel,
                CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="ICommunicationPackageServices" /> for a <see cref="ICommunicationPackage"/> as an object.
        /// </summary>
        /// <param name="communicationPackage">The comminication package.</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given communication package does not belong to the same executable application as the service provider.
        /// </exception>
        public ICommunicationPackageServices GetCommunicationPackageServices(ICommunicationPackage communicationPackage)
        {
            CheckNull(communicationPackage);

            if (ExecutableApplication != communicationPackage.Parent)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, typeof(ICommunicationPackage).Name,
                    communicationPackage.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    typeof(ICommunicationPackage).Name, communicationPackage.Id));
            }

            // Ownership is checked first for every caller; only the persistence-manager path
            // receives the validation controller, and neither path checks read-only.
            if (IsCalledFromPersistenceManager())
            {
                return new PmCommunicationPackageServices((CommunicationPackage)communicationPackage,
                    validationController, CurrentTransaction);
            }

            return new CommunicationPackageServices((CommunicationPackage)communicationPackage, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IInSignalServices" /> for a <see cref="IInSignal{TSignalDataType}"/> as an object.
        /// </summary>
        /// <param name="inSignal">The communication package.</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given signal does not belong to the same executable application as the service provider.
        /// </exception>
        public IInSignalServices<TSignalDataType> GetInSignalServices<TSignalDataType>(IInSignal<TSignalDataType> inSignal)
            where TSignalDataType : struct, IConvertible
        {
            CheckNull(inSignal);
            // The parent is checked for null here, but ParentProcess is not, so a signal whose
            // parent has no process fails with NullReferenceException below.
            CheckNull(inSignal.Parent);

            // A signal belongs to the model through its container's process, two levels up, rather
            // than through a direct parent link.
            if (ExecutableApplication == inSignal.Parent.ParentProcess.Parent)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    // Read-only is judged on the owning process, so signals of a read-only process
                    // can be edited only through the persistence manager.
                    CheckVpuReadOnly(inSignal.Parent.ParentProcess);
                }

                return new InSignalServices<TSignalDataType>(inSignal, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "InSignal", inSignal.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "InSignal", inSignal.Id));
        }

        /// <summary>
        /// Returns the <see cref="IOutSignalServices" /> for a <see cref="IOutSignal{TSignalDataType}"/> as an object.
        /// </summary>
        /// <param name="outPort">The communication package.</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given signal does not belong to the same executable application as the service provider.
        /// </exception>
        public IOutSignalServices GetOutSignalServices(IOutSignal outPort)
        {
            CheckNull(outPort);
            // The parent is checked for null here, but ParentProcess is not, so a signal whose
            // parent has no process fails with NullReferenceException below.
            CheckNull(outPort.Parent);

            if (ExecutableApplication == outPort.Parent.ParentProcess.Parent)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(outPort.Parent.ParentProcess);
                }

                return new OutSignalServices(outPort, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "OutSignal", outPort.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "OutSignal", outPort.Id));
        }

        /// <summary>
        /// Returns the <see cref="IBinaryInSignalServices" /> for a <see cref="BinarySignal{TSignalDataType}"/> as an object.
        /// </summary>
        /// <param name="binarySignal">The binary signal.</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given signal does not belong to the same executable application as the service provider.
        /// </exception>
        public IBinaryInSignalServices GetBinaryInSignalServices(IBinaryInSignal binarySignal)
        {
            CheckNull(binarySignal);
            // The parent is checked for null here, but ParentProcess is not, so a signal whose
            // parent has no process fails with NullReferenceException below.
            CheckNull(binarySignal.Parent);

            if (ExecutableApplication == binarySignal.Parent.ParentProcess.Parent)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(binarySignal.Parent.ParentProcess);
                }

                return new BinaryInSignalServices(binarySignal, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "BinarySignal", binarySignal.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "BinarySignal", binarySignal.Id));
        }

        /// <summary>
        /// Returns the <see cref="IBinaryOutSignalServices" /> for a <see cref="BinarySignal{TSignalDataType}"/> as an object.
        /// </summary>
        /// <param name="binarySignal">The binary signal.</param>
        /// <returns> the services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given signal does not belong to the same executable application as the service provider.
        /// </exception>
        public IBinaryOutSignalServices GetBinaryOutSignalServices(IBinaryOutSignal binarySignal)
        {
            CheckNull(binarySignal);
            // The parent is checked for null here, but ParentProcess is not, so a signal whose
            // parent has no process fails with NullReferenceException below.
            CheckNull(binarySignal.Parent);

            if (ExecutableApplication == binarySignal.Parent.ParentProcess.Parent)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(binarySignal.Parent.ParentProcess);
                }

                return new BinaryOutSignalServices(binarySignal, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, "BinarySignal", binarySignal.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                "BinarySignal", binarySignal.Id));
        }

        /// <summary>
        /// Returns the <see cref="IPortContainerServices" /> for a <see cref="IPortGroup"/> as an object.
        /// </summary>
        /// <param name="portGroup">The communication package.</param>
        /// <returns> The services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given port does not belong to the same executable application as the service provider.
        /// </exception>
        public IPortContainerServices GetPortGroupServices(IPortGroup portGroup)
        {
            CheckNull(portGroup);

            // A null ParentProcess throws NullReferenceException here rather than the service
            // error.
            if (portGroup.ParentProcess.Parent == ExecutableApplication)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(portGroup.ParentProcess);
                }

                return new PortContainerServices(portGroup, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, typeof(IPortGroup).Name, portGroup.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(IPortGroup).Name, portGroup.Id));
        }

        /// <summary>
        /// Returns the <see cref="ISignalContainerServices" /> for a <see cref="ISignalGroup"/> as an object.
        /// </summary>
        /// <param name="signalGroup">The communication package.</param>
        /// <returns> The services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given port does not belong to the same executable application as the service provider.
        /// </exception>
        public ISignalContainerServices GetSignalGroupServices(ISignalGroup signalGroup)
        {
            CheckNull(signalGroup);

            // A null ParentProcess throws NullReferenceException here rather than the service
            // error.
            if (signalGroup.ParentProcess.Parent == ExecutableApplication)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(signalGroup.ParentProcess);
                }

                return new SignalContainerServices(signalGroup, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, typeof(ISignalGroup).Name, signalGroup.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(ISignalGroup).Name, signalGroup.Id));
        }


        /// <summary>
        /// Returns the <see cref="ISignalContainerServices" /> for a <see cref="IPort"/> as an object.
        /// </summary>
        /// <param name="port">The communication package.</param>
        /// <returns> The services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given port does not belong to the same executable application as the service provider.
        /// </exception>
        public ISignalContainerServices GetPortServices(IPort port)
        {
            CheckNull(port);

            // A null ParentProcess throws NullReferenceException here rather than the service
            // error.
            if (port.ParentProcess.Parent == ExecutableApplication)
            {
                if (!IsCalledFromPersistenceManager())
                {
                    CheckVpuReadOnly(port.ParentProcess);
                }

                // A port is served by the same signal-container services as a signal group.
                return new SignalContainerServices(port, CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                Properties.Resources.EntityNotAdded2System, typeof(IPort).Name, port.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                typeof(IPort).Name, port.Id));
        }

        /// <summary>
        /// Returns the <see cref="ISignalConnectionServices" /> for a <see cref="ISignalConnection"/> as an object.
        /// </summary>
        /// <param name="sourcePort">The source port for which to return the connection services.</param>
        /// <param name="destinationPort">The destination port for which to return the connection services.</param>
        /// <returns> The services.</returns>
        /// <exception cref="NoServiceAvailableException">
        /// The given connection could not be created with the given ports
        /// </exception>
        public ISignalConnectionServices GetSignalConnectionServices(IOutSignal sourcePort, IInSignal destinationPort)
        {
            // No null or ownership check is made here; membership and consistency are left to the
            // validator, and only a result at Error level refuses the service.
            var validationResult = validationController.GetSignalConnectionValidator()
                .ValidateConsistentNewConnection(sourcePort, destinationPort);
            // Results below Error level, such as warnings, do not stop the service.
            if (validationResult.Level == ValidationController.Enums.ValidationResultLevelsEnum.Error)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(validationResult.Reason));
                throw new NoServiceAvailableException(validationResult.Reason);
            }

            // The validation result is handed on, so warnings that fall below Error level still
            // reach the connection services.
            return new SignalConnectionServices((OutSignal)sourcePort, (InSignal)destinationPort,
                validationResult, CurrentTransaction);
        }

        private ISignalContainerConnectionServices GetSignalsConnectionServices(
            INamedSimulationEntity sourceGroup, INamedSimulationEntity destinationGroup)
        {
            CheckNull(sourceGroup);
            CheckNull(destinationGroup);
            // Either container kind yields a process through ParentProcess; an entity that is
            // neither gives null, and the null-conditional below turns that into a refusal instead
            // of a crash.
            var sourceVpu = (sourceGroup as IPortContainer)?.ParentProcess ?? (sourceGroup as ISignalContainer)?.ParentProcess;
            var destinationVpu = (destinationGroup as IPortContainer)?.ParentProcess ?? (destinationGroup as ISignalContainer)?.ParentProcess;

            // A null process makes sourceVpu?.Parent null, which never equals a non-null
            // ExecutableApplication, so entities of any other kind are refused here.
            if (sourceVpu?.Parent != ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, "PortGroup",
                    sourceGroup.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    "PortGroup", sourceGroup.Id));
            }

            // The source is checked first, so when both are foreign only the source is reported.
            if (destinationVpu?.Parent != ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System,
                    "PortGroup", destinationGroup.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    "PortGroup", destinationGroup.Id));
            }

            // Neither container is checked for read-only before the services are built.
            return new SignalContainerConnectionServices(sourceGroup, destinationGroup, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="ISignalContainerConnectionServices" /> of the connection between the source group and destination group as an object.
        /// </summary>
        /// <param name="sourceGroup">The source port group.</param>
        /// <param name="destinationGroup">The destination port group.</param>
        /// <returns>The services of the signal container connection.</returns>
        public ISignalContainerConnectionServices GetSignalContainerConnectionServices(IPortContainer sourceGroup,
            IPortContainer destinationGroup)
        {
            // The four public overloads only fix the pairing of port and signal containers at
            // compile time; all share one set of checks.
            return GetSignalsConnectionServices(sourceGroup, destinationGroup);
        }

        /// <summary>
        /// Returns the <see cref="ISignalContainerConnectionServices" /> of the connection between the source group and destination group as an object.
        /// </summary>
        /// <param name="sourceGroup">The source signal group.</param>
        /// <param name="destinationGroup">The destination signal group.</param>
        /// <returns>The services of the signal container connection.</returns>
        public ISignalContainerConnectionServices GetSignalContainerConnectionServices(ISignalContainer sourceGroup,
            ISignalContainer destinationGroup)
        {
            return GetSignalsConnectionServices(sourceGroup, destinationGroup);
        }

        /// <summary>
        /// Returns the <see cref="ISignalContainerConnectionServices" /> of the connection between the source group and destination group as an object.
        /// </summary>
        /// <param name="sourceGroup">The source signal group.</param>
        /// <param name="destinationGroup">The destination port group.</param>
        /// <returns>The services of the signal container connection.</returns>
        public ISignalContainerConnectionServices GetSignalContainerConnectionServices(ISignalContainer sourceGroup,
            IPortContainer destinationGroup)
        {
            return GetSignalsConnectionServices(sourceGroup, destinationGroup);
        }

        /// <summary>
        /// Returns the <see cref="ISignalContainerConnectionServices" /> of the connection between the source group and destination group as an object.
        /// </summary>
        /// <param name="sourceGroup">The source port group.</param>
        /// <param name="destinationGroup">The destination signal group.</param>
        /// <returns>The services of the signal container connection.</returns>
        public ISignalContainerConnectionServices GetSignalContainerConnectionServices(IPortContainer sourceGroup,
            ISignalContainer destinationGroup)
        {
            return GetSignalsConnectionServices(sourceGroup, destinationGroup);
        }

        /// <summary>
        /// Returns the <see cref="IExtensionDataDictionaryServices" /> for a <see cref="IExtensionDataDictionary"/> as an object.
        /// </summary>
        /// <param name="dataDictionary">The communication package.</param>
        /// <returns> The services.</returns>
        public IExtensionDataDictionaryServices GetExtensionDataDictionaryServices(
            IExtensionDataDictionary dataDictionary)
        {
            CheckNull(dataDictionary);
            // Only null checks are made; membership in the model and read-only are not checked for
            // extension data.
            CheckNull(dataDictionary.Parent);

            return new ExtensionDataDictionaryServices(dataDictionary, CurrentTransaction);
        }

        /// <summary>
        /// Returns the <see cref="IExtensionDataListServices" /> for <see cref="IExtensionDataList"/> as an object.
        /// </summary>
        /// <param name="dataList">The data list.</param>
        /// <returns> The services.</returns>
        public IExtensionDataListServices GetExtensionDataListServices(IExtensionDataList dataList)
        {
            CheckNull(dataList);
            // Only null checks are made; membership in the model and read-only are not checked for
            // extension data.
            CheckNull(dataList.Parent);

            return new ExtensionDataListServices(dataList, CurrentTransaction);
        }


        /// <summary>
        /// Checks if the service is called from the PersistenceManager by checking the stack trace for the calling module name starting with "torneTec.Veos.Components.PersistenceManager".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] // Prevent exception of Release build that stack trace gets compacted
        private static bool IsCalledFromPersistenceManager()
        {
            // Frame 0 is this method and frame 1 is the public Get...Services method, so frame 2
            // is the code that asked for the service; the NoInlining attribute keeps that count of
            // frames stable in optimized builds.
            var callingMethod = new StackFrame(2).GetMethod();
            // The decision rests on the module name of the caller, not on its type or assembly
            // identity, so a caller in a module whose name begins with the same prefix is treated
            // the same way.
            var callingModule = callingMethod.Module.Name;
            // For normal tests torneTec.Veos.Components.ModelController.Tests_X86 is the module name, but for tests calling via PersistenceManager the module name is (still) torneTec.Veos.Components.PresistenceManager*
            return callingModule.StartsWith("torneTec.Veos.Components.PersistenceManager") ||
                   callingModule.StartsWith("torneTec.Veos.Components.ModelController.Test") &&
                   (callingMethod.Name.Equals("UseServiceProviderAsPersistenceManager") ||
                    new StackFrame(3).GetMethod().Name.Equals(
                        "UseServiceProviderAsPersistenceManager"));
        }

        /// <summary>
        /// Used by every getter so a null argument gives NoServiceAvailableException with the
        /// static type name and "null", not a NullReferenceException.
        /// </summary>
        internal static void CheckNull<T>(T simulationObject)
        {
            // For a value type T the comparison with null is always false, so only reference and
            // nullable arguments can be refused.
            if (simulationObject == null)
            {
                // Every refusal in this class first posts a FailedToGetService message and then
                // throws with the same text, so listeners see the failure even when the exception
                // is caught.
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(string.Format(
                    Properties.Resources.EntityNotAdded2System, typeof(T).Name, "null")));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    typeof(T).Name, "null"));
            }
        }

        /// <summary>
        /// A read-only VPU may be changed only through the persistence manager; all other callers
        /// are refused with ServiceForPersistenceManagerOnly.
        /// </summary>
        private static void CheckVpuReadOnly(IVpu vpu)
        {
            // A null VPU, such as a bus connector parent that is not a VPU, is refused before
            // IsReadOnly is read.
            CheckNull(vpu);
            if (vpu.IsReadOnly)
            {
                VeosMessageForwarder.Default.Submit(new Messages.FailedToGetService(
                    Resources.ServiceForPersistenceManagerOnly));
                throw new NoServiceAvailableException(
                    Resources.ServiceForPersistenceManagerOnly);
            }
        }
    }
}
