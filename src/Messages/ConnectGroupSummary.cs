/*
 * Builds a success-severity, long-format message, code 35, holding a source name, a destination
 * name and the count of connections made, in that parameter order.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class ConnectGroupSummary : VeosBaseMessage
    {
        #region Constructors

        public ConnectGroupSummary(string sourceName, string destinationName, int connected) : base(Severity.Success)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 35;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(sourceName);
            this.AddParameter(destinationName);
            // Unlike code 36, this message carries no counts of unconnected ports.
            this.AddParameter(connected);
        }
        #endregion
    }
}
