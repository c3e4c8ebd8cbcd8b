/*
 * Builds an informational message, code 23, in the standard dialog format, carrying a property
 * name followed by its class name.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class ValueMustBePositiveMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Only the names are recorded, not the offending value, unlike code 24, which also carries
        /// the invalid value.
        /// </summary>
        public ValueMustBePositiveMessage(string propertyName, string className) : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 23;
            this.DialogFormat = DialogFormat.Standard;
            this.AddParameter(propertyName);
            this.AddParameter(className);
        }
        #endregion
    }
}
