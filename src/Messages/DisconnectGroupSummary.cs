/*
 * Builds a success-severity, long-format message, code 37, carrying a disconnect count and a port
 * group name.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class DisconnectGroupSummary : VeosBaseMessage
    {
        #region Constructors

        public DisconnectGroupSummary(int nDisconnected, string portGroupName) : base(Severity.Success)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 37;
            this.DialogFormat = DialogFormat.Long;
            // Here the count comes before the name, the reverse of the connect summaries, which
            // put the names first.
            this.AddParameter(nDisconnected);
            this.AddParameter(portGroupName);
        }
        #endregion
    }
}
