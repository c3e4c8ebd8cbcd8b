/*
 * Builds an informational, long-format message, code 22, that takes no parameters.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class PortsAlreadyConnected : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// No port ids are passed in, so every instance carries the same code and no details of the
        /// ports involved.
        /// </summary>
        public PortsAlreadyConnected() : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 22;
            this.DialogFormat = DialogFormat.Long;
        }
        #endregion
    }
}
