/*
 * Builds a critical, long-format message, code 39, whose single parameter is a MAC address length.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    public class InvalidMacAddress : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Only the length is carried, not the address itself, so the message cannot show which
        /// address it concerns.
        /// </summary>
        public InvalidMacAddress(int macLength) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 39;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(macLength);
        }
        #endregion
    }
}
