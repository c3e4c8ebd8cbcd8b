namespace torneTec.Veos.Components.ModelController.Services.PortCommunicationServices
{
    /// <summary>
    /// Services to change a binary in-signal.
    /// </summary>
    public interface IBinaryInSignalServices : IInSignalServices<byte>
    {
        void SetMimeType(string mimeType);
    }
}
