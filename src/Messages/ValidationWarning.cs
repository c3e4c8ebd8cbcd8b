/*
 * Builds an informational, long-format message, code 31, carrying one reason string as its
 * parameter.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class ValidationWarning : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// It has the same constructor shape as ValidationError and ValidationCritical; only the
        /// severity and the code differ.
        /// </summary>
        public ValidationWarning(string reason) : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 31;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(reason);
        }
        #endregion
    }
}
