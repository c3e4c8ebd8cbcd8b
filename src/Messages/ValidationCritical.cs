/*
 * Builds a fatal-severity, long-format message, code 33, carrying one reason string.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class ValidationCritical : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Codes 31, 32 and 33 share an identical shape and differ only in severity: informational,
        /// critical and fatal respectively.
        /// </summary>
        public ValidationCritical(string reason) : base(Severity.Fatal)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 33;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(reason);
        }
        #endregion
    }
}
