/*
 * Builds a critical, long-format message, code 20, that takes no parameters at all.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidPortConnectionMoving : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// The constructor takes no arguments, so the message carries no port ids and no reason.
        /// </summary>
        public InvalidPortConnectionMoving() : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 20;
            this.DialogFormat = DialogFormat.Long;
        }
        #endregion
    }
}
