/*
 * Builds a success-severity, long-format message, code 36, that carries a source name and a
 * destination name, followed by three integer counts: in-ports, connected and not connected.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class ConnectGroupNotConnectedPortsSummary : VeosBaseMessage
    {
        #region Constructors

        public ConnectGroupNotConnectedPortsSummary(string sourceName, string destinationName, int nInPorts, int connected, int notConnected) : base(Severity.Success)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 36;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(sourceName);
            this.AddParameter(destinationName);
            // The integers go to AddParameter unconverted, unlike the string names added before
            // them.
            this.AddParameter(nInPorts);
            this.AddParameter(connected);
            this.AddParameter(notConnected);
        }
        #endregion
    }
}
