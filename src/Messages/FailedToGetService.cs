/*
 * Builds a critical message, code 7, that carries a single reason string and uses the standard
 * dialog format rather than the long one.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class FailedToGetService : VeosBaseMessage
    {
        #region Constructors

        public FailedToGetService(string reason) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.Standard;
            this.AddParameter(reason);
        }
        #endregion
    }
}
