/*
 * Builds a critical, long-format message, code 32, whose single parameter is a reason string.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class ValidationError : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// It sits between ValidationWarning and ValidationCritical, which take the same single
        /// reason argument.
        /// </summary>
        public ValidationError(string reason) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 32;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(reason);
        }
        #endregion
    }
}
