/*
 * Builds a success-severity, long-format message, code 38, that wraps one caller-supplied text as
 * its only parameter.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class UserInformation : VeosBaseMessage
    {
        #region Constructors

        public UserInformation(string message) : base(Severity.Success)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 38;
            this.DialogFormat = DialogFormat.Long;
            // The text is passed through unchanged, so whatever the caller writes is the message's
            // whole parameter content.
            this.AddParameter(message);
        }
        #endregion
    }
}
