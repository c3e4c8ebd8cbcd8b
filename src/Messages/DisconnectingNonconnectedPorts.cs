/*
 * Builds an informational, long-format message, code 17, that carries a source id and a
 * destination id as its two parameters, source first.
 */
namespace torneTec.Veos.Components.ModelController.Messages
{
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;

    public class DisconnectingNonconnectedPorts : VeosBaseMessage
    {
        #region Constructors

        /// <summary>
        /// Both ids are taken as strings and stored unchanged.
        /// </summary>
        public DisconnectingNonconnectedPorts(string sourceId, string destinationId) : base(Severity.Informational)
        {
            this.ModuleName = ModelControllerComponent.ModuleName;
            this.MainModuleNumber = ModelControllerComponent.MainModuleNumber;
            this.SubModuleNumber = ModelControllerComponent.SubModuleNumber;
            this.MessageCode = 17;
            this.DialogFormat = DialogFormat.Long;
            this.AddParameter(sourceId);
            this.AddParameter(destinationId);
        }

        #endregion
    }
}
