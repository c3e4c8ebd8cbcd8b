/*
 * Builds a critical, long-format message, code 25, carrying a property name and then its class
 * name.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class StringMustNotBeEmptyMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// It has the same parameter shape as code 23, but with critical severity and the long
        /// dialog format.
        /// </summary>
        public StringMustNotBeEmptyMessage(string propertyName, string className) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 25;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(propertyName);
            this.AddParameter(className);
        }
        #endregion
    }
}
