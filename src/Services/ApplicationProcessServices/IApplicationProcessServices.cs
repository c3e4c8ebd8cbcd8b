/*
 * Declares the changes an application process accepts inside a transaction. It builds on the
 * naming, metadata and file system setters from IVpuServices and on the port and port group
 * membership from IPortContainerServices. Most setters take a value object made by the immutable
 * factory.
 */
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices
{
    /// <summary>
    /// Services to change an application process.
    /// </summary>
    public interface IApplicationProcessServices : IVpuServices, IPortContainerServices
    {
        void SetApplicationProcessSimulationDenialReason(string reason);

        void SetFileReferences(IApplicationProcessFileReferences fileReferences);

        void SetApplicationProcessKind(ApplicationProcessKind kind);

        void SetTargetSimulationModule(ITargetSimulationModule targetSimulationModule);

        /// <summary>
        /// Bus connectors are attached and detached in pairs; the connector itself is made by the
        /// entity factory.
        /// </summary>
        void AddBusConnector(IBusConnector busConnector);

        void RemoveBusConnector(IBusConnector busConnector);

        void SetTargetSoftware(ITargetSoftware targetSoftware);

        void SetExperimentationConfiguration(IExperimentationConfiguration experimentationConfiguration);

        void SetNumberOfCosimulationParticipants(byte numberOfCosimulationParticipants);

        void SetModelConfigurationId(uint modelConfigurationId);

        void SetImportOptions(IImportOptions importOptions);

        /// <summary>
        /// ResetImportOptions is the counterpart of SetImportOptions and takes no value.
        /// </summary>
        void ResetImportOptions();
    }
}
