/*
 * Builds a critical, long-format message, code 19, whose single parameter is a communication
 * package name.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidUserCommunicationPackageName : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// The name is stored as given, so an empty or null name is passed on to AddParameter
        /// unchanged.
        /// </summary>
        public InvalidUserCommunicationPackageName(string name) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 19;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(name);
        }
        #endregion
    }
}
