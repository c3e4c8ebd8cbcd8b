namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to change a binary out-signal.
    /// </summary>
    public interface IBinaryOutSignalServices : IOutSignalServices
    {
        void SetMimeType(string mimeType);
    }
}
