/*
 * Joins the VPU, port-container and extension-provider services with setters specific to simulator
 * extensions, so that one service object can change every part of an ISimulatorExtension.
 */
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.SimExtServices
{
    /// <summary>
    /// Services to change a simulator extension.
    /// </summary>
    public interface ISimExtServices : IVpuServices, IPortContainerServices, IExtensionProviderServices
    {
        /// <summary>
        /// The parameter is nullable, matching the nullable StepSize of ISimulatorExtension.
        /// </summary>
        void SetStepSize(double? stepsize);

        void SetExtensionType(string extensionType);

        void SetSimExtFileReferences(ISimulatorExtensionFileReferences fileReferences);

        void AddBusConnector(IBusConnector busConnector);

        void RemoveBusConnector(IBusConnector busConnector);
    }
}
