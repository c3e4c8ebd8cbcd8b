/*
 * Builds a critical, long-format message under the model controller's module identity, code 30,
 * carrying a connector name and a baud rate given as text.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class CanFdInvalidBaudRate : VeosBaseMessage
    {
        #region Constructors

        public CanFdInvalidBaudRate(string connectorName, string baudRate) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 30;
            this.DialogFormat = DialogFormat.Long;
            // The parameters are added in this order: connector name first, then baud rate.
            this.AddParameter(connectorName);
            this.AddParameter(baudRate);
        }
        #endregion
    }
}
