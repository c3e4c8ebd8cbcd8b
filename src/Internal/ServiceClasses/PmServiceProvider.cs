/*
 * Hands out service objects for the entities of one executable application, each tied to
 * CurrentTransaction at the moment it is created. Most Get methods follow the same pattern. They
 * reject null, walk the entity's parent chain to check it belongs to the wrapped ServiceProvider's
 * ExecutableApplication, and otherwise submit a FailedToGetService message and throw
 * NoServiceAvailableException. Bus cluster, bus channel, signal connection and bus connector
 * channel requests are passed straight to the wrapped ServiceProvider, so any checks for them are
 * done there. The application environment and the validation controller are passed only to the
 * executable application services, and the validation controller also to the communication package
 * services.
 */
using System;

using torneTec.Veos.Components.ModelController.ET;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Bus;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BusServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommunicationServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.TargetMachineServices;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Messages;
using torneTec.Veos.Components.ModelController.ModelControllerExceptions;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Components.ModelController.Services.BusServices;
using torneTec.Veos.Components.ModelController.Services.CommunicationServices;
using torneTec.Veos.Components.ModelController.Services.TargetMachineServices;
using torneTec.Veos.Components.ValidationController.ET;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses
{
    /// <summary>
    /// The object providing access to the PM services.
    /// </summary>
    internal class PmServiceProvider : IPmServiceProvider
    {
        /// <summary>
        /// Passed only to ExecutableApplicationServices.
        /// </summary>
        private readonly ApplicationCoreServices.Environment.IApplicationEnvironment applicationEnvironment;
        /// <summary>
        /// Supplies the ExecutableApplication that every ownership check compares against, and
        /// handles the requests this class passes on.
        /// </summary>
        private readonly ServiceProvider serviceProvider;
        /// <summary>
        /// Passed to the executable application services and the communication package services so
        /// they can validate changes.
        /// </summary>
        private readonly IValidationController validationController;

        /// <summary>
        /// Creates a new instance of <see cref="PmServiceProvider"/>.
        /// </summary>
        /// <param name="serviceProvider">The <see cref="ServiceProvider"/> with basic services.</param>
        /// <param name="applicationEnvironment">The environment for the <see cref="ExecutableApplicationServices"/>.</param>
        /// <param name="validationController">The <see cref="IValidationController"/> to be used for operations.</param>
        public PmServiceProvider(ServiceProvider serviceProvider, ApplicationCoreServices.Environment.IApplicationEnvironment applicationEnvironment, IValidationController validationController)
        {
            this.serviceProvider = serviceProvider;
            this.applicationEnvironment = applicationEnvironment;
            this.validationController = validationController;
        }

        /// <summary>
        /// This is read each time a Get method builds a service, so every service receives
        /// whichever transaction is set at the time of that call.
        /// </summary>
        internal Transaction CurrentTransaction { get; set; }

        /// <inheritdoc/>
        public IExecutableApplicationServices GetExecutableApplicationServices()
        {
            // There is no argument to check here, so the services are always built for the wrapped
            // provider's own ExecutableApplication.
            return new ExecutableApplicationServices(this.serviceProvider.ExecutableApplication, applicationEnvironment,
                                                     this.validationController, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IPmApplicationProcessServices GetApplicationProcessServices(Libraries.DataModel.IApplicationProcess applicationProcess)
        {
            // Null is rejected before Parent is read in the ownership check.
            ServiceProvider.CheckNull(applicationProcess);

            // An application process belongs here only if its direct parent is the executable
            // application.
            if (this.serviceProvider.ExecutableApplication != applicationProcess.Parent)
            {
                // The failure is reported as a message first; the exception is thrown afterwards.
                VeosMessageForwarder.Default.Submit(
                    new FailedToGetService(string.Format(Resources.EntityNotAdded2System, "ApplicationProcess", applicationProcess.Id)));
                throw new NoServiceAvailableException(string.Format(
                    Resources.EntityNotAdded2System,
                    nameof(Libraries.DataModel.IApplicationProcess),
                    applicationProcess.Id));
            }

            // The cast to the concrete ApplicationProcess throws InvalidCastException for any
            // other implementation of the interface.
            return new ApplicationProcessServices.PmApplicationProcessServices((ApplicationProcess)applicationProcess, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IBusClusterServices GetBusClusterServices(Libraries.DataModel.IBusCluster busCluster)
        {
            // The wrapped provider handles this request, including any null or ownership checks.
            return this.serviceProvider.GetBusClusterServices(busCluster);
        }

        /// <inheritdoc/>
        public IPmCommunicationPackageServices GetCommunicationPackageServices(Libraries.DataModel.ICommunicationPackage communicationPackage)
        {
            ServiceProvider.CheckNull(communicationPackage);

            // As with application processes, the package's direct parent must be the executable
            // application.
            if (this.serviceProvider.ExecutableApplication != communicationPackage.Parent)
            {
                VeosMessageForwarder.Default.Submit(new FailedToGetService(string.Format(
                    Resources.EntityNotAdded2System, nameof(Libraries.DataModel.ICommunicationPackage), communicationPackage.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    nameof(Libraries.DataModel.ICommunicationPackage), communicationPackage.Id));
            }

            // The validation controller is passed along so that AddSignalConnection on the
            // returned services can validate new connections.
            return new PmCommunicationPackageServices((CommunicationPackage)communicationPackage, this.validationController, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IBusConnectorServices GetBusConnectorServices(Libraries.DataModel.IBusConnector busConnector)
        {
            ServiceProvider.CheckNull(busConnector);

            // A bus connector sits two levels below the application, so its parent's parent is
            // compared.
            if (busConnector.Parent.Parent != this.serviceProvider.ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(
                    new FailedToGetService(string.Format(Resources.EntityNotAdded2System, "BusConnector", busConnector.Id)));
                throw new NoServiceAvailableException(
                    string.Format(Resources.EntityNotAdded2System, "BusConnector", busConnector.Id));
            }

            // The cast to the concrete BusConnector throws InvalidCastException for any other
            // implementation.
            return new BusServices.BusConnectorServices((BusConnector)busConnector, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IInSignalServices GetInSignalServices(Libraries.DataModel.IInSignal inSignal)
        {
            ServiceProvider.CheckNull(inSignal);

            // Signals sit three levels down: the signal's parent, then that parent's owning
            // process, then the application. Unlike the other methods, success returns inside the
            // if and failure falls through to the code below.
            if (this.serviceProvider.ExecutableApplication == inSignal.Parent.ParentProcess.Parent)
            {
                // The interface instance is passed as it is, with no cast to a concrete type.
                return new InSignalServices(inSignal, this.CurrentTransaction);
            }

            VeosMessageForwarder.Default.Submit(
                new FailedToGetService(string.Format(Resources.EntityNotAdded2System, "InSignal", inSignal.Id)));
            throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, "InSignal", inSignal.Id));
        }

        /// <inheritdoc/>
        public IOutSignalServices GetOutSignalServices(Libraries.DataModel.IOutSignal outPort)
        {
            ServiceProvider.CheckNull(outPort);

            // Out signals use the same three-level chain as in signals, here as a rejection test.
            if (this.serviceProvider.ExecutableApplication != outPort.Parent.ParentProcess.Parent)
            {
                VeosMessageForwarder.Default.Submit(
                    new FailedToGetService(string.Format(Resources.EntityNotAdded2System, "OutSignal", outPort.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, "OutSignal", outPort.Id));
            }

            return new OutSignalServices(outPort, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IPortContainerServices GetPortGroupServices(Libraries.DataModel.IPortGroup portGroup)
        {
            ServiceProvider.CheckNull(portGroup);

            // Port groups reach the application through their owning process, so
            // ParentProcess.Parent is compared.
            if (portGroup.ParentProcess.Parent != this.serviceProvider.ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new FailedToGetService(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.IPortGroup), portGroup.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.IPortGroup), portGroup.Id));
            }

            return new PortContainerServices(portGroup, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public ISignalContainerServices GetSignalGroupServices(Libraries.DataModel.ISignalGroup signalGroup)
        {
            ServiceProvider.CheckNull(signalGroup);

            // Signal groups are checked the same way as port groups, through their owning process.
            if (signalGroup.ParentProcess.Parent != this.serviceProvider.ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new FailedToGetService(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.ISignalGroup), signalGroup.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.ISignalGroup), signalGroup.Id));
            }

            // No cast is needed; the signal group is wrapped as the interface it came in as.
            return new SignalContainerServices(signalGroup, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public ISignalContainerServices GetPortServices(Libraries.DataModel.IPort port)
        {
            ServiceProvider.CheckNull(port);

            // Ports are checked through their owning process, like port and signal groups.
            if (port.ParentProcess.Parent != this.serviceProvider.ExecutableApplication)
            {
                VeosMessageForwarder.Default.Submit(new FailedToGetService(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.IPort), port.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System, nameof(Libraries.DataModel.IPort), port.Id));
            }

            // A port is served by the same SignalContainerServices type as a signal group.
            return new SignalContainerServices(port, this.CurrentTransaction);
        }

        /// <inheritdoc/>
        public IBusChannelServices GetBusChannelServices(Libraries.DataModel.IBusChannel busChannel)
        {
            // This request goes straight to the wrapped provider, with no check here.
            return this.serviceProvider.GetBusChannelServices(busChannel);
        }

        /// <inheritdoc/>
        public ISignalConnectionServices GetSignalConnectionServices(Libraries.DataModel.IOutSignal sourcePort, Libraries.DataModel.IInSignal destinationPort)
        {
            // The source and destination pair is passed unchanged to the wrapped provider, which
            // resolves the connection.
            return this.serviceProvider.GetSignalConnectionServices(sourcePort, destinationPort);
        }

        /// <inheritdoc/>
        public IBusConnectorChannelServices GetBusConnectorChannelServices(Libraries.DataModel.IBusConnector busConnector, Libraries.DataModel.IBusChannel busChannel)
        {
            // This request also goes straight to the wrapped provider, with no check here.
            return this.serviceProvider.GetBusConnectorChannelServices(busConnector, busChannel);
        }

        /// <inheritdoc/>
        public IPmTargetMachineServices GetTargetMachineServices(Libraries.DataModel.ITargetMachine targetMachine)
        {
            ServiceProvider.CheckNull(targetMachine);

            // A target machine's direct parent must be the executable application.
            if (this.serviceProvider.ExecutableApplication != targetMachine.Parent)
            {
                VeosMessageForwarder.Default.Submit(new FailedToGetService(string.Format(
                    Resources.EntityNotAdded2System, "TargetMachine", targetMachine.Id)));
                throw new NoServiceAvailableException(string.Format(Resources.EntityNotAdded2System,
                    nameof(Libraries.DataModel.ITargetMachine), targetMachine.Id));
            }

            // The cast to the concrete TargetMachine throws InvalidCastException for any other
            // implementation of the interface.
            return new PmTargetMachineServices((TargetMachine)targetMachine, this.CurrentTransaction);
        }
    }
}
