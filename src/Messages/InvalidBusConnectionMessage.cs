/*
 * Builds a critical, long-format message, code 29, naming a bus connector and a bus channel, added
 * in that order as its two parameters.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidBusConnectionMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Both names are plain strings; the message holds no reference to the connector or channel
        /// objects.
        /// </summary>
        public InvalidBusConnectionMessage(string busConnectorName, string busChannelName) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 29;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(busConnectorName);
            this.AddParameter(busChannelName);
        }
        #endregion
    }
}
