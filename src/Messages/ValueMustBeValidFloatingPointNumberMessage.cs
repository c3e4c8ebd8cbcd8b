/*
 * Builds an informational message, code 24, in the standard dialog format, with three parameters
 * in order: property name, class name and the invalid value.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class ValueMustBeValidFloatingPointNumberMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// The invalid value arrives as a string, so text that is not a number can still be carried
        /// exactly as entered.
        /// </summary>
        public ValueMustBeValidFloatingPointNumberMessage(string propertyName, string className, string invalidValue) : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 24;
            this.DialogFormat = DialogFormat.Standard;
            this.AddParameter(propertyName);
            this.AddParameter(className);
            this.AddParameter(invalidValue);
        }
        #endregion
    }
}
