/*
 * Adds setters specific to target machines to the VPU services, one for each ITargetMachine
 * property plus adding and removing bus connectors.
 */
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services.TargetMachineServices
{
    /// <summary>
    /// Services to change a target machine.
    /// </summary>
    public interface ITargetMachineServices : IVpuServices
    {
        void SetMemorySize(uint memorySize);

        void SetNumberOfCpuCores(ushort numberOfCpuCores);

        void SetHypervisorConnectionSettings(IHypervisorConnectionSettings hypervisorConnectionSettings);

        void SetTargetMachineFileReferences(ITargetMachineFileReferences targetMachineFileReferences);

        /// <summary>
        /// Unlike the simulator extension setter, this one takes a non-nullable double, matching
        /// ITargetMachine.StepSize.
        /// </summary>
        void SetStepSize(double stepSize);

        void AddBusConnector(IBusConnector busConnector);

        void RemoveBusConnector(IBusConnector busConnector);
    }
}
