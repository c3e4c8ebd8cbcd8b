namespace torneTec.Veos.Components.ModelController.Services.BusServices
{
    /// <summary>
    /// Services to connect a bus connector to a bus channel or to disconnect it.
    /// </summary>
    public interface IBusConnectorChannelServices
    {
        void Connect();

        void Disconnect();
    }
}
