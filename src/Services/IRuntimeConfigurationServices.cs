using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Services
{
    /// <summary>
    /// Services to set or reset the runtime configuration of a VPU.
    /// </summary>
    public interface IRuntimeConfigurationServices
    {
        void SetRuntimeConfiguration(IRuntimeConfiguration runtimeConfiguration);

        void ResetRuntimeConfiguration();
    }
}
