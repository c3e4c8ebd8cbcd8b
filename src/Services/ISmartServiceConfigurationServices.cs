namespace torneTec.Veos.Components.ModelController.Services
{
    /// <summary>
    /// Services to enable or disable the smart services of an application process.
    /// </summary>
    public interface ISmartServiceConfigurationServices
    {
        void SetDsDaqServiceEnabled(bool enabled);

        void SetRttServiceEnabled(bool enabled);

        void SetRttTensorFlowEnabled(bool enabled);

        void SetBusAccessServiceEnabled(bool enabled);

        void SetBypassServiceEnabled(bool enabled);

        void SetDsModelAccessServiceEnabled(bool enabled);

        void SetMotionServiceEnabled(bool enabled);

        void SetDsAnimationServiceEnabled(bool enabled);

        void SetXcpServiceEnabled(bool enabled);
    }
}
