/*
 * Builds a critical message, code 10, in the standard dialog format, carrying the name of a
 * service as its only parameter.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidServiceUsage : VeosBaseMessage
    {
        #region Constructors

        public InvalidServiceUsage(string serviceName) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.Standard;
            // The service is identified only by this name string, not by its type or an instance.
            this.AddParameter(serviceName);
        }
        #endregion
    }
}
