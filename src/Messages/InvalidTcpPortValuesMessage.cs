/*
 * Builds a critical, long-format message, code 28, with one parameter: the TCP port value as text.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class InvalidTcpPortValuesMessage : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// The port is taken as a string rather than a number, so an entry that is not numeric can
        /// still be reported verbatim.
        /// </summary>
        public InvalidTcpPortValuesMessage(string tcpport) : base(Severity.Critical)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 28;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(tcpport);
        }
        #endregion
    }
}
