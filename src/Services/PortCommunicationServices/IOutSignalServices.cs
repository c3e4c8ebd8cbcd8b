namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to change an out-signal.
    /// </summary>
    public interface IOutSignalServices : ISignalServices
    {
    }
}
