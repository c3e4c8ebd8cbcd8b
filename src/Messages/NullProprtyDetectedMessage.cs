/*
 * Builds a fatal-severity, long-format message, code 26, whose only parameter is a property name.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class NullProprtyDetectedMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Only the property name is carried, not the owning class, unlike codes 23, 24 and 25.
        /// </summary>
        public NullProprtyDetectedMessage(string propertyName) : base(Severity.Fatal)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 26;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(propertyName);
        }
        #endregion
    }
}
